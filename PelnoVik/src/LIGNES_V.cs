/*
 * Gives typed get and set access to the columns of one DataRow, wrapped as a MercatorTunnel.Record
 * subclass. Each property reads its column by name and unboxes the value with a direct cast,
 * except PIECE, which goes through Convert.ToInt64; each setter writes the value straight back
 * into the same row. No property derives one column from another or checks a value, so totals,
 * quantities and flags stay exactly as callers store them. A missing column or a DBNull value
 * surfaces only when the matching property is used.
 */
using System;
using System.Data;

namespace PelnoVik
{
    /// <summary>
    /// Column names are string literals repeated in each getter and setter, so a renamed column
    /// must be changed in both places.
    /// </summary>
    public class LIGNES_V : MercatorTunnel.Record
    {
        /// <summary>
        /// The constructor only passes the row to the base Record and checks nothing, so a row
        /// lacking a column named below fails with ArgumentException only when that property is
        /// read or written.
        /// </summary>
        public LIGNES_V(DataRow dataRow) :
                base(dataRow)
        {
        }
        /// <summary>Id de la ligne</summary>
        public string ID
        {
            // A DBNull value makes this cast throw InvalidCastException rather than return null,
            // so nullable columns must be tested on the row before reading.
            get { return (string)DataRow["ID"]; }
            // Assigning through the row indexer changes the row in place; on an attached Unchanged
            // row this moves RowState to Modified.
            set { DataRow["ID"] = value; }
        }
        public string JOURNAL
        {
            get { return (string)DataRow["JOURNAL"]; }
            set { DataRow["JOURNAL"] = value; }
        }
        public Int64 PIECE
        {
            // Convert.ToInt64 accepts whichever numeric type the column holds, e.g. a Decimal 1024
            // gives 1024, and rounds a fractional Double to the nearest integer with halves to
            // even, so 2.5 gives 2; DBNull still throws InvalidCastException.
            get { return Convert.ToInt64(DataRow["PIECE"]); }
            // The setter does no conversion of its own, so the boxed Int64 must be acceptable to
            // the PIECE column.
            set { DataRow["PIECE"] = value; }
        }
        /// <summary>Code article</summary>
        public string ID_ARTICLE
        {
            get { return (string)DataRow["ID_ARTICLE"]; }
            set { DataRow["ID_ARTICLE"] = value; }
        }
        /// <summary>DÚsignation de l'article</summary>
        public string DESIGNATIO
        {
            get { return (string)DataRow["DESIGNATIO"]; }
            set { DataRow["DESIGNATIO"] = value; }
        }
        /// <summary>Code mod\xad8le de saisie comm</summary>
        public string S_MODELEN
        {
            get { return (string)DataRow["S_MODELEN"]; }
            set { DataRow["S_MODELEN"] = value; }
        }
        /// <summary>ID galaxie</summary>
        public string S_CLE1
        {
            get { return (string)DataRow["S_CLE1"]; }
            set { DataRow["S_CLE1"] = value; }
        }
        /// <summary>num\xad8ro de gamme premi\xad8re</summary>
        public string S_GAMENUM1
        {
            get { return (string)DataRow["S_GAMENUM1"]; }
            set { DataRow["S_GAMENUM1"] = value; }
        }
        /// <summary>num\xad8ro de gamme seconde</summary>
        public string S_GAMENUM2
        {
            get { return (string)DataRow["S_GAMENUM2"]; }
            set { DataRow["S_GAMENUM2"] = value; }
        }
        /// <summary>quantit\xad8 command</summary>
        public double Q
        {
            // The cast unboxes, so it succeeds only when the stored value is exactly a Double; a
            // Decimal or Single column throws InvalidCastException even for a whole value such as
            // 3.
            get { return (double)DataRow["Q"]; }
            set { DataRow["Q"] = value; }
        }
        /// <summary>Prix unitaire</summary>
        public double PU
        {
            get { return (double)DataRow["PU"]; }
            set { DataRow["PU"] = value; }
        }
        /// <summary>Remise</summary>
        public double REMISE
        {
            // REMISE is read as stored; nothing in this class applies it to PU, TOTAL or the net
            // amounts.
            get { return (double)DataRow["REMISE"]; }
            set { DataRow["REMISE"] = value; }
        }
        /// <summary>Montant total HT</summary>
        public double TOTAL
        {
            // TOTAL is not computed here from Q, PU or REMISE: setting Q to 2 and PU to 5 leaves
            // TOTAL at its last written value, so callers changing one must update the others.
            get { return (double)DataRow["TOTAL"]; }
            set { DataRow["TOTAL"] = value; }
        }
        /// <summary>Taux de TVA</summary>
        public double TAUX_TVA
        {
            // The rate is not applied here; TOT_NET_TI is its own column, not TOT_NET_HT scaled by
            // TAUX_TVA.
            get { return (double)DataRow["TAUX_TVA"]; }
            set { DataRow["TAUX_TVA"] = value; }
        }
        /// <summary>Poids net</summary>
        public double POIDSNET
        {
            get { return (double)DataRow["POIDSNET"]; }
            set { DataRow["POIDSNET"] = value; }
        }
        /// <summary>Poids brut</summary>
        public double POIDSBRUT
        {
            get { return (double)DataRow["POIDSBRUT"]; }
            set { DataRow["POIDSBRUT"] = value; }
        }
        /// <summary>Nombre de colis</summary>
        public double COLISAGE
        {
            get { return (double)DataRow["COLISAGE"]; }
            set { DataRow["COLISAGE"] = value; }
        }
        /// <summary>Qte condit</summary>
        public double Q_CONDIT
        {
            get { return (double)DataRow["Q_CONDIT"]; }
            set { DataRow["Q_CONDIT"] = value; }
        }
        /// <summary>Num Serie</summary>
        public string NUM_SERIE
        {
            get { return (string)DataRow["NUM_SERIE"]; }
            set { DataRow["NUM_SERIE"] = value; }
        }
        public bool SERIE
        {
            // Bool columns unbox the same way, so an integer 0 or 1 or a DBNull throws instead of
            // mapping to false or true.
            get { return (bool)DataRow["SERIE"]; }
            set { DataRow["SERIE"] = value; }
        }
        /// <summary>No (Pt galaxie) </summary>
        public decimal REC_SERIE
        {
            // REC_SERIE and RECNO unbox as Decimal, unlike the Double quantities around them; a
            // property type that differs from the column type makes the read throw.
            get { return (decimal)DataRow["REC_SERIE"]; }
            set { DataRow["REC_SERIE"] = value; }
        }
        /// <summary>Quantit\x8e temporaire</summary>
        public double Q_TEMP
        {
            get { return (double)DataRow["Q_TEMP"]; }
            set { DataRow["Q_TEMP"] = value; }
        }
        /// <summary>Livr\x8e? Q.RESTE positionn\x8e \xa0 0</summary>
        public bool LIVRE
        {
            get { return (bool)DataRow["LIVRE"]; }
            set { DataRow["LIVRE"] = value; }
        }
        /// <summary>ID d\x8pot propos\x8e</summary>
        public short DE_NO
        {
            // DE_NO unboxes as Int16, so the column must be Int16; an Int32 column throws even for
            // a small value such as 1.
            get { return (short)DataRow["DE_NO"]; }
            set { DataRow["DE_NO"] = value; }
        }
        /// <summary>Id du lien blt</summary>
        public string DL_ID
        {
            get { return (string)DataRow["DL_ID"]; }
            set { DataRow["DL_ID"] = value; }
        }
        /// <summary>Facture li\x8e au BL</summary>
        public string MAESLIVR
        {
            get { return (string)DataRow["MAESLIVR"]; }
            set { DataRow["MAESLIVR"] = value; }
        }
        /// <summary>Promotion solde? ventes EN PACK uniquement</summary>
        public bool PROMOSOLDE
        {
            get { return (bool)DataRow["PROMOSOLDE"]; }
            set { DataRow["PROMOSOLDE"] = value; }
        }
        public bool SS_TOTAL
        {
            get { return (bool)DataRow["SS_TOTAL"]; }
            set { DataRow["SS_TOTAL"] = value; }
        }
        /// <summary>Article li\x8e? un autre article</summary>
        public bool LIAISON
        {
            get { return (bool)DataRow["LIAISON"]; }
            set { DataRow["LIAISON"] = value; }
        }
        /// <summary>Id ligne li\x8e</summary>
        public string DL_ID_LIEN
        {
            get { return (string)DataRow["DL_ID_LIEN"]; }
            set { DataRow["DL_ID_LIEN"] = value; }
        }
        /// <summary>Facteur de transformation</summary>
        public double LIEN_Q
        {
            // LIEN_Q is stored only; no property here multiplies a quantity by it.
            get { return (double)DataRow["LIEN_Q"]; }
            set { DataRow["LIEN_Q"] = value; }
        }
        /// <summary>Montant net HT</summary>
        public double TOT_NET_HT
        {
            get { return (double)DataRow["TOT_NET_HT"]; }
            set { DataRow["TOT_NET_HT"] = value; }
        }
        /// <summary>Montant net TTC</summary>
        public double TOT_NET_TI
        {
            get { return (double)DataRow["TOT_NET_TI"]; }
            set { DataRow["TOT_NET_TI"] = value; }
        }
        /// <summary>Quantit\x8g restante \xa0 livrer</summary>
        public double Q_BO
        {
            // Q_BO is not derived from Q or Q_ORI here; it keeps whatever value was last assigned.
            get { return (double)DataRow["Q_BO"]; }
            set { DataRow["Q_BO"] = value; }
        }
        /// <summary>quantit\x8g command\x8g au res. assort. restaur\x8e</summary>
        public double Q_ORI
        {
            get { return (double)DataRow["Q_ORI"]; }
            set { DataRow["Q_ORI"] = value; }
        }
        /// <summary>Hors contrat</summary>
        public bool HORS_ESC
        {
            get { return (bool)DataRow["HORS_ESC"]; }
            set { DataRow["HORS_ESC"] = value; }
        }
        /// <summary>Non transf\x8grable en appro</summary>
        public bool NOT_PR
        {
            get { return (bool)DataRow["NOT_PR"]; }
            set { DataRow["NOT_PR"] = value; }
        }
        /// <summary>Activ\x8e pas dans la BAL chat CP</summary>
        public bool GENERIQ
        {
            get { return (bool)DataRow["GENERIQ"]; }
            set { DataRow["GENERIQ"] = value; }
        }
        /// <summary>Flag permettant de r\x8egulariser l'approvisionnement en cascade</summary>
        public bool REAPPROGEN
        {
            get { return (bool)DataRow["REAPPROGEN"]; }
            set { DataRow["REAPPROGEN"] = value; }
        }
        /// <summary>Num\x8ero de position des composants BT</summary>
        public decimal RECNO
        {
            get { return (decimal)DataRow["RECNO"]; }
            set { DataRow["RECNO"] = value; }
        }
        /// <summary>Unit\x8e de l'article pour la ligne</summary>
        public string S_UNITE
        {
            get { return (string)DataRow["S_UNITE"]; }
            set { DataRow["S_UNITE"] = value; }
        }
        /// <summary>Derni\x8gre PA </summary>
        public double S_DPA
        {
            get { return (double)DataRow["S_DPA"]; }
            set { DataRow["S_DPA"] = value; }
        }
        /// <summary>R\x8ef\x8erence commande du client</summary>
        public string COMMANDE
        {
            get { return (string)DataRow["COMMANDE"]; }
            set { DataRow["COMMANDE"] = value; }
        }
        /// <summary>R\x8ef\x8erence Livraison du client</summary>
        public string LIVRAISON
        {
            get { return (string)DataRow["LIVRAISON"]; }
            set { DataRow["LIVRAISON"] = value; }
        }
        /// <summary>ID galaxie ENL</summary>
        public string S_CLE2
        {
            get { return (string)DataRow["S_CLE2"]; }
            set { DataRow["S_CLE2"] = value; }
        }
        /// <summary>(pour eCommerce Client) Quantit\x8e d\x8ej\x85 offerte en sur liv PROMOTION dans cette facture</summary>
        public double QDEJAOFFERTE
        {
            get { return (double)DataRow["QDEJAOFFERTE"]; }
            set { DataRow["QDEJAOFFERTE"] = value; }
        }
        /// <summary>Selection</summary>
        public bool SEL
        {
            // Like every other column, SEL lives in the row rather than in a field of this class.
            get { return (bool)DataRow["SEL"]; }
            set { DataRow["SEL"] = value; }
        }
    }
}

namespace RennoRio.Engine.Gescom
{
    public partial class BillingEngine
    {
        // Column, key and parameter names read and dropped by the document exchange (ExchangeEmit): each is its own name.
        private const string
            FA_MONTANTHT = nameof(FA_MONTANTHT), IKS_CODE = nameof(IKS_CODE), LIGNES_CB = nameof(LIGNES_CB), LIGNES_DATE = nameof(LIGNES_DATE),
            LIGNES_DESIGN = nameof(LIGNES_DESIGN), LIGNES_FOURNISSEUR = nameof(LIGNES_FOURNISSEUR), LIGNES_IKS = nameof(LIGNES_IKS), LIGNES_LIBELLE = nameof(LIGNES_LIBELLE),
            LIGNES_LOT = nameof(LIGNES_LOT), LIGNES_NOLIGNE = nameof(LIGNES_NOLIGNE), LIGNES_PIECE = nameof(LIGNES_PIECE), LIGNES_POIDS = nameof(LIGNES_POIDS),
            LIGNES_QTE = nameof(LIGNES_QTE), LIGNES_UNITEGESCOM = nameof(LIGNES_UNITEGESCOM), MS_OUTBOUNDCROKINOLE = nameof(MS_OUTBOUNDCROKINOLE), PDS_AUTONUM = nameof(PDS_AUTONUM),
            PDS_BAS_CODE = nameof(PDS_BAS_CODE), PIEDS_ALLSCHEMAVERSION = nameof(PIEDS_ALLSCHEMAVERSION), PIEDS_ARTICLESREDUCTION = nameof(PIEDS_ARTICLESREDUCTION), PIEDS_CALCUL = nameof(PIEDS_CALCUL),
            PIEDS_DATE = nameof(PIEDS_DATE), PIEDS_DETAIL = nameof(PIEDS_DETAIL), PIEDS_DEVISE = nameof(PIEDS_DEVISE), PIEDS_JRL_CODE = nameof(PIEDS_JRL_CODE),
            PIEDS_LIBRE = nameof(PIEDS_LIBRE), PIEDS_MODETRANSPORT = nameof(PIEDS_MODETRANSPORT), PIEDS_MONTANTHT = nameof(PIEDS_MONTANTHT), PIEDS_MONTANTNONTAXE = nameof(PIEDS_MONTANTNONTAXE),
            PIEDS_MONTANTTAXE = nameof(PIEDS_MONTANTTAXE), PIEDS_MONTANTTTC = nameof(PIEDS_MONTANTTTC), PIEDS_MONTANTTVA = nameof(PIEDS_MONTANTTVA), PIEDS_PIECE = nameof(PIEDS_PIECE),
            PIEDS_REFERENCE = nameof(PIEDS_REFERENCE), PIEDS_REGLE = nameof(PIEDS_REGLE), PIEDS_REGLEMENT = nameof(PIEDS_REGLEMENT), PIEDS_SECCODE = nameof(PIEDS_SECCODE),
            PIEDS_SECLIBELLE = nameof(PIEDS_SECLIBELLE), PIEDS_SERIE = nameof(PIEDS_SERIE), PIEDS_TYPE = nameof(PIEDS_TYPE), PIEDS_VENTE = nameof(PIEDS_VENTE),
            TLY_CODE = nameof(TLY_CODE), TLY_CODEZG = nameof(TLY_CODEZG), T_ADR1 = nameof(T_ADR1), T_ADR2 = nameof(T_ADR2),
            T_ADR3 = nameof(T_ADR3), T_BP = nameof(T_BP), T_CODE = nameof(T_CODE), T_COMPTA = nameof(T_COMPTA),
            T_COMPTABLOQUE = nameof(T_COMPTABLOQUE), T_CP = nameof(T_CP), T_EMAIL = nameof(T_EMAIL), T_FAX = nameof(T_FAX),
            T_LIBELLE = nameof(T_LIBELLE), T_NUMERO = nameof(T_NUMERO), T_PAYS = nameof(T_PAYS), T_PORTFRANCO = nameof(T_PORTFRANCO),
            T_SIRET = nameof(T_SIRET), T_TARIFPORTPAYANT = nameof(T_TARIFPORTPAYANT), T_TAUXFRANCO = nameof(T_TAUXFRANCO), T_TEL = nameof(T_TEL),
            T_VILLE = nameof(T_VILLE);

        // Temporary table that the weighing query of ExchangeEmit joins on.
        private const string IKS_TABLE = "mnpds_ikps";

        // The counterparty's mail column after its module letter (SigBase.getMail reads Letter1 + "EMAIL").
        private const string TIERS_MAIL = "EMAIL";

        private const string DOT_PDF = ".pdf";

        // Subject prefix of the exchange mail, from the text resource (absent, so null).
        private static string LANG_DOCUMENT => HolderTexts.Get(typeof(BillingEngine), nameof(LANG_DOCUMENT));
    }
}

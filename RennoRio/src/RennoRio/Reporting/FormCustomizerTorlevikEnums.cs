namespace RennoRio.Reporting
{
    /// <summary>
    /// Action requested in the report customizer.
    /// </summary>
    public enum CustomizerInfoEnum
    {
        DesignLayout,
        TestQuery,
        RunReport,
    }

    public enum ExportReportEnum
    {
        /// <summary>
        /// _none marks that no export is asked for.
        /// </summary>
        _none,
        PDF,
        HTML,
        TEXT
    }

    public enum StandardPrintableFormEnum
    {
        /// <summary>
        /// _none is the default; no standard form.
        /// </summary>
        _none,

        //Gescom

        // Historiques
        HistoryV, //Impression historique des ventes
        HistoryA, //Impression historique des achats
        HistoryP, //Impression historique des pertes
        HistoryC, //Impression historique des consignations
        HistoryS, //Impression historique des transferts de sortie
        HistoryR, //Impression historique des transferts de réception
        Tracab, //Impression Tracab

        // Compta
        BilanInterneBE, //Impression Bilan Interne Belgique
        BilanInterneLU, //Impression Bilan Interne Luxembourg
        BilanInterneFR, //Impression Bilan Interne France
        BilanLegalFullBE, //Impression Bilan Légal (Schéma complet) Belgique
        BilanLegalFullLU, //Impression Bilan Légal (Schéma complet) Luxembourg
        BilanLegalFull2LU, //Impression Bilan Légal (Schéma complet) 2 Luxembourg
        BilanLegalFull2LU2014, //Impression Bilan Légal (Schéma complet) 2 Luxembourg 2014
        BilanLegalShortBE, //Impression Bilan Légal (Schéma abrégé) Belgique
        BilanLegalShortLU, //Impression Bilan Légal (Schéma abrégé) Luxembourg
        BilanLegalShort2LU, //Impression Bilan Légal (Schéma abrégé) 2 Luxembourg
        BilanTablexBE, //Impression Bilan Tablex Belgique
        BilanTablex4BE, //Impression Bilan Tablex 4 colonnes Belgique
        BilanTablexLU, //Impression Bilan Tablex Luxembourg
        BilanTablex4LU, //Impression Bilan Tablex 4 colonnes Luxembourg
        JournauxImputations, //Impression Journaux avec contreparties Journal Fournisseur locale, Journal Client locale, Journal Fournisseur globale, Journal Client globale
        JournauxCentral,
        JournauxCentral2,
        /// <summary>
        /// The 2 variants at the end are separate layouts from BankPayments and BankDirectDebits.
        /// </summary>
        BankPayments,
        BankDirectDebits,

        /// <summary>
        /// Appended entries follow; add new forms at the end so stored values keep their meaning.
        /// </summary>
        Fiscal28150,

        //CRM
        CrmCalendar,
        CrmCalendarDay,
        CrmCalendarWeek,
        CrmCalendarMonth,
        CrmTasks,

        IstatData,

        CashState,
        Dashboard,
        Restock,
        CashDepositBankRemitting,
        Allowances,
        CashOpeningClosing,
        BankPayments2,
        BankDirectDebits2
    }

    /// <summary>
    /// Whether an exported file is opened afterwards, or the user is asked.
    /// </summary>
    public enum ExportOpenAfterEnum
    {
        Yes,
        No,
        Prompt
    }

    /// <summary>
    /// Dialog display taken from the report, or forced on or off.
    /// </summary>
    public enum ShowDialogEnum
    {
        DefinedInReport,
        ForcedTrue,
        ForcedFalse,
    }
}

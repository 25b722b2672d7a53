namespace RennoRio
{
    /// <summary>
    /// Parameter keys read by the document export and the history dialog: each is its own name.
    /// </summary>
    internal static class Params
    {
        internal const string kdEditCompta = nameof(kdEditCompta);
        internal const string kdEditDisplay = nameof(kdEditDisplay);
        internal const string khDossierNumerisation = nameof(khDossierNumerisation);
        internal const string xml_addr = nameof(xml_addr);
        internal const string xml_pdf_dossier_racine = nameof(xml_pdf_dossier_racine);
        internal const string xml_rapport_mail_alt = nameof(xml_rapport_mail_alt);
    }
}

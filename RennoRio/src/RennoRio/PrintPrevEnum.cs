namespace RennoRio
{
    /// <summary>
    /// What a print request does: show a preview, print, send, let the report decide (Variable), or
    /// produce the electronic invoice.
    /// </summary>
    public enum PrintPrevEnum { Preview, Print, Send, Variable, eInvoice }
}

namespace RennoRio.Forms.Gescom.GescomDialogs
{
    /// <summary>
    /// Parameter key of the deliveries invoicing panel: its own name.
    /// </summary>
    internal static class EvenementsConstantes
    {
        internal const string CODE = nameof(CODE);
    }
}

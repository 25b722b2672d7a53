namespace RennoRio.Forms.Sig.SigGrids
{
    /// <summary>Marks the grid of the actions (CRM tasks) linked to a record.</summary>
    public interface IActionsGrid
    {
    }
}

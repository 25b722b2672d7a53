/*
 * Pairs a parameterless FillWithData call with a read-only string LastIdFilled that implementers
 * report.
 */
namespace RennoRio.MovableControls.Interfaces
{
    public interface IFillWhenVisible
    {
        #region member

        string LastIdFilled { get; }

        #endregion member

        #region methods

        void FillWithData();

        #endregion methods

       
    }
}

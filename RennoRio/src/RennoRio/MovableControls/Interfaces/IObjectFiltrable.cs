/*
 * Splits filtering into a FilterPrepare step and Filter, which returns a string.
 */
namespace RennoRio.MovableControls.Interfaces
{
    public interface IObjectFiltrable
    {
        void FilterPrepare();
        string Filter();
    }
}

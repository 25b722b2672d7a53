/*
 * Pairs ReadOnly with a second flag, ReadOnlyOri, alongside an int Niveau2Ori and a string
 * Dept2Ori.
 */
namespace RennoRio.MovableControls.Interfaces
{
    interface IMovableControlReadOnlyReadOnlyOri
    {
        bool ReadOnly { get; set; }
        bool ReadOnlyOri { get; set; }
        int Niveau2Ori { get; set; }
        string Dept2Ori { get; set; }
    }
}

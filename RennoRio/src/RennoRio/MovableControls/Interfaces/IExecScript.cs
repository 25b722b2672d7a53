/*
 * Declares one read-write boolean flag, ExecScript, for implementing controls.
 */
namespace RennoRio.MovableControls.Interfaces
{
    interface IExecScript
    {
        bool ExecScript { get; set; }
    }
}

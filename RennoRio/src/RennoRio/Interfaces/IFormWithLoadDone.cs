/*
 * Declares a single LoadDone event using the standard EventHandler signature.
 */
using System;

namespace RennoRio.Interfaces
{
    /// <summary>
    /// thank you https://stackoverflow.com/questions/551359/form-load-event-occurs-before-form-is-shown
    /// </summary>
    public interface IFormWithLoadDone
    {
        event EventHandler LoadDone;
    }
}

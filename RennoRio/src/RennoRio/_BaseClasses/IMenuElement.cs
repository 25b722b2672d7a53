namespace RennoRio._BaseClasses
{
    using System;

    /// <summary>A menu entry to which sub-entries can be added.</summary>
    public interface IMenuElement
    {
        IMenuElement Add(string text, EventHandler clickHandler, bool enabled);

        /// <summary>Same as Add, the new entry starting a new group.</summary>
        IMenuElement AddWithBeginGroup(string text, EventHandler clickHandler, bool enabled);
    }
}

/*
 * Callback that takes a MenuElement and returns a Boolean named for its enabled state.
 */
using System;

namespace RennoRio._BaseClasses
{
    public delegate Boolean IsMenuElementEnabled(MenuElement me);
}

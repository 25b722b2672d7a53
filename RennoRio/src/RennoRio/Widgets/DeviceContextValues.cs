namespace RennoRio.Widgets
{
    /// <summary>
    /// Flags of the Win32 GetDCEx call (DCX_WINDOW, DCX_CACHE, DCX_LOCKWINDOWUPDATE).
    /// </summary>
    [System.Flags]
    internal enum DeviceContextValues
    {
        Window = 0x00000001,
        Cache = 0x00000002,
        LockWindowUpdate = 0x00000400
    }
}

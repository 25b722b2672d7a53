namespace RennoRio.Delegates
{
    public delegate void GenericDelegateVoid2Strings(string s1, string s2);

    public delegate void GenericDelegateVoid1String1IWin32Window(string s, System.Windows.Forms.IWin32Window owner);
}

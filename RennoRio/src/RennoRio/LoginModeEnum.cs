namespace RennoRio
{
    /// <summary>
    /// Why a user login is asked: at startup, from the menu, before a sale (V) or purchase (A)
    /// sequence, before opening the cash drawer, or for a restricted commercial (purchase) access.
    /// </summary>
    public enum LoginModeEnum { Startup, FromMenu, InSequenceV, InSequenceA, OpenCashDrawer, RestrictGescom, RestrictGescomPurchase }
}

namespace MercatorVirtualUI
{
    /// <summary>
    /// The browser session when the program runs under a web virtualisation server: the host that
    /// starts such a session makes this object over the server's automation object and hands it to the
    /// program (IStarterMainForm.VirtualUI); without a session there is none.
    /// </summary>
    public class VirtualUI
    {
        readonly dynamic session;

        public VirtualUI(object sessionObject)
        {
            session = sessionObject;
        }

        /// <summary>The browser's description: UserAgent, IPAddress, Username, Orientation, ScreenResolution, Screen/Browser/View Width and Height.</summary>
        public dynamic BrowserInfo => session.BrowserInfo;
        /// <summary>The virtual screen: Width, Height, IsFullScreen.</summary>
        public dynamic ViewPort => session.ViewPort;
        /// <summary>The identifier of the browser's session cookie.</summary>
        public string CookieId => (string)session.BrowserInfo.CookieId;
        public bool IsTouchDevice => (bool)session.BrowserInfo.IsTouchDevice;

        /// <summary>The screen resolution given by BrowserInfo as text (dots per inch).</summary>
        public string LongResolution(object resolution) => resolution + " dpi";

        /// <summary>Sends the local file to the browser, which saves it under remoteName.</summary>
        public void DownloadFile(string localFile, string remoteName) => session.DownloadFile(localFile, remoteName, "");

        public void DownloadFile(string localFile, string remoteName, string mimeType) => session.DownloadFile(localFile, remoteName, mimeType);

        /// <summary>Asks the browser to open the link (for mailto: and the like), with that caption.</summary>
        public void OpenLinkDlg(string url, string caption) => session.OpenLinkDlg(url, caption);
    }
}

using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace MercatorHtml
{
    /// <summary>
    /// Shows the page at Url inside a form. Where no browser control can be made, the address is shown
    /// as a link that opens the system browser.
    /// </summary>
    public class InlineBrowser : UserControl
    {
        WebBrowser browser;
        readonly LinkLabel link;
        string url = "";

        public InlineBrowser()
        {
            try
            {
                browser = new WebBrowser { Dock = DockStyle.Fill, ScriptErrorsSuppressed = true };
                Controls.Add(browser);
            }
            catch (Exception)
            {
                browser = null;
            }
            link = new LinkLabel { Dock = DockStyle.Fill, Visible = browser == null };
            link.LinkClicked += (s, e) => { if (url != "" && url != "about:blank") System.Diagnostics.Process.Start(url); };
            Controls.Add(link);
        }

        /// <summary>The address shown; setting it goes there.</summary>
        [DefaultValue("")]
        public string Url
        {
            get => url;
            set
            {
                url = value ?? "";
                link.Text = url;
                if (browser == null) return;
                if (url == "") browser.Navigate("about:blank");
                else browser.Navigate(url);
            }
        }

        /// <summary>The page can be looked at but not clicked into.</summary>
        [DefaultValue(false)]
        public bool ReadOnly
        {
            get => browser != null ? !browser.Enabled : !link.Enabled;
            set
            {
                if (browser != null) browser.Enabled = !value;
                link.Enabled = !value;
            }
        }

        /// <summary>Frees the browser.</summary>
        public void Release2()
        {
            browser?.Dispose();
            browser = null;
        }
    }
}

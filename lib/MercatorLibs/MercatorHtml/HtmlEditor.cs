using System;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace MercatorHtml
{
    /// <summary>
    /// An HTML editor: a formatting toolbar over the document. Where the system browser control can
    /// edit (Windows), the document is edited as it shows; elsewhere its HTML source is edited as text.
    /// HtmlText is the body's HTML, the property to bind.
    /// </summary>
    public class HtmlEditor : UserControl
    {
        static readonly bool BrowserEditing = Environment.OSVersion.Platform == PlatformID.Win32NT && Type.GetType("Mono.Runtime") == null;

        readonly ToolStrip toolbar = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden };
        readonly ToolStripComboBox fontCombo = new ToolStripComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Visible = false };
        readonly Panel surface = new Panel { Dock = DockStyle.Fill };
        WebBrowser browser;
        TextBox source;
        string html = "", snapshot;
        bool readOnly, designMode = true;
        string[] fonts;

        public event EventHandler HtmlTextChanged;
        /// <summary>Raised when the content or the read-only state changes, so the owner can show its validation state.</summary>
        public event EventHandler CheckHighlighter;

        public HtmlEditor()
        {
            toolbar.Items.Add(Command("B", "Bold", FontStyle.Bold));
            toolbar.Items.Add(Command("I", "Italic", FontStyle.Italic));
            toolbar.Items.Add(Command("U", "Underline", FontStyle.Underline));
            toolbar.Items.Add(Command("•", "InsertUnorderedList", FontStyle.Regular));
            toolbar.Items.Add(Command("1.", "InsertOrderedList", FontStyle.Regular));
            toolbar.Items.Add(fontCombo);
            fontCombo.SelectedIndexChanged += (s, e) => Exec("FontName", fontCombo.Text);
            if (BrowserEditing)
            {
                browser = new WebBrowser { Dock = DockStyle.Fill, AllowWebBrowserDrop = false, IsWebBrowserContextMenuEnabled = true };
                browser.DocumentCompleted += (s, e) => ApplyDesignMode();
                surface.Controls.Add(browser);
            }
            else
            {
                source = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Both, WordWrap = true, BorderStyle = BorderStyle.None };
                source.TextChanged += (s, e) => { html = source.Text; OnHtmlTextChanged(); };
                surface.Controls.Add(source);
            }
            Controls.Add(surface);
            Controls.Add(toolbar);
            toolbar.Dock = DockStyle.Top;
            Load(html);
        }

        ToolStripButton Command(string text, string command, FontStyle style)
        {
            ToolStripButton b = new ToolStripButton(text) { ToolTipText = command };
            b.Font = new Font(b.Font, style);
            b.Click += (s, e) => Exec(command, null);
            return b;
        }

        /// <summary>Applies the formatting to the selection: through the browser, or by tags around the selected source.</summary>
        void Exec(string command, object value)
        {
            if (readOnly || !designMode) return;
            if (browser?.Document != null)
                browser.Document.ExecCommand(command, false, value);
            else if (source != null)
            {
                string sel = source.SelectedText;
                switch (command)
                {
                    case "Bold": sel = "<b>" + sel + "</b>"; break;
                    case "Italic": sel = "<i>" + sel + "</i>"; break;
                    case "Underline": sel = "<u>" + sel + "</u>"; break;
                    case "InsertUnorderedList": sel = "<ul><li>" + sel + "</li></ul>"; break;
                    case "InsertOrderedList": sel = "<ol><li>" + sel + "</li></ol>"; break;
                    case "FontName": sel = "<span style=\"font-family:" + value + "\">" + sel + "</span>"; break;
                }
                source.SelectedText = sel;
            }
        }

        void ApplyDesignMode()
        {
            if (browser?.Document?.DomDocument == null) return;
            ((dynamic)browser.Document.DomDocument).designMode = designMode && !readOnly ? "On" : "Off";
        }

        void Load(string bodyHtml)
        {
            html = bodyHtml ?? "";
            if (browser != null)
                browser.DocumentText = "<html><head><meta charset=\"utf-8\"></head><body>" + html + "</body></html>";
            else if (source.Text != html)
                source.Text = html;
        }

        /// <summary>The HTML of the document's body.</summary>
        [DefaultValue("")]
        public string HtmlText
        {
            get
            {
                if (browser?.Document?.Body != null) html = browser.Document.Body.InnerHtml ?? "";
                return html;
            }
            set
            {
                if (value == HtmlText) return;
                Load(value);
                OnHtmlTextChanged();
            }
        }

        /// <summary>The whole document (html, head and body).</summary>
        [DefaultValue("")]
        public string DocumentHTML
        {
            get => browser?.Document?.Body != null ? browser.Document.Body.Parent.OuterHtml : "<html><body>" + HtmlText + "</body></html>";
            set
            {
                Match m = Regex.Match(value ?? "", "<body[^>]*>(.*)</body>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                HtmlText = m.Success ? m.Groups[1].Value : value;
            }
        }

        /// <summary>The document as plain text; setting it shows that text (null changes nothing).</summary>
        [DefaultValue(null)]
        public string DocumentText
        {
            get => browser?.Document?.Body != null ? browser.Document.Body.InnerText : WebUtility.HtmlDecode(Regex.Replace(HtmlText, "<[^>]*>", ""));
            set
            {
                if (value != null) HtmlText = WebUtility.HtmlEncode(value).Replace("\r\n", "<br>").Replace("\n", "<br>");
            }
        }

        /// <summary>Width of the border around the document.</summary>
        [DefaultValue(0)]
        public int BorderWidth
        {
            get => surface.Padding.All;
            set => surface.Padding = new Padding(Math.Max(0, value));
        }

        [DefaultValue(true)]
        public bool EditToolbarVisible
        {
            get => toolbar.Visible;
            set => toolbar.Visible = value;
        }

        public ToolStripRenderMode RenderMode
        {
            get => toolbar.RenderMode;
            set => toolbar.RenderMode = value;
        }

        /// <summary>The font names offered on the toolbar; none: no font choice.</summary>
        [DefaultValue(null)]
        public string[] Fonts
        {
            get => fonts;
            set
            {
                fonts = value;
                fontCombo.Items.Clear();
                if (value != null) fontCombo.Items.AddRange(value);
                fontCombo.Visible = value != null && value.Length > 0;
            }
        }

        /// <summary>Whether the document can be edited (otherwise it is only shown).</summary>
        [DefaultValue(true)]
        public bool HTMLDesignMode
        {
            get => designMode;
            set
            {
                designMode = value;
                ApplyEditing();
            }
        }

        [DefaultValue(false)]
        public bool ReadOnly
        {
            get => readOnly;
            set
            {
                if (readOnly == value) return;
                readOnly = value;
                ApplyEditing();
                OnReadOnlyChanged();
            }
        }

        void ApplyEditing()
        {
            toolbar.Enabled = designMode && !readOnly;
            if (source != null) source.ReadOnly = !designMode || readOnly;
            ApplyDesignMode();
        }

        protected virtual void OnReadOnlyChanged()
        {
            CheckHighlighter?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnHtmlTextChanged()
        {
            HtmlTextChanged?.Invoke(this, EventArgs.Empty);
            CheckHighlighter?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Remembers the current HTML, for CheckSnapshotBeforeWrite.</summary>
        public void TakeSnapShot()
        {
            snapshot = HtmlText;
        }

        /// <summary>When the HTML was edited since the snapshot, writes it to the bound data and takes a new snapshot.</summary>
        public void CheckSnapshotBeforeWrite()
        {
            string current = HtmlText;
            if (current == snapshot) return;
            snapshot = current;
            OnHtmlTextChanged();
            DataBindings["HtmlText"]?.WriteValue();
        }

        /// <summary>Frees the document view.</summary>
        public void Release()
        {
            browser?.Dispose();
            browser = null;
        }
    }
}

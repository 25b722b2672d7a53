// Stand-in for DevComponents DotNetBar.Controls (outside library): text box with border style and inner buttons, only the members the project uses.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.Editors;

namespace DevComponents.DotNetBar.Controls
{
    public class TextBoxX : TextBox, System.ComponentModel.ISupportInitialize
    {
        void System.ComponentModel.ISupportInitialize.BeginInit() { }
        void System.ComponentModel.ISupportInitialize.EndInit() { }

        public TextBoxX()
        {
            Border = new ElementStyle();
            ButtonCustom = new InputButtonSettings();
            ButtonCustom2 = new InputButtonSettings();
        }

        public ElementStyle Border { get; private set; }
        public InputButtonSettings ButtonCustom { get; private set; }
        public InputButtonSettings ButtonCustom2 { get; private set; }
        public bool PreventEnterBeep { get; set; }

        public event EventHandler ButtonCustomClick;
        public event EventHandler ButtonCustom2Click;
        protected virtual void OnButtonCustomClick(EventArgs e) { ButtonCustomClick?.Invoke(this, e); }
        protected virtual void OnButtonCustom2Click(EventArgs e) { ButtonCustom2Click?.Invoke(this, e); }

        // The inner buttons have no drawing here: their shortcuts still raise the click events.
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (ButtonCustom.IsShortcut(keyData)) { OnButtonCustomClick(EventArgs.Empty); return true; }
            if (ButtonCustom2.IsShortcut(keyData)) { OnButtonCustom2Click(EventArgs.Empty); return true; }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        public void SetAutoHeight() { if (!Multiline) Height = PreferredHeight; }
    }

    public class MaskedTextBoxAdv : MaskedTextBox
    {
        public MaskedTextBoxAdv()
        {
            BackgroundStyle = new ElementStyle();
            ButtonClear = new InputButtonSettings();
            ButtonCustom = new InputButtonSettings();
        }

        public ElementStyle BackgroundStyle { get; private set; }
        public InputButtonSettings ButtonClear { get; private set; }
        public InputButtonSettings ButtonCustom { get; private set; }
        public eDotNetBarStyle Style { get; set; }

        public event EventHandler ButtonCustomClick;
        protected virtual void OnButtonCustomClick(EventArgs e) { ButtonCustomClick?.Invoke(this, e); }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (ButtonCustom.IsShortcut(keyData)) { OnButtonCustomClick(EventArgs.Empty); return true; }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}

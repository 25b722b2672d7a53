using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Metro;

namespace RennoRio.Forms.Login
{
    /// <summary>
    /// Asks for the password; the change-password button shows the new password twice, and OK is
    /// accepted only when both new entries match.
    /// </summary>
    internal class LoginDialog : MetroForm
    {
        internal Label titleLabel = new Label { Location = new Point(12, 12), Size = new Size(300, 20) };
        internal Label passwordLabel = new Label { Location = new Point(12, 40), Size = new Size(100, 20) };
        internal TextBox passwordBox = new TextBox { Location = new Point(120, 40), Width = 190, UseSystemPasswordChar = true };
        internal Label confirmLabel = new Label { Location = new Point(12, 70), Size = new Size(100, 20), Visible = false };
        internal TextBox newPasswordBox = new TextBox { Location = new Point(120, 70), Width = 190, UseSystemPasswordChar = true, Visible = false };
        internal TextBox repeatPasswordBox = new TextBox { Location = new Point(120, 100), Width = 190, UseSystemPasswordChar = true, Visible = false };
        internal ButtonX okButton = new ButtonX { Location = new Point(12, 135), Size = new Size(90, 26), Text = "OK" };
        internal ButtonX changePasswordButton = new ButtonX { Location = new Point(116, 135), Size = new Size(90, 26) };
        internal ButtonX cancelButton = new ButtonX { Location = new Point(220, 135), Size = new Size(90, 26), DialogResult = DialogResult.Cancel };

        internal LoginDialog(int screenX, int screenY, int screenW, int screenH)
        {
            ClientSize = new Size(324, 175);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.Manual;
            AcceptButton = okButton;
            CancelButton = cancelButton;
            Controls.AddRange(new Control[] { titleLabel, passwordLabel, passwordBox, confirmLabel, newPasswordBox, repeatPasswordBox, okButton, changePasswordButton, cancelButton });
            okButton.Click += (s, e) =>
            {
                if (newPasswordBox.Text == repeatPasswordBox.Text)
                    DialogResult = DialogResult.OK;
            };
            changePasswordButton.Click += (s, e) => confirmLabel.Visible = newPasswordBox.Visible = repeatPasswordBox.Visible = true;
            _Divers.CenterFormOnScreen(this, screenX, screenY, screenW, screenH);
        }

        internal void ApplyStyle(string style)
        {
            _Divers.ChangeStyle(style);
        }
    }
}

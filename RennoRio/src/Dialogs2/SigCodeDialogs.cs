namespace Dialogs2
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using MercatorApi;
    using RennoRio;
    using RennoRio._BaseClasses;
    using RennoRio.Sig;

    /// <summary>
    /// Asks for two codes of an item sheet's module: the first must be an existing record (it is
    /// looked up); OK closes only when both are filled in and differ.
    /// </summary>
    internal class SigCodePairDialog : BaseForm2007
    {
        protected readonly BindableTextBoxTargetSig firstBox = new BindableTextBoxTargetSig();
        protected readonly TextBox secondBox;
        private readonly DevComponents.DotNetBar.ButtonX okButton = new DevComponents.DotNetBar.ButtonX();
        private readonly DevComponents.DotNetBar.ButtonX cancelButton = new DevComponents.DotNetBar.ButtonX();

        protected SigCodePairDialog(SigBase sig, TextBox second, string firstCaption, string secondCaption)
        {
            secondBox = second;
            Text = sig.Caption[Globals.Langue];
            ClientSize = new Size(360, 130);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            firstBox.TargetSig = sig.Module;
            AddRow(firstCaption, firstBox, 15);
            AddRow(secondCaption, secondBox, 45);
            okButton.Text = "OK";
            okButton.Location = new Point(190, 90);
            okButton.Click += (s, e) =>
            {
                if (firstBox.Text.Trim() == "" || secondBox.Text.Trim() == "" || firstBox.Text.Trim() == secondBox.Text.Trim())
                    return;
                DialogResult = DialogResult.OK;
            };
            cancelButton.Text = Api.Iif_langue(Globals.Langue, 1);
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Location = new Point(270, 90);
            foreach (var b in new[] { okButton, cancelButton })
            {
                b.Size = new Size(77, 24);
                b.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
                Controls.Add(b);
            }
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        private void AddRow(string caption, TextBox box, int y)
        {
            Controls.Add(new Label { Text = caption, Location = new Point(10, y + 3), Size = new Size(150, 20), TextAlign = ContentAlignment.MiddleRight });
            box.Location = new Point(165, y);
            box.Size = new Size(130, 20);
            box.CharacterCasing = CharacterCasing.Upper;
            Controls.Add(box);
        }
    }

    /// <summary>Renames a record's code: the code to rename (existing) and its new code.</summary>
    internal class RenameDialog : SigCodePairDialog
    {
        internal BindableTextBoxTargetSig TargetTextBox => firstBox;
        internal TextBox ValueTextBox => secondBox;

        public RenameDialog(SigBase sig)
            : base(sig, new RennoRio._BaseClasses.TextBoxX(),
                _Divers.Iif_langue(Globals.Langue, "Code à renommer", "Code to rename", "Umzubenennender Code", "Te hernoemen code"),
                _Divers.Iif_langue(Globals.Langue, "Nouveau code", "New code", "Neuer Code", "Nieuwe code"))
        {
        }
    }

    /// <summary>Merges a record into another: the record that disappears and the one that remains, both existing.</summary>
    internal class MergeDialog : SigCodePairDialog
    {
        internal BindableTextBoxTargetSig firstTextBox => firstBox;
        internal BindableTextBoxTargetSig secondTextBox => (BindableTextBoxTargetSig)secondBox;

        public MergeDialog(SigBase sig)
            : base(sig, new BindableTextBoxTargetSig { TargetSig = sig.Module },
                _Divers.Iif_langue(Globals.Langue, "Code à fusionner", "Code to merge", "Zusammenzuführender Code", "Te fuseren code"),
                _Divers.Iif_langue(Globals.Langue, "Fusionner dans", "Merge into", "Zusammenführen in", "Fuseren in"))
        {
        }
    }
}

/*
 * Prompts for a signature target value; the Ok click closes the dialog with OK only once the
 * upper-cased text box holds text, while Cancel closes it at any time.
 */
using System;
using System.Windows.Forms;
using RennoRio;
using RennoRio.Sig;

namespace Dialogs2
{
  internal partial class SignatureTargetDialog : RennoRio._BaseClasses.BaseForm2007
  {
    public SignatureTargetDialog(_SigEnum targetSig)
    {
      InitializeComponent();
      PictureIcon.Image = _Divers.GetSystemImageQuestion();
      _Divers.ChangeForeColor(PanelPrompt);
      TextTarget.TargetSig = targetSig;
    }

    private void ButtonOk_Click(object sender, EventArgs e)
    {
      // Empty input keeps the dialog open and refocuses the box.
      if (TextTarget.Text == "")
      {
        _Divers.FocusError(TextTarget);
        return;
      }
      DialogResult = DialogResult.OK;
    }
  }
}

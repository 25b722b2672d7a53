/*
 * Shows an exception in a dialog: the panel holds its message and, if present, the inner
 * exception's message, each followed by a blank line, and the read-only box holds the stack trace.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace RennoRio._Dialogs
{
  public partial class DialogException : RennoRio._BaseClasses.BaseForm2007
  {
    public DialogException(string caption, Exception ex)
    {
      InitializeComponent();
      DrawLineBelowCaption = true;
      PictureIcon.Image = _Divers.GetSystemImage(MessageBoxIcon.Hand);
      _Divers.ChangeForeColor(PanelMessage);
      Text = caption;
      StringBuilder builder = new StringBuilder();
      builder.AppendLine(ex.Message);
      builder.AppendLine();
      // Only one level of inner exception is shown; deeper ones are ignored.
      if (ex.InnerException != null)
      {
        builder.AppendLine(ex.InnerException.Message);
        builder.AppendLine();
      }
      PanelMessage.Text = builder.ToString();
      TextStackTrace.Text = ex.StackTrace;
    }
  }
}

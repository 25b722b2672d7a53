/*
 * Mail text box whose side button sends mail to the trimmed Text through _Divers.SendMail. It can
 * take a second value from a linked control set in NameForMailControl.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace RennoRio._BaseClasses
{
	[DesignerCategory("")]
	[ToolboxItem(false)]
	public class BindableTextBoxMail : BindableTextBox
	{
		private Control mailSubjectControl;
		internal RennoRio.Validators.ControlValidator controlValidator;

		#region Constructor
		public BindableTextBoxMail()
		{
			controlValidator = RennoRio.Validators.ControlValidator.CreateCodeValidator(this);
			ButtonCustom.Visible = true;
			ButtonCustom.Shortcut = (DevComponents.DotNetBar.eShortcut)(Keys.Control | Keys.Enter);
			Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("torlevik.actjpg.gif");
			try
			{
				// The image is copied into a new Bitmap so the resource stream can be disposed,
				// since an image made by Image.FromStream needs its stream kept open.
				using (Image streamImage = Image.FromStream(manifestResourceStream))
				{
					ButtonCustom.Image = new Bitmap(streamImage);
				}
			}
			finally
			{
				if (manifestResourceStream != null)
				{
					((IDisposable)manifestResourceStream).Dispose();
				}
			}
		}
		#endregion

		#region Properties
		public Control NameForMailControl
		{
			get
			{
				return mailSubjectControl;
			}
			set
			{
				mailSubjectControl = value;
			}
		}

		#endregion

		#region Override methods
		protected override void OnButtonCustomClick(EventArgs e)
		{
			base.OnButtonCustomClick(e);

			// Blank text sends nothing; without a linked control the second argument is an empty
			// string.
			if (Text.Trim() != "")
			{
				if (mailSubjectControl == null)
				    _Divers.SendMail("", "", Text.Trim(), "", null);
				else
				    _Divers.SendMail("", mailSubjectControl.Text.Trim(), Text.Trim(), "", null);
			}
		}
		#endregion
	}
}

/*
 * A tab page for the transfer form: it keeps the TransferForm it was built for, exposes it
 * read-only, and passes the edit-mode flag on to MovablePage. The IMovableTabPage members are
 * implemented explicitly, and each one forwards straight to the base control's own property or
 * method, so code that holds the page only through the interface still acts on the real control.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Data.Common;
using RennoRio.MovableControls.Tools;
using RennoRio.MovableControls.Interfaces;

namespace RennoRio.Forms.Transfer.TransferClasses
{
	[ToolboxItem(false)]
	public class TransferPage : MovablePage, IMovableTabPage
	{
		/// <summary>
		/// Set once by the constructor and never changed here; the page neither creates nor
		/// disposes the form.
		/// </summary>
		private TransferForm transferForm;
		#region Constructor
		public TransferPage(TransferForm transferForm, bool isParamMode)
			: base(isParamMode)
		{
			this.transferForm = transferForm;			
		}
		#endregion

		#region Properties
		public TransferForm TransferForm
		{
			get { return transferForm; }
		}
		#endregion

		#region IMovableTabPage membres
		Point IMovableTabPage.Location
		{
			get { return base.Location; }
			set { base.Location = value; }
		}

		Size IMovableTabPage.Size
		{
			get { return base.Size; }
			set { base.Size = value; }
		}

		bool IMovableTabPage.Visible
		{
			get { return base.Visible; }
			set { base.Visible = value; }
		}

		string IMovableTabPage.Name
		{
			get { return base.Name; }
			set { base.Name = value; }
		}

		System.Windows.Forms.Control.ControlCollection IMovableTabPage.Controls
		{
			get { return base.Controls; }
		}

		void IMovableTabPage.SuspendLayout()
		{
			base.SuspendLayout();
		}

		void IMovableTabPage.BringToFront()
		{
			base.BringToFront();
		}

		void IMovableTabPage.ResumeLayout(bool _performLayout)
		{
			base.ResumeLayout(_performLayout);
		}
		#endregion
	}
}

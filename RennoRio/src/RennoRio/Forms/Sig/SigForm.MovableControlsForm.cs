/*
 * Exposes the form's Name, Enabled, Controls, Close, SuspendLayout and ResumeLayout through
 * explicit IFormForMovableControls members, so code holding the form by that interface reaches its
 * Windows Forms members.
 */
namespace RennoRio.Forms.Sig
{
	using RennoRio._BaseClasses;
	using RennoRio.Interfaces;
	using RennoRio.MovableControls.Interfaces;
	using System.Windows.Forms;

	public partial class SigForm : BaseForm, IFormForMovableControls, IWin32Window, IEditMenuNew, IEditMenuDuplicate, IEditMenuDelete, IEditMenuNewDuplicateDelete
	{
		string IFormForMovableControls.Name
		{
			get
			{
				return this.Name;
			}
			set
			{
				this.Name = value;
			}
		}

		bool IFormForMovableControls.Enabled
		{
			get
			{
				return this.Enabled;
			}
			set
			{
				this.Enabled = value;
			}
		}

		/// <summary>
		/// This is read-only and returns the form's own collection, so controls added or removed
		/// through it change the form itself.
		/// </summary>
		Control.ControlCollection IFormForMovableControls.Controls
		{
			get
			{
				return this.Controls;
			}
		}

		void IFormForMovableControls.Close()
		{
			this.Close();
		}

		void IFormForMovableControls.SuspendLayout()
		{
			this.SuspendLayout();
		}

		void IFormForMovableControls.ResumeLayout(bool performLayout)
		{
			this.ResumeLayout(performLayout);
		}
	}
}

namespace RennoRio._BaseClasses
{
		using System.ComponentModel;
		using System.Windows.Forms;

		/// <summary>
		/// For NoEnter property and its effect see below.
		/// </summary>
		[DesignerCategory("")]
		public class ButtonNoEnter : DevComponents.DotNetBar.ButtonX
		{
			public ButtonNoEnter()
			{
			}

			private bool noEnter = false;

			/// <summary>
			/// Get of set a value indicating whether the "Enter" key is also managed by the button (as specified by the .NET framework) or ignored.
			/// </summary>
			[DefaultValue(typeof(bool), "False")]
			public bool NoEnter
			{
				get { return this.noEnter; }
				set { this.noEnter = value; }
			}

			/// <summary>
			/// See description of the NoEnter property.
			/// </summary>
			protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
			{
				// When NoEnter is false every key, Enter included, goes through the standard
				// button handling unchanged.
				if (!this.noEnter)
				{
					return base.ProcessCmdKey(ref msg, keyData);
				}

				// Only a bare Enter is swallowed; returning true marks it handled, so the button
				// does not click and the form does not see it. Shift+Enter and other combinations
				// still pass through.
				if (keyData == Keys.Enter)
				{
					return true;
				}

				return base.ProcessCmdKey(ref msg, keyData);
			}
		}
}

namespace RennoRio._BaseClasses
{
		using System.ComponentModel;

		/// <summary>
		/// Check box that keeps its own ambient properties, like <see cref="RennoRio._BaseClasses.LabelX">LabelX</see>.
		/// </summary>
		[DesignerCategory(""), ToolboxItem(false)]
		public class CheckBoxX : DevComponents.DotNetBar.Controls.CheckBoxX
		{
				public CheckBoxX()
				{
				}
				
				/// <summary>
				/// See the LabelX.DoNotUpdateAmbientProperties description.
				/// </summary>
				public bool DoNotUpdateAmbientProperties
				{
						// Always true and read-only, so the theme can never switch this check box
						// back to ambient properties.
						get { return true; }
				}
		}
}

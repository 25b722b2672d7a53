namespace RennoRio._BaseClasses
{
		using System.ComponentModel;

		/// <summary>Label that keeps its own ambient properties.</summary>
		[DesignerCategory(""), ToolboxItem(false)]
		public class LabelX : DevComponents.DotNetBar.LabelX
		{
			public LabelX()
			{
			}

			/// <summary>
			/// Prevents the theme from changing the ambient properties.
			/// </summary>
			public bool DoNotUpdateAmbientProperties
			{
				// Always true and read-only; there is no way to let the theme update this label's
				// ambient properties.
				get { return true; }
			}
		}
}

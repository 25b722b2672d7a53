using System.ComponentModel;

namespace RennoRio._BaseClasses
{
	/// <summary>Integer input, the Int32 form of Integer64InputReadOnlyPro.</summary>
	[DesignerCategory("")]
	[ToolboxItem(false)]
	public class IntegerInputReadOnlyPro : Integer64InputReadOnlyPro
	{
		public IntegerInputReadOnlyPro()
		{
			MaxValue = int.MaxValue;
			MinValue = int.MinValue;
		}

		[Description("Indicates value displayed in the control."), DefaultValue(0)]
		public new int Value
		{
			get { return (int)base.Value; }
			set { base.Value = value; }
		}
	}
}

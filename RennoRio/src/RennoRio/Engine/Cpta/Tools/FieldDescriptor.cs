namespace RennoRio.Engine.Cpta.Tools
{
	/// <summary>
	/// Descriptor of an accounting table column; the base descriptor under this namespace.
	/// </summary>
	public class FieldDescriptor : RennoRio._BaseClasses.FieldDescriptor
	{
		public FieldDescriptor(int length, int xtype, string nameCaseSensitive, string collation) : base(length, xtype, nameCaseSensitive, collation)
		{
		}
	}
}

/*
 * Re-exposes the base field descriptor here, passing all four constructor arguments unchanged to
 * the base.
 */
namespace RennoRio.Engine.Gescom.Tools
{
	public class FieldDescriptor : RennoRio._BaseClasses.FieldDescriptor
	{
		public FieldDescriptor(int length, int xtype, string nameCaseSensitive, string collation) : base(length, xtype, nameCaseSensitive, collation)
		{
		}
	}
}

/*
 * Thin subclass that passes length, xtype, name and collation unchanged to the shared base
 * descriptor.
 */
using System;
using _BaseClasses_ = RennoRio._BaseClasses;

namespace RennoRio.Engine.Crm.Tools
{
	public class FieldDescriptor : _BaseClasses_.FieldDescriptor
	{
		public FieldDescriptor(Int32 length, Int32 xtype, string nameCaseSensitive, string collation)
			: base(length, xtype, nameCaseSensitive, collation)
		{
		}
	}
}

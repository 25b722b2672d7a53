/*
 * Holds one billing document's VA type, numeric type, id, journal and piece number, set once by
 * the constructor and only read back through getter-only properties.
 */
using System;
namespace RennoRio.Engine.Gescom.Tools{
	public class BillingDocDescriptor
	{
		#region FieldsDefinition

		private Billing.TypeVAEnum _typeVA;
		private int _type;
		private string _id;
		private string _journal;
		private long _piece;

		#endregion

		#region ContructorDefinition
		
		/// <summary>
		/// No argument is checked, so null or empty id and journal strings and any piece value,
		/// zero or negative included, are stored as given.
		/// </summary>
		public BillingDocDescriptor(Billing.TypeVAEnum typeVA, int type, string id, string journal, long piece) 
		{
			_typeVA = typeVA;
			_type = type;
			_id = id;
			_journal = journal;
			_piece = piece;
		}
		
		#endregion

		#region PropertiesDefinition

		public Billing.TypeVAEnum TypeVA
		{
			get{return _typeVA;}
		}

		public int Type
		{
			get{return _type;}
		}

		public string Id
		{
			get{return _id;}
		}

		public string Journal
		{
			get{return _journal;}
		}

		public long Piece
		{
			get{return _piece;}
		}

		#endregion
	}
}

/*
 * A combo-box item that pairs a display description with one key: a string id, a short, a byte or
 * a date. Each constructor sets only its own key, so the other keys keep their defaults (null, -1,
 * 0, 1 January 1900).
 */
namespace RennoRio._BaseClasses
{
	public class TorlevikComboItem: System.IComparable<TorlevikComboItem>
	{
		string description;
		string id;
		public bool Italic=false;
		/// <summary>
		/// -1 marks an item that was not built from a short.
		/// </summary>
		short n=-1;
		byte b=0;
		System.DateTime dateTime=new System.DateTime(1900,1,1);
        public bool Enabled = true;
		public TorlevikComboItem(string description, string id)
		{
			this.description=description;
			this.id=id;
		}
		public TorlevikComboItem(string description, short n)
		{
			this.description=description;
			this.n=n;
		}
		public TorlevikComboItem(string description, byte b)
		{
			this.description=description;
			this.b=b;
		}
		public TorlevikComboItem(string description, System.DateTime dateTime)
		{
			this.description=description;
			this.dateTime=dateTime;
		}
		public string Description
		{
			get
			{
				return description;
			}
			set
			{
				description=value;
			}
		}
		public string Id
		{
			get
			{
				return id;
			}
		}
		public short ShortNumber
		{
			get
			{
				return n;
			}
		}
		public byte ByteNumber
		{
			get
			{
				return b;
			}
		}
		public System.DateTime DateTime
		{
			get
			{
				return dateTime;
			}
		}
		/// <summary>
		/// Items sort by description, using string.CompareTo with the current culture; a null
		/// description on this item throws.
		/// </summary>
		public int CompareTo(TorlevikComboItem item)
		{
			return Description.CompareTo(item.Description);
		}
	}
}

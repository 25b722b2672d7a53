/*
 * Holds one database column's length, xtype, exact-case name and collation, and derives a SQL type
 * declaration and type-category flags from them. The values are fixed at construction. A length of
 * -1 becomes Int32.MaxValue, which SqlType reads as the MAX marker. The category checks are
 * delegated to the Mercator API by xtype.
 */
using System;
using System.Text;
using MercatorApi;

namespace RennoRio._BaseClasses
{
	public class FieldDescriptor
	{
		#region Private fields ####################################################

		private Int32 _Length;
		private Int32 _Xtype;
		private string _NameCaseSensitive;
		private string _Collation;

		#endregion Private fields -----------------------------------------------

		#region Constructors #####################################################

		public FieldDescriptor(Int32 length, Int32 xtype, string nameCaseSensitive, string collation)
		{
			this._Length = length;
			if (this._Length == -1)
			{
				this._Length = Int32.MaxValue; // to be retyped by SqlType property
			}
			this._Xtype = xtype;
			this._NameCaseSensitive = nameCaseSensitive;
			this._Collation = collation;
		}

		#endregion Constructors --------------------------------------------------

		#region Properties   #####################################################

		public Int32 Length { get { return this._Length; } }

		public Int32 Xtype { get { return this._Xtype; } }

		/// <summary>
		/// Maps xtype to a T-SQL type name, and variable-length types append the length. For
		/// example, xtype 167 with length 40 gives "VARCHAR(40)", and with length -1 at
		/// construction it gives "VARCHAR(MAX)".
		/// </summary>
		public string SqlType
		{
			get
			{
				switch (this._Xtype)
				{
					case 34: return "IMAGE";
					case 35: return "TEXT";
					case 36: return "UNIQUEIDENTIFIER";
					case 48: return "TINYINT";
					case 52: return "SMALLINT";
					case 56: return "INT";
					case 58: return "SMALLDATETIME";
					case 59: return "REAL";
					case 60: return "MONEY";
					case 61: return "DATETIME";
					case 62: return "FLOAT";
					case 98: return "SQL_VARIANT";
					case 99: return "NTEXT";
					case 104: return "BIT";
					case 106: return "DECIMAL";
					case 108: return "NUMERIC";
					case 122: return "SMALLMONEY";
					case 127: return StringTable.StringPool.GetString(277046);
					case 173: return "BINARY";
					case 189: return "TIMESTAMP";
					// The length in syscolumns is in bytes, so for NCHAR it is halved to give the
					// character count.
					case 239: return "NCHAR(" + (this._Length / 2).ToString() + ")";
					case 241: return "XML";

					case 165:
						if (this._Length == Int32.MaxValue) return "VARBINARY(MAX)";
						else return "VARBINARY(" + this._Length.ToString() + ")";

					case 167:
						if (this._Length == Int32.MaxValue) return "VARCHAR(MAX)";
						else return "VARCHAR(" + this._Length.ToString() + ")";

					// CHAR has no MAX branch, so its stored length is used unchanged.
					case 175: return "CHAR(" + this._Length.ToString() + ")";

					// With length 100 this gives "NVARCHAR(50)". The MAX check comes before the
					// halving, so Int32.MaxValue is never halved.
					case 231:
						if (this._Length == Int32.MaxValue) return "NVARCHAR(MAX)";
						else return "NVARCHAR(" + (this._Length / 2).ToString() + ")";

				}
				// Any xtype not in the switch lands here, so callers get an empty string rather
				// than an exception.
				return "";
			}
		}

		public string NameCaseSensitive { get { return this._NameCaseSensitive; } }

		public string Collation { get { return this._Collation; } }

		/// <summary>
		/// These category flags depend only on xtype, never on length or collation.
		/// </summary>
		public bool IsString { get { return Api.IsXtypeString(this._Xtype); } }

		public bool IsNumeric { get { return Api.IsXtypeNumeric(this._Xtype); } }

		public bool IsBoolean { get { return Api.IsXtypeBoolean(this._Xtype); } }

		public bool IsDatetime { get { return Api.IsXtypeDatetime(this._Xtype); } }

		public bool IsBytes { get { return Api.IsXtypeBytes(this._Xtype); } }

		#endregion Properties ----------------------------------------------------
	}
}

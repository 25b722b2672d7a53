/*
 * Icon for each export field node kind; _none comes first, so it is the default.
 */
using System.Data.SqlClient;

namespace RennoRio.Forms.Sig.SigClasses {
	public enum ExportFieldNodeIconEnum {_none, PkString, PkInt, String, Int, DateTime, Float, Decimal, Boolean, Bytes }
}

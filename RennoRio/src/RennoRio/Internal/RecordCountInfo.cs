/*
 * Stores a record count that starts at -1 and renders it as a localized text line; also defines an
 * event-args type that carries no data.
 */
using MercatorTunnel;
using RennoRio;
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
namespace RennoRio.Internal;
internal class RecordCountInfo
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int recordCount;

	[CompilerGenerated]
	internal int GetRecordCount()
	{
		return recordCount;
	}

	[CompilerGenerated]
	internal void SetRecordCount(int value)
	{
		recordCount = value;
	}

	internal RecordCountInfo()
	{
		RuntimeCheck.Instance.Run();
		SetRecordCount(-1);
	}
	public override string ToString()
	{
		// Only positive counts are printed: zero and the initial -1 give an empty string, while 5
		// gives the label, then " = 5" and a CRLF.
		if (GetRecordCount() > 0)
		{
			return _Divers.Iif_langue(Globals.Langue, "Number of records", "Aantal records", "Nombre d'enregistrements") + $" = {GetRecordCount()}" + "\r\n";
		}
		return "";
	}
}
internal class NotificationEventArgs : EventArgs
{
	public NotificationEventArgs()
	{
		RuntimeCheck.Instance.Run();
	}
}

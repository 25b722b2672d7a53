/*
 * Carries five independent yes/no flags for kinds of related items: documents, actions, contacts,
 * project links and files. Each public property reads and writes only its own private field, with
 * no checks and no effect on the other flags.
 */
using MercatorTunnel;
using RennoRio.Internal;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace RennoRio.Quamebex.QuamebexClasses;

public class XleadTransferDescriptor
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool documents;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool actions;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool contacts;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool projectLinks;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool files;

	public bool Documents
	{
		get
		{
			return documents;
		}
		set
		{
			documents = value;
		}
	}

	public bool Actions
	{
		get
		{
			return actions;
		}
		set
		{
			actions = value;
		}
	}

	public bool Contacts
	{
		get
		{
			return contacts;
		}
		set
		{
			contacts = value;
		}
	}

	public bool ProjectLinks
	{
		get
		{
			return projectLinks;
		}
		set
		{
			projectLinks = value;
		}
	}

	public bool Files
	{
		get
		{
			return files;
		}
		set
		{
			files = value;
		}
	}

	/// <summary>
	/// A new instance has every flag false, because the constructor sets none of them.
	/// </summary>
	public XleadTransferDescriptor()
	{
		RuntimeCheck.Instance.Run();
	}
}

/*
 * Disposable engine over a DataSet that exposes read-only, new and modified flags, a lock
 * identifier, and Tag slots for caller data.
 */
using System;
using System.Data;

namespace RennoRio.Interfaces {
	public interface IEngine : IDisposable {
	bool ReadOnly {
		get;
	}

	string Text {
		get;
	}

	string DocLockIdent {
		get;
	}

	DataSet DataSet {
		get;
	}

	bool IsNew {
		get;
	}

	bool IsModified {
		get;
	}

	Object Tag {
		get;
		set;
	}

	string TagString {
		get;
		set;
	}

	DateTime TagDateTime {
		get;
		set;
	}

}
}

/*
 * Disposable form contract with Show, optionally given an owner, Close, and a settable Name.
 */
using System;
using System.Windows.Forms;

namespace RennoRio.Interfaces {
	public interface IExternalForm : IDisposable {
	void Show();
	void Show(IWin32Window owner);
	void Close();
	string Name {get; set;}
}
}

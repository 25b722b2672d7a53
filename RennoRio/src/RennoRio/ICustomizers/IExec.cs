/*
 * Customizer entry point, called with an ExecAction that names the current moment.
 */
using System;

namespace RennoRio.ICustomizers {
	public interface IExec {
	void Main(ExecAction Action);
}
}

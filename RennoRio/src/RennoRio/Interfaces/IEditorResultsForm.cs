/*
 * Disposable modal form that receives code and error text through PassParam.
 */
using System;

namespace RennoRio.Interfaces {
	public interface IEditorResultsForm : IExternalModalForm, IDisposable {
	void PassParam(string code, string errors);
}
}

/*
 * Data-bound control: Source and BindedProperty name what is bound, binding comes from a DataTable
 * or a BindingSource, and ClearBinding removes it.
 */
namespace RennoRio.Interfaces {
	using System.Data;
	using System.Windows.Forms;

	public interface IBindableControl : IControl {
	string Source { get; set; }
	string BindedProperty { get; set; }

	void CreateBinding(DataTable dt);
	void CreateBinding(BindingSource bindingSource);
	void ClearBinding();
}
}

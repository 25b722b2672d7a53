/*
 * Form that prints or previews itself in a given PrintPrevEnum mode.
 */
using RennoRio.Interfaces;

namespace RennoRio.Interfaces {
	public interface IPrintableForm {
	void PrintPrev(PrintPrevEnum PrintMode);
}
}

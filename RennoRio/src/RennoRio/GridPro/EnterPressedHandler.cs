/*
 * Event signature for an Enter key press, carrying EnterPressedEventArgs.
 */
using RennoRio.GridPro;

namespace RennoRio.GridPro {
	public delegate void EnterPressedHandler(object sender, EnterPressedEventArgs e);
}

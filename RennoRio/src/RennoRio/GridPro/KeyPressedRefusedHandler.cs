/*
 * Event signature for a refused key press, carrying KeyPressedRefusedEventArgs.
 */
using RennoRio.GridPro;

namespace RennoRio.GridPro {
	public delegate void KeyPressedRefusedHandler(object sender, KeyPressedRefusedEventArgs e);
}

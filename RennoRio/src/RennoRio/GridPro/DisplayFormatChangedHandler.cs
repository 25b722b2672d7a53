/*
 * Event signature raised with DisplayFormatChangedEventArgs when the display format changes.
 */
using RennoRio.GridPro;

namespace RennoRio.GridPro {
	public delegate void DisplayFormatChangedHandler(object sender, DisplayFormatChangedEventArgs e);
}

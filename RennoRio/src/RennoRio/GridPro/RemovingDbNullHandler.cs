/*
 * Event signature for removing a DbNull, carrying RemovingDbNullEventArgs.
 */
using RennoRio.GridPro;

namespace RennoRio.GridPro {
	public delegate void RemovingDbNullHandler(object sender, RemovingDbNullEventArgs e);
}

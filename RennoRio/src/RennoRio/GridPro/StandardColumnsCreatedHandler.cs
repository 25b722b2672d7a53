/*
 * Event signature, with plain EventArgs, for after the standard columns are created.
 */
namespace RennoRio.GridPro {
	using System;

	public delegate void StandardColumnsCreatedHandler(object sender, EventArgs e);
}

/*
 * Event signature raised once user preferences are applied, carrying PrefUserAppliedEventArgs.
 */
using RennoRio.GridPro;

namespace RennoRio.GridPro {
	public delegate void PrefUserAppliedHandler(object sender, PrefUserAppliedEventArgs e);
}

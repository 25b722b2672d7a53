/*
 * Left panel choice for history: V, A, or Both.
 */
using System.Windows.Forms;

using RennoRio.Engine;
using RennoRio.GridPro;

namespace RennoRio.Forms.Sig.SigGrids {
	public enum HistoryLeftPanelType {V, A, Both}
}

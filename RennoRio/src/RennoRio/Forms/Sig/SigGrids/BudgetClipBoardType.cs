/*
 * Which budget values a clipboard action covers: All, Amount or Ratio.
 */
using System.Windows.Forms;

using RennoRio.Engine;
using RennoRio.GridPro;

namespace RennoRio.Forms.Sig.SigGrids {
	internal enum BudgetClipBoardType { All, Amount, Ratio }
}

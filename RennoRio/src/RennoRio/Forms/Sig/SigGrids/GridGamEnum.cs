/*
 * Two views of a Gam grid: Stock or Prices.
 */
using System.Windows.Forms;

using RennoRio.Engine;
using RennoRio.GridPro;

namespace RennoRio.Forms.Sig.SigGrids {
	public enum GridGamEnum { Stock, Prices }
}

/*
 * Calculations for a Rupture; Sum is the only value defined.
 */
namespace RennoRio.GridPro {
	public enum RuptureCalculations {Sum}
}

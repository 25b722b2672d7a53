/*
 * Three history form variants: Ser, Ref and Avoir, Ser first.
 */
namespace RennoRio.Forms.Hist {
	public enum HistSerRefFormTypes {Ser, Ref, Avoir}
}

/*
 * Four history form types, named V, A, P and C.
 */
namespace RennoRio.Forms.Hist {
	public enum HistFormTypes {V, A, P, C}
}

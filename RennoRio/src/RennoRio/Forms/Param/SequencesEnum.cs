/*
 * Four sequence kinds, named V, A, P and C.
 */
namespace RennoRio.Forms.Param {
	public enum SequencesEnum {V, A, P, C}
}

/*
 * Four modes a Sig form can run in, including Search.
 */
namespace RennoRio.Forms.Sig.SigClasses {

	public enum SigFormMode {Normal, Default, Param, Search}
}

/*
 * Sub-button style: None, Previous or Next; None is the default.
 */
namespace RennoRio.Forms.Sig.SigClasses {
	internal enum SubButtonSyle {None, Previous, Next}
}

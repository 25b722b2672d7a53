/*
 * Four modes an action form can run in, Normal first.
 */
namespace RennoRio.Forms.Action.ActionClasses {

	public enum ActionFormMode {Normal, Default, Param}
}

/*
 * Moments passed to IExec.Main: dossier open, dossier close, user login, menu created.
 */
namespace RennoRio.ICustomizers {
	public enum ExecAction {DossierOpen, DossierClose, UserLogin, MenuCreated}
}

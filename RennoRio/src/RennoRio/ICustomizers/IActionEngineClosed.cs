/*
 * Customizer hook that receives an ActionEngine when that engine is closed.
 */
namespace RennoRio.ICustomizers {
	public interface IActionEngineClosed {
	void ActionEngineClosed(Engine.Crm.ActionEngine ActionEngine);
}
}

/*
 * Customizer hook that receives an ActionEngine once that engine is created.
 */
namespace RennoRio.ICustomizers {
	public interface IActionEngineCreated {
	void ActionEngineCreated(Engine.Crm.ActionEngine ActionEngine);
}
}

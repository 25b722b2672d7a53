/*
 * Gantt component contract with a single parameterless Init call.
 */
namespace RennoRio.Interfaces {
	public interface IMainGantt {
	void Init();
}
}

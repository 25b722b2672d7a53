/*
 * Single parameterless Main entry point, unlike the ExecAction variant in ICustomizers.
 */
namespace RennoRio.Interfaces {
	public interface IExec
	{
		void Main();
	}
}

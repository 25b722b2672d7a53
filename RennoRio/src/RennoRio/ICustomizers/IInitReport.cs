/*
 * Hook that receives a report, typed as object, to set it up.
 */
namespace RennoRio.ICustomizers {
	public interface IInitReport {
	void InitReport(object report);
}
}

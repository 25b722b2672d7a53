/*
 * Customizer hook that receives a BillingEngine when that engine is closed.
 */
namespace RennoRio.ICustomizers {
	public interface IBillingEngineClosed {
	void BillingEngineClosed(Engine.Gescom.BillingEngine BillingEngine);
}
}

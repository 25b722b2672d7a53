/*
 * Customizer hook that receives a BillingEngine once that engine is created.
 */
namespace RennoRio.ICustomizers {
	public interface IBillingEngineCreated {
	void BillingEngineCreated(Engine.Gescom.BillingEngine BillingEngine);
}
}

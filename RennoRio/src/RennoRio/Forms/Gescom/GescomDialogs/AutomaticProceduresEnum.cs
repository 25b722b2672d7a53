/*
 * Names seven automatic procedures, from CountermarksGen through FromLegacy.
 */
namespace RennoRio.Forms.Gescom.GescomDialogs {
	public enum AutomaticProceduresEnum {CountermarksGen, DelivInvoic, OrdersDeliv, PrepOrdering, SubscriptGen, SubscriptMaint, FromLegacy}
}

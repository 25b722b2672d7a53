/*
 * Nests inside the PaymentsClassic partial class a combo box type that adds to the bindable combo
 * box only an internal flag, which starts as true.
 */
using System.Windows.Forms;
using Dialogs2;
using MercatorApi;
using RennoRio.MovableControls.Interfaces;
using RennoRio._BaseClasses;

namespace RennoRio.Forms.Billing.BillingObjects
{
	public partial class PaymentsClassic : Payments, IControlWithFocusForEnterStop
	{
		#region Fields

		internal class PaymentComboBox : BindableComboBox
		{
			internal bool isEnabledOnLoad = true;

			public PaymentComboBox()
			{
			}
		}

		#endregion
	}
}

/*
 * Exposes the billing engine's save, compare, loyalty card, transform, grid-edit and amount-update
 * notifications as events. Their add and remove accessors combine or remove delegates on private
 * handler fields, so subscribers attach through the public event while the engine invokes the
 * field directly. The Raise methods invoke their field only when it is non-null, so raising an
 * event with no subscribers does nothing. Handlers run synchronously inside the Raise call.
 * RaiseInitiateTransform is the one raise method that reads results back from its argument object
 * and turns them into a proceed-or-cancel decision for its caller.
 */
using System;
using System.Data;
using System.Windows.Forms;
using RennoRio.Interfaces;
using MercatorController;

namespace RennoRio.Engine.Gescom
{
    public partial class BillingEngine : IEngineGescom, MercatorController.IBillingEngine
    {
#region Events


/// <summary>
/// The custom accessors forward to beforeSaveHandler so RaiseBeforeSave can invoke the delegate
/// itself; the same pattern repeats for every event below.
/// </summary>
public event BeforeSaveEventHandler BeforeSave
{
    add    { beforeSaveHandler += value; }
    remove { beforeSaveHandler -= value; }
}

internal void RaiseBeforeSave(BeforeSaveEventArgs e)
{
// The null check makes raising with no subscribers a no-op rather than a NullReferenceException.
if (beforeSaveHandler != null) beforeSaveHandler(this, e);
}


public event EventHandler AfterSave
{
    add    { afterSaveHandler += value; }
    remove { afterSaveHandler -= value; }
}

internal void RaiseAfterSave()
{
// A new EventArgs is built on each raise, so subscribers get no data beyond the sender.
if (afterSaveHandler != null) afterSaveHandler(this, new EventArgs());
}



public event DuringSaveEventHandler DuringSave
{
    add    { duringSaveHandler += value; }
    remove { duringSaveHandler -= value; }
}

/// <summary>
/// This event uses initiateCompareHandler as its backing field, so any code that raises initiateCompareHandler
/// elsewhere also fires InitiateCompare.
/// </summary>
public event EventHandler InitiateCompare
{
    add    { initiateCompareHandler += value; }
    remove { initiateCompareHandler -= value; }
}

internal void RaiseInitiateCompare()
{
if (initiateCompareHandler != null) initiateCompareHandler(this, new EventArgs());
}



public event BeforeCompareEventHandler BeforeCompare
{
    add    { beforeCompareHandler += value; }
    remove { beforeCompareHandler -= value; }
}

internal void RaiseBeforeCompare(BeforeCompareEventArgs e)
{
if (beforeCompareHandler != null) beforeCompareHandler(this, e);
}


public event EventHandler AfterCompare
{
    add    { afterCompareHandler += value; }
    remove { afterCompareHandler -= value; }
}

internal void RaiseAfterCompare()
{
if (afterCompareHandler != null) afterCompareHandler(this, new EventArgs());
}



public event LoyaltyCardEventHandler LoyaltyCard
{
    add    { loyaltyCardHandler += value; }
    remove { loyaltyCardHandler -= value; }
}

internal void RaiseLoyaltyCard(LoyaltyCardEventArgs e)
{
if (loyaltyCardHandler != null) loyaltyCardHandler(this, e);
}




public event BeforeShowBoDialogEventHandler BeforeShowBoDialog
{
    add    { beforeShowBoDialogHandler += value; }
    remove { beforeShowBoDialogHandler -= value; }
}


public event AfterBoEventHandler AfterBo
{
    add    { afterBoHandler += value; }
    remove { afterBoHandler -= value; }
}



public event InitiateTransformEventHandler InitiateTransform
{
    add    { initiateTransformHandler += value; }
    remove { initiateTransformHandler -= value; }
}

private bool RaiseInitiateTransform(TransformDirection direction, string journal, out string desiredJournal)
{
// The accent button configuration is saved before any handler runs, but only when a billing form
// is attached. This happens even with no subscriber and even when the transform is then cancelled.
if (billingForm != null) billingForm.accentButton.save_config();
	
// As an out parameter, desiredJournal must be set on every path; it stays null when nobody
// subscribes.
desiredJournal = null;
if (initiateTransformHandler != null)
{
InitiateTransformEventArgs e = new InitiateTransformEventArgs(direction, journal);
initiateTransformHandler(this, e);
// The desired journal is copied out before the cancellation check, so the caller receives it even
// when false is returned.
desiredJournal = e.DesiredJournal;
// Returning false tells the caller to abandon the transform; true means proceed, which includes
// the case with no subscribers.
if (e.CancelTransform)  return false;
}
return true;
}



public event BeforeTransformEventHandler BeforeTransform
{
    add    { beforeTransformHandler += value; }
    remove { beforeTransformHandler -= value; }
}

internal void RaiseBeforeTransform(BeforeTransformEventArgs e)
{
if (beforeTransformHandler != null) beforeTransformHandler(this, e);
}




public event AfterTransformEventHandler AfterTransform
{
    add    { afterTransformHandler += value; }
    remove { afterTransformHandler -= value; }
}

internal void RaiseAfterTransform(TransformDirection direction)
{
// This forwards false and null so that both overloads share one raise path.
RaiseAfterTransform(direction, false, null);
}

/// <summary>
/// toAlreadyOpenDocument and form are passed to AfterTransformEventArgs unchanged; the short overload sends false
/// and null, so handlers must allow a null form.
/// </summary>
internal void RaiseAfterTransform(TransformDirection direction, bool toAlreadyOpenDocument, Forms.Billing.BillingForm form)
{
if (afterTransformHandler != null) afterTransformHandler(this, new AfterTransformEventArgs(direction, toAlreadyOpenDocument, form));
}



public event QtyChangedEventHandler QtyChanged
{
    add    { qtyChangedHandler += value; }
    remove { qtyChangedHandler -= value; }
}

internal void RaiseQtyChanged(double oldQty, double newQty, int rowIndex, GridPro.DataGridViewXPro grid)
{
// This method does not compare oldQty with newQty, so it passes whatever the caller gives it. The
// row index and grid let handlers locate the edited row.
if (qtyChangedHandler != null) qtyChangedHandler(this, new QtyChangedEventArgs(oldQty, newQty, rowIndex, grid));
}




public event AllowanceChangedEventHandler AllowanceChanged
{
    add    { allowanceChangedHandler += value; }
    remove { allowanceChangedHandler -= value; }
}

internal void RaiseAllowanceChanged(double oldAllowance, double newAllowance, int rowIndex, GridPro.DataGridViewXPro grid)
{
// As with quantity, the old and new allowance values are forwarded without comparison.
if (allowanceChangedHandler != null) allowanceChangedHandler(this, new AllowanceChangedEventArgs(oldAllowance, newAllowance, rowIndex, grid));
}




public event PriceChangedEventHandler PriceChanged
{
    add    { priceChangedHandler += value; }
    remove { priceChangedHandler -= value; }
}

internal void RaisePriceChanged(double oldPrice, double newPrice, int rowIndex, GridPro.DataGridViewXPro grid)
{
// As with quantity, the old and new prices are forwarded without comparison.
if (priceChangedHandler != null) priceChangedHandler(this, new PriceChangedEventArgs(oldPrice, newPrice, rowIndex, grid));
}





public event UpdateAmountsEventHandler BeforeUpdateAmounts
{
    add    { beforeUpdateAmountsHandler += value; }
    remove { beforeUpdateAmountsHandler -= value; }
}

internal void RaiseBeforeUpdateAmounts(DataRow headerRow, DataTable linesTable, bool appliedToBaseData)
{
// The before and after amount updates share the UpdateAmountsEventArgs type and delegate type but
// keep separate backing fields. This means a handler subscribes to each one independently.
if (beforeUpdateAmountsHandler != null) beforeUpdateAmountsHandler(this, new UpdateAmountsEventArgs(headerRow, linesTable, appliedToBaseData));
}



public event UpdateAmountsEventHandler AfterUpdateAmounts
{
    add    { afterUpdateAmountsHandler += value; }
    remove { afterUpdateAmountsHandler -= value; }
}


internal void RaiseAfterUpdateAmounts(DataRow headerRow, DataTable linesTable, bool appliedToBaseData)
{
if (afterUpdateAmountsHandler != null) afterUpdateAmountsHandler(this, new UpdateAmountsEventArgs(headerRow, linesTable, appliedToBaseData));
}




public event RegimeChangedByCustomerSupplierEventHandler RegimeChangedByCustomerSupplier
{
    // The backing field is named regimeChangedHandler rather than following the event's name.
    add    { regimeChangedHandler += value; }
    remove { regimeChangedHandler -= value; }
}

#endregion
    }
}

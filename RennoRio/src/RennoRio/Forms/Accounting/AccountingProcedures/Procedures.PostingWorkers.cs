/*
 * Four DoWork handlers for posting work, each run on an ExclusiveBackgroundWorker. Each handler
 * casts the worker's Argument to a posting-worker object, passes that object's fields to one
 * posting routine of Procedures, and writes the result back onto the same object. The caller
 * therefore reads FirstRow, RowCount, Counter or Failed from that object once the worker finishes.
 * The booking and report handlers also clear the booking engine's data set cache after each
 * posting pass.
 */
using System.ComponentModel;
using RennoRio._BaseClasses;
using RennoRio.Engine.Cpta;

namespace RennoRio.Forms.Accounting.AccountingProcedures
{
   public static partial class Procedures
   {
      #region Background workers

      /// <summary>
      /// Posts bookings, and for the MFACT and MFD application kinds also invoices, using the same
      /// dates, journal, society, suffix and connection. The booking result goes into FirstRow and
      /// the invoice result into RowCount, so RowCount is left unset for other application kinds.
      /// </summary>
      private static void RunAccountingBooking( object sender, DoWorkEventArgs e )
      {
         ExclusiveBackgroundWorker _backgroundWorker = (ExclusiveBackgroundWorker)sender;
         // Arguments are read from the worker's own Argument property rather than from e. The cast
         // throws if the worker was started with some other argument type.
         AccountingPostingWorker _argument = (AccountingPostingWorker)_backgroundWorker.Argument;
         _argument.FirstRow =
            PostBookingsToAccounting( _argument.Data,
                                      _argument.Label,
                                      _argument.Parameters,
                                      _argument.StartDate,
                                      _argument.EndDate,
                                      _argument.Log,
                                      _argument.SigInstance,
                                      _argument.Journal,
                                      _argument.Society,
                                      _argument.Suffix,
                                      _argument.Connection,
                                      _argument.IncludeTags );

         // Clearing the cache here means the invoice pass that follows does not start with data
         // cached during the booking pass.
         BookingEngine.ClearDataSetCache();

         if( Globals.ApplicationKind == MercatorAppl.MFACT ||
             Globals.ApplicationKind == MercatorAppl.MFD )
         {
            _argument.RowCount =
                  PostInvoicesToAccounting( _argument.Data,
                                            _argument.Label,
                                            _argument.Parameters,
                                            _argument.StartDate,
                                            _argument.EndDate,
                                            _argument.Log,
                                            _argument.SigInstance,
                                            _argument.Journal,
                                            _argument.Society,
                                            _argument.Suffix,
                                            _argument.Connection,
                                            _argument.IncludeTags );

            BookingEngine.ClearDataSetCache();
         }
      }

      /// <summary>
      /// Posts accounting entries from a PaymentPostingWorker, driven by its payment, matching,
      /// query, command and entry settings, and stores the returned value in Counter.
      /// </summary>
      private static void RunAccountingReport( object sender, DoWorkEventArgs e )
      {
         ExclusiveBackgroundWorker _backgroundWorker = (ExclusiveBackgroundWorker)sender;
         PaymentPostingWorker _argument = (PaymentPostingWorker)_backgroundWorker.Argument;
         _argument.Counter =
            PostAccountingEntries( _argument.Data,
                                   _argument.Label,
                                   _argument.Parameters,
                                   _argument.StartDate,
                                   _argument.EndDate,
                                   _argument.Log,
                                   _argument.SigInstance,
                                   _argument.Journal,
                                   _argument.Connection,
                                   _argument.PostPayments2,
                                   _argument.PerformMatching2,
                                   _argument.Query,
                                   _argument.Command,
                                   _argument.Entries );

         BookingEngine.ClearDataSetCache();
      }

      /// <summary>
      /// Runs the argument's Command on its Connection and waits for it to finish. Unlike the other
      /// handlers, it stores no result and does not clear the cache.
      /// </summary>
      private static void RunAccountingCleanup( object sender, DoWorkEventArgs e )
      {
         ExclusiveBackgroundWorker _backgroundWorker = (ExclusiveBackgroundWorker)sender;
         PaymentPostingWorker _argument = (PaymentPostingWorker)_backgroundWorker.Argument;
         RunScriptWithWait( _argument.Connection, _argument.Command );
      }

      /// <summary>
      /// Runs the per-row posting procedure for the date range and journal and stores its outcome
      /// in Failed. No cache clearing follows this call.
      /// </summary>
      private static void RunAccountingSummary( object sender, DoWorkEventArgs e )
      {
         ExclusiveBackgroundWorker _backgroundWorker = (ExclusiveBackgroundWorker)sender;
         PaymentPostingWorker _argument = (PaymentPostingWorker)_backgroundWorker.Argument;
         _argument.Failed =
            RunPerRowPostingProcedure( _argument.StartDate,
                                       _argument.EndDate,
                                       _argument.Journal,
                                       _argument.Connection,
                                       _argument.Command,
                                       _argument.PostPayments2,
                                       _argument.PerformMatching2,
                                       _argument.Query );
      }

      #endregion
   }
}

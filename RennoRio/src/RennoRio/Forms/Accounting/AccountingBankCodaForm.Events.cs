/*
 * Exposes two static events whose subscription lists are updated without locks, and provides a
 * static step that loads one account record and passes it, with a movement row, to a reconciler.
 * Each event accessor rebuilds its delegate list and swaps it into its backing field with a
 * compare-and-swap retry loop. The account query builds its table, column and parameter names from
 * the enum value.
 */
using System;
using System.Data;
using System.Threading;
using MercatorApi;
using RennoRio.Sig;
using MercatorTunnel;

namespace RennoRio.Forms.Accounting
{
	public partial class AccountingBankCodaForm : RennoRio._BaseClasses.BaseForm
	{

		/// <summary>
		/// Add and remove rebuild the whole delegate list and publish it only if the field still
		/// holds the list they started from.
		/// </summary>
		public static event AfterCodaRecognitionEventHandler AfterCodaRecognition
		{
			add
			{
				AfterCodaRecognitionEventHandler current = afterCodaRecognitionHandler;
				AfterCodaRecognitionEventHandler previous;
				do
				{
					previous = current;
					AfterCodaRecognitionEventHandler combined = (AfterCodaRecognitionEventHandler)Delegate.Combine(previous, value);
					// CompareExchange returns the value it found; if another thread changed the
					// field meanwhile, the loop retries from that value so neither change is lost.
					current = Interlocked.CompareExchange(ref afterCodaRecognitionHandler, combined, previous);
				}
				while (current != previous);
			}
			remove
			{
				AfterCodaRecognitionEventHandler current = afterCodaRecognitionHandler;
				AfterCodaRecognitionEventHandler previous;
				do
				{
					previous = current;
					// Delegate.Remove returns the list unchanged when value is absent, and null
					// once the last handler is removed.
					AfterCodaRecognitionEventHandler reduced = (AfterCodaRecognitionEventHandler)Delegate.Remove(previous, value);
					current = Interlocked.CompareExchange(ref afterCodaRecognitionHandler, reduced, previous);
				}
				while (current != previous);
			}
		}

		/// <summary>
		/// Follows the same compare-and-swap pattern as AfterCodaRecognition, on its own backing
		/// field.
		/// </summary>
		public static event LineInsertedInLignesCEventHandler LineInsertedInLignesC
		{
			add
			{
				LineInsertedInLignesCEventHandler current = lineInsertedHandler;
				LineInsertedInLignesCEventHandler previous;
				do
				{
					previous = current;
					LineInsertedInLignesCEventHandler combined = (LineInsertedInLignesCEventHandler)Delegate.Combine(previous, value);
					current = Interlocked.CompareExchange(ref lineInsertedHandler, combined, previous);
				}
				while (current != previous);
			}
			remove
			{
				LineInsertedInLignesCEventHandler current = lineInsertedHandler;
				LineInsertedInLignesCEventHandler previous;
				do
				{
					previous = current;
					LineInsertedInLignesCEventHandler reduced = (LineInsertedInLignesCEventHandler)Delegate.Remove(previous, value);
					current = Interlocked.CompareExchange(ref lineInsertedHandler, reduced, previous);
				}
				while (current != previous);
			}
		}
		
		public static bool CodaInsertAccount( _SigEnum sigEnum, string id_sig, DataRow dr_mouvements )
		{
			//vérifie l'existence de la fiche
			DataSet dsFicheSig = Api.Zselect(Globals.RepDataValue, String.Format(@"SELECT [ref], [denom], [rue], [cp], [loc], [pays], [comment1], [comment2], [email], [web], [tel1], [tel2], [fax], [gsm], [sigl], [sign], [c], [a], [d], [i], [f], [s], [t], [o], [v], [p], [g], [n], [bank], [cpte], [oss], [facres], [coda], [paiement_pref], [tva], [privatenum], [link_actions], [date_last_entry], [date_creation], [favori], [sort_mouvements] FROM [{0}s] WHERE [{1}]=@{0}s", sigEnum, sigEnum.ToString().Substring(0, 1)), new MercatorSqlParam("@" + sigEnum + "s", id_sig, System.Data.SqlDbType.Char));
			// A null result stops here with false, and the reconciler is not called.
			if (dsFicheSig == null)
				return false;
				

			return StringTable.SigReconciler.ApplySigResult(sigEnum, dsFicheSig, dr_mouvements);
		}

		protected override void Dispose(bool disposing)
		{
			// Container components are released only on explicit disposal; the base class is
			// always called.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}

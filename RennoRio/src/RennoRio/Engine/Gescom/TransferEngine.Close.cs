/*
 * Ends a transfer session and opens an existing document. Close works in a fixed order: it resets
 * error state, raises the before-close event, runs up to three groups of SQL commands, then raises
 * the after-close event, drops references and marks the instance closed. Each SQL command joins
 * transacToUse when one is given and runs on connectionToUse, or on Globals.RepDataValue when that
 * is null. InitExisting checks a version and an option first and otherwise returns a stopped
 * engine, never null.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using MercatorApi;
using RennoRio.ICustomizers;

namespace RennoRio.Engine.Gescom
{
	public partial class TransferEngine : IEngineGescom
	{
		/// <summary>
		/// Ends the transfer session: releases the bound row locks and document locks, optionally
		/// recalculates stock values, then notifies listeners and marks the engine closed. Runs at
		/// most once per instance, because isClosed is set at the end.
		/// </summary>
		public void Close(MercatorSqlConnection connectionToUse, SqlTransaction transacToUse)
		{
			if (isClosed)
			{
				return;
			}
			// Cleared first so that lastError and AbortRequested describe only this call, not an
			// earlier operation.
			lastError = null;
			AbortRequested = false;
			// Missing document data only records lastError; Close does not return here, and every
			// later step still runs.
			if (DocumentData == null || !DocumentData.Tables.Contains(StringTable.StringPool.GetString(267708)) || !DocumentData.Tables.Contains(StringTable.StringPool.GetString(26678)))
			{
				lastError = StringTable.StringPool.GetString(281702);
			}
			RaiseBeforeClose();
			// Only the key of row 0 is read, so BoundRows must hold at least one row when this
			// branch is taken.
			if (BoundRows != null && !IsReadOnly && !SkipSave)
			{
				using (SqlCommand sqlCommand = new SqlCommand(string.Format(StringTable.StringPool.GetString(281619), Globals.DatabaseNameValue + StringTable.StringPool.GetString(26478))))
				{
					if (transacToUse != null)
					{
						sqlCommand.Transaction = transacToUse;
					}
					sqlCommand.Parameters.AddWithValue(StringTable.StringPool.GetString(26489), StringTable.StringPool.GetString(308486) + BoundRows[0][StringTable.StringPool.GetString(281121)].ToString()).SqlDbType = SqlDbType.Char;
					SqlParameter sqlParameter = sqlCommand.Parameters.AddWithValue(StringTable.StringPool.GetString(26502), Globals.SpIdValue);
					// A null connectionToUse falls back to the repository connection; every
					// command below repeats this choice.
					if (connectionToUse == null)
					{
						Api.SqlExec(Globals.RepDataValue, sqlCommand);
					}
					else
					{
						Api.SqlExec(connectionToUse, sqlCommand);
					}
				}
			}
			if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(3193)) && !IsReadOnly)
			{
				using (SqlCommand sqlCommand2 = new SqlCommand(StringTable.StringPool.GetString(152666)))
				{
					if (transacToUse != null)
					{
						sqlCommand2.Transaction = transacToUse;
					}
					// The first run uses DocLockIdent; the same command object is then reused for
					// each row of PIEDS_D2.
					sqlCommand2.Parameters.AddWithValue(StringTable.StringPool.GetString(26489), DocLockIdent).SqlDbType = SqlDbType.Char;
					sqlCommand2.Parameters.AddWithValue(StringTable.StringPool.GetString(152796), Globals.SessionIdValue).SqlDbType = SqlDbType.Char;
					if (connectionToUse == null)
					{
						Api.SqlExec(Globals.RepDataValue, sqlCommand2);
					}
					else
					{
						Api.SqlExec(connectionToUse, sqlCommand2);
					}
					if (PIEDS_D2 != null)
					{
						foreach (DataRow item in PIEDS_D2)
						{
							// Parameters are cleared on each pass, because adding the same names
							// again would leave duplicate parameters on the command.
							sqlCommand2.Parameters.Clear();
							sqlCommand2.Parameters.AddWithValue(StringTable.StringPool.GetString(26489), StringTable.StringPool.GetString(308486) + item[StringTable.StringPool.GetString(281121)].ToString()).SqlDbType = SqlDbType.Char;
							sqlCommand2.Parameters.AddWithValue(StringTable.StringPool.GetString(152796), Globals.SessionIdValue).SqlDbType = SqlDbType.Char;
							if (connectionToUse == null)
							{
								Api.SqlExec(Globals.RepDataValue, sqlCommand2);
							}
							else
							{
								Api.SqlExec(connectionToUse, sqlCommand2);
							}
						}
					}
				}
			}
			if (Globals.ParamsMap[StringTable.StringPool.GetString(2608)] == StringTable.StringPool.GetString(2627) && LIGNES_D != null)
			{
				if (Type <= 2)
				{
					// All selected rows are gathered into one batch of statements, so the database
					// is called once rather than once per row.
					StringBuilder stringBuilder = new StringBuilder();
					DataRow[] array = LIGNES_D.Select(StringTable.StringPool.GetString(152811));
					foreach (DataRow dataRow in array)
					{
						stringBuilder.AppendFormat(StringTable.StringPool.GetString(152838), dataRow[StringTable.StringPool.GetString(4610)]);
					}
					// An empty builder means no row matched, so no empty command is sent.
					if (stringBuilder.Length > 0)
					{
						using (SqlCommand sqlCommand3 = new SqlCommand(stringBuilder.ToString()))
						{
							if (transacToUse != null)
							{
								sqlCommand3.Transaction = transacToUse;
							}
							if (connectionToUse == null)
							{
								Api.SqlExec(Globals.RepDataValue, sqlCommand3);
							}
							else
							{
								Api.SqlExec(connectionToUse, sqlCommand3);
							}
						}

					}
				}
			}
			{
				// Listeners are notified only after all the SQL work, while the engine's data is
				// still in place.
				RaiseAfterClose();
				Form = null;
				if (CommandForFinalTransaction != null)
				{
					CommandForFinalTransaction.Dispose();
					CommandForFinalTransaction = null;
				}
				if (Customizer2 != null && Customizer2 as ITransferEngineClosed != null)
				{
					((ITransferEngineClosed)Customizer2).TransferEngineClosed(this);
				}
				ExtraData = null;
				// This is set last, so if any step above throws, isClosed stays false and a later
				// Close call runs the whole sequence again.
				isClosed = true;
			}
		}

		/// <summary>
		/// Each failed check returns a fresh engine already stopped with a message, so callers must
		/// check its state, not test for null.
		/// </summary>
		public static TransferEngine InitExisting(int type, string id_doc, long piece)
		{
			if (Globals.VersionNumber < 820)
			{
				TransferEngine transferEngine = new TransferEngine(false, ContextEnum.Other);
				transferEngine.StopWithMessage(StringTable.StringPool.GetString(171202));
				return transferEngine;
			}
			if (!Globals.OptionsValue.Contains(StringTable.StringPool.GetString(171249)))
			{
				TransferEngine transferEngine2 = new TransferEngine(false, ContextEnum.Other);
				transferEngine2.StopWithMessage(StringTable.StringPool.GetString(171258));
				return transferEngine2;
			}
			return OpenDocument(type, id_doc, piece, false, ContextEnum.Other);
		}
	}
}

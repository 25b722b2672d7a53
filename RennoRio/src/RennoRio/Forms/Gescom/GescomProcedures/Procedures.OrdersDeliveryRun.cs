/*
 * Creates billing documents of the requested type in one batch from a set of source documents, and
 * counts what it created. Parameters come from the caller or from a dialog. SQL assembled from
 * pooled fragments fills per-session temporary tables whose names carry the connection's
 * TempIdent, so every statement of a run must use the same connection and suffix. A stock-check
 * query in one of five modes then runs, and for each resulting target row a fresh billing engine
 * is filled from the fetched data, recomputed, and either saved or added to a simulation data set.
 * The run ends in one of four ways: a silent return of the count, a simulation report, simulation
 * data handed back to the caller, or a count message and a history view over the saved number
 * range.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Text;
using MercatorApi;
using RennoRio.Engine.Gescom;
using RennoRio.Forms.Gescom.GescomDialogs;
using RennoRio.Forms.Billing;
using RennoRio.Reporting;
using RennoRio.Wait;
using MercatorController;

namespace RennoRio.Forms.Gescom.GescomProcedures
{
	public static partial class Procedures
	{
		/// <summary>
		/// Returns how many documents were saved, or 0 on any early exit, cancellation or
		/// simulation. With InGenerateReports the simulation data is handed back through
		/// outFilledDataSetFromFormRet instead of being printed.
		/// </summary>
		internal static int ProcessOrdersDelivery(
			RennoRio.Engine.Gescom.Billing.TypeVAEnum TypeV, // Identifie le type de document à créer
			GescomAskOrdersDelivery.GescomAskOrdersDeliveryRet ListeDocSource, // Liste des documents de base à utiliser pour la création
			bool MandatoryValues, // Indique qu'un paramètre doit obligatoirement avoir une valeur
			bool InGenerateReports,
			out FilledDataSetFromFormRet outFilledDataSetFromFormRet
			)
		{
			// The out parameter must be set before any return, so it starts as null and is only
			// filled on the InGenerateReports simulation path.
			outFilledDataSetFromFormRet = null;

			// Purchase runs stop here with an exception, before any other check.
			if (TypeV == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Purchase)
				throw new NotImplementedException();

			// For one specific site name, or when the global options contain that flag, the
			// procedure returns 0 without doing anything.
			if (Globals.MercatorNomSite == "zakentj" || Globals.MercatorOptions.Contains("GESCOM_DOC_ONLY_TAX"))
				return 0;

			// With MandatoryValues no dialog may be shown, so the caller must pass the source
			// list.
			if (MandatoryValues && ListeDocSource == null) {throw new ApplicationException("missing parameter: ListeDocSource");}

			// The caller's where clause is wrapped by a pooled format: the lower-case document
			// type, the escaped origin sequence and the previous clause fill slots 0, 1 and 2.
			if (ListeDocSource != null)
				ListeDocSource.whereClause = string.Format(StringTable.StringPool.GetString(628942), TypeV.ToString().ToLower(), Api.UnquoteSql(ListeDocSource.SequencOrig["sequenc"].ToString()), ListeDocSource.whereClause);

			// Open billing forms of this type are closed first; if closing is refused, the run
			// stops with 0.
			if (!_Divers.CloseAllFormsByType(typeof(BillingForm), TypeV.ToString()))
				return 0;

			if (ListeDocSource == null)
			{
				// When no parameters were passed, the dialog collects them; the using block
				// disposes it once its Result has been read.
				using (GescomAskOrdersDelivery frmAsk = new GescomAskOrdersDelivery(TypeV))
				{
					// When reports are requested, the dialog is forced into simulation so that
					// nothing is saved.
					if (InGenerateReports)
						frmAsk.ForceSimulation();

					DialogResult drAsk = frmAsk.ShowDialog(Globals.ScreenWindow);
					// Any result other than OK aborts with 0.
					if (frmAsk.DialogResult != DialogResult.OK)
						return 0;

					ListeDocSource = frmAsk.Result;
				}
			}

			// Sale maps to module value 1 and every other type to 2; the sig's Letter1 and
			// FieldList later pick query variants.
			RennoRio.Sig.SigBase sig = RennoRio.Sig._SigsStatic.SigByModule((RennoRio.Sig._SigEnum)(TypeV == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Sale ? 1 : 2));
			RennoRio.Engine.Gescom.Billing beTemplate;
			// The template engine is only consulted for its header (FieldListPieds) and line
			// (FieldListLignes) field lists, which decide which optional columns the queries and
			// header updates touch.
			if (TypeV == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Sale)
				beTemplate = Globals.EngineBillingV;
			else
				beTemplate = Globals.EngineBillingA;
			int N_DEC_Q = Globals.N_DEC_Q;
			// The start/end line handling in the line loop runs only when both of these line
			// columns exist.
			bool lineTypeIsALine = beTemplate.FieldListLignes.ContainsKey("TYPE_ALIGNE") && beTemplate.FieldListLignes.ContainsKey("CODE_COPIE_LIG");

			DataSet DatasetSimulation = null;
			int MainReturn = 0;
			// Min and max start at opposite extremes so that the first saved number sets both;
			// they bound the history filter at the end.
			long MinNumber = long.MaxValue;
			long MaxNumber = long.MinValue;
			// A value of -1 means the first simulation number has not been fetched yet; it is set
			// once, from the first engine, in simulation mode.
			long DateFormat = -1;

			// All later SQL goes through this connection, and TempIdent is appended to the
			// temporary table placeholders so that runs use distinct table names.
			using (MercatorSqlConnection connection = new MercatorSqlConnection(Globals.RepDataValue, true))
			{
				// Without an open connection the run returns 0.
				if (connection.Connection == null) return 0;
				connection.TempIdent = Api.Ident();

				// The candidate query is built from pooled fragments: the document type fills one
				// format, and the source where clause sits between two fixed parts.
				string query = string.Concat(
					StringTable.StringPool.GetString(629059),
					string.Format(StringTable.StringPool.GetString(597485), TypeV),
					StringTable.StringPool.GetString(629339),
					ListeDocSource.WhereClause,
					StringTable.StringPool.GetString(612831));
				// Optional fragments are added only when the header has the matching column; the
				// PRIORITY column selects an extra fragment in the next step.
				if (beTemplate.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(612870)))
					query += StringTable.StringPool.GetString(612883);

				query = query + StringTable.StringPool.GetString(629707) +
					(beTemplate.FieldListPieds.ContainsKey("PRIORITY") ? StringTable.StringPool.GetString(592050) : "") +
					StringTable.StringPool.GetString(592097);

				// Both temporary table placeholders receive the session TempIdent suffix.
				query = query.Replace(StringTable.StringPool.GetString(592519), StringTable.StringPool.GetString(592544) + connection.TempIdent).Replace(StringTable.StringPool.GetString(592571), StringTable.StringPool.GetString(592598) + connection.TempIdent);

				if (TypeV == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Purchase)
					query = query.Replace(StringTable.StringPool.GetString(600149), StringTable.StringPool.GetString(600182)).Replace(StringTable.StringPool.GetString(600215), StringTable.StringPool.GetString(600232)).Replace(StringTable.StringPool.GetString(600249), StringTable.StringPool.GetString(600262)).Replace(StringTable.StringPool.GetString(171931), StringTable.StringPool.GetString(171924));

				query += StringTable.StringPool.GetString(630783);

				// A customizer implementing IStringUpdater may rewrite the whole query text before
				// it runs.
				if (Globals.MainInstance.Customizer != null && Globals.MainInstance.Customizer is ICustomizers.IStringUpdater)
				{
					RennoRio.ICustomizers.IStringUpdater stringUpdater = ((RennoRio.ICustomizers.IStringUpdater)Globals.MainInstance.Customizer);
					query = stringUpdater.StringUpdate(query);
				}

				using (SqlCommand command = new SqlCommand(query, connection.Connection))
				{
					// This first select runs against the repository value rather than the open
					// connection; a null result means failure and ends the run.
					DataSet dataSet = Api.Zselect(Globals.RepDataValue, command);

					// Aucun document à importer
					if (dataSet == null)
						return 0;
					else if (dataSet.Tables[0].Rows.Count == 0)
					{
						// The "nothing to import" message appears only in interactive runs; both
						// cases return 0.
						if (!MandatoryValues)
							Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7));

						return 0;
					}

					// Trailing padding is trimmed before the rows are validated and shown.
					Api.TrimEndDataTable(dataSet.Tables[0]);

					// If the VAT validation of the candidate rows fails, the run aborts with 0.
					if (!ValidateVatRows(
						beTemplate.FieldListPieds.ContainsKey("PRIORITY"),
						dataSet.Tables[0],
						TypeV,
						MandatoryValues))
						return 0;

					// The lock statement records the escaped origin sequence against every
					// ident_drag of the type's table variable; if it fails, the run stops.
					if (!AcquireSessionLock(
						connection,
						string.Format("INSERT {0} (id, idgl) SELECT '{1}', ident_drag FROM @table{0} TV", TypeV, Api.UnquoteSql(ListeDocSource.SequencOrig["sequenc"].ToString()))))
						return 0;

					if (!MandatoryValues)
					{
						// The selection caption is trilingual and ends with the origin sequence,
						// plus a grouping note when lines are grouped.
						string caption = _Divers.Iif_langue(Globals.Langue,
							StringTable.StringPool.GetString(630903),
							StringTable.StringPool.GetString(630934),
							StringTable.StringPool.GetString(630977))
							+ ":" + ListeDocSource.SequencOrig["sequenc"].ToString();

						if (ListeDocSource.GroupLines)
							caption += _Divers.Iif_langue(Globals.Langue, " Regroupement des documents sur un seul document.", " Regroupement des documents sur un seul document.", " Regroupement des documents sur un seul document.");

						// The selection dialog receives the same command and TempIdent so that it
						// works on this session's rows; cancelling it aborts the run.
						using (GescomAutomaticProceduresSelectDocs frmSelection = new GescomAutomaticProceduresSelectDocs(
							AutomaticProceduresEnum.OrdersDeliv,
							TypeV,
							caption,
							dataSet.Tables[0],
							command,
							connection.TempIdent, false))
						{
							DialogResult drOk = frmSelection.ShowDialog(Globals.ScreenWindow);
							if (frmSelection.DialogResult != DialogResult.OK)
								return 0;
						}
					}

					// CheckStock must be 1 to 5; each value picks its own query builder, and any
					// other value throws.
					if (ListeDocSource.CheckStock == 1)
						query = CheckStock1Query();
					else if (ListeDocSource.CheckStock == 2)
						query = CheckStock2Query();
					else if (ListeDocSource.CheckStock == 3)
						query = CheckStock3Query();
					else if (ListeDocSource.CheckStock == 4)
						query = CheckStock4Query();
					else if (ListeDocSource.CheckStock == 5)
						query = CheckStock5Query();
					else
						throw new ApplicationException("impossible");

					query += StringTable.StringPool.GetString(631081);

					// This fragment is removed unless the priority text contains the token.
					if (!ListeDocSource.Priority.Contains(StringTable.StringPool.GetString(631204)))
						query = query.Replace(StringTable.StringPool.GetString(631209), "");

					// The replacement chain adds N_DEC_Q to the quantity rounding fragment, adds
					// TempIdent to three table placeholders, inserts the priority text, and
					// inserts SpIdValue.
					query = query.Replace(StringTable.StringPool.GetString(113273), StringTable.StringPool.GetString(113282))
						.Replace(StringTable.StringPool.GetString(5503) + Api.Replicate(StringTable.StringPool.GetString(113282), 4), StringTable.StringPool.GetString(5503))
						.Replace(StringTable.StringPool.GetString(631308), StringTable.StringPool.GetString(631329) + N_DEC_Q.ToString())
						.Replace(StringTable.StringPool.GetString(592519), StringTable.StringPool.GetString(592544) + connection.TempIdent)
						.Replace(StringTable.StringPool.GetString(631348), StringTable.StringPool.GetString(631375) + connection.TempIdent)
						.Replace(StringTable.StringPool.GetString(631404), StringTable.StringPool.GetString(631425) + connection.TempIdent)
						.Replace(StringTable.StringPool.GetString(631448), ListeDocSource.Priority)
						.Replace(StringTable.StringPool.GetString(631459), Globals.SpIdValue.ToString());

					// Without this option, two fragments are swapped for alternatives.
					if (!Globals.OptionsValue.Contains(StringTable.StringPool.GetString(3193)))
						query = query.Replace(StringTable.StringPool.GetString(631472), StringTable.StringPool.GetString(631529)).Replace(StringTable.StringPool.GetString(631562), StringTable.StringPool.GetString(631631));

					// This test reads the sale engine instance's line fields, whatever the
					// document type.
					if (!Globals.EngineBillingVInstance.FieldListLignes.ContainsKey(StringTable.StringPool.GetString(138604)))
						query = query.Replace(StringTable.StringPool.GetString(631670), StringTable.StringPool.GetString(631691));

					command.CommandText = query;

					// Mode 5 shows its own wait message; both messages are trimmed and end with
					// "..".
					if (ListeDocSource.CheckStock == 5)
						Wait.WaitStatic.WaitWindow(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(631738), StringTable.StringPool.GetString(631779), StringTable.StringPool.GetString(631826)).TrimEnd() + "..");
					else
						Wait.WaitStatic.WaitWindow(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(631875), StringTable.StringPool.GetString(631906), StringTable.StringPool.GetString(631955)).TrimEnd() + "..");

					// When this parameter matches, a check select is appended and run as a query
					// instead of plain execution. Any returned rows list the affected source
					// numbers, and the user decides whether to continue.
					if (Globals.ParamsMap[StringTable.StringPool.GetString(2608)] == StringTable.StringPool.GetString(2627))
					{
						command.CommandText = command.CommandText + StringTable.StringPool.GetString(632004) + connection.TempIdent + StringTable.StringPool.GetString(632148);
						DataSet dataSetCheck = Api.Zselect(connection.Connection, command);
						if (dataSetCheck == null)
						{
							Wait.WaitStatic.WaitClear();
							return 0;
						}

						// The wait window is cleared before the question appears so that it does
						// not cover the dialog.
						if (dataSetCheck.Tables[0].Rows.Count > 0)
						{
							Wait.WaitStatic.WaitClear();
							StringBuilder sbCheck = new StringBuilder();
							sbCheck.AppendLine(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(632420), StringTable.StringPool.GetString(632676), StringTable.StringPool.GetString(632986)));
							foreach (DataRow drCheck in dataSetCheck.Tables[0].Rows)
								sbCheck.AppendLine(StringTable.StringPool.GetString(633286) + ListeDocSource.SequencOrig["sequenc"].ToString() + ":" + drCheck["n_piece"].ToString());
							sbCheck.AppendLine();
							sbCheck.AppendLine(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(31294), StringTable.StringPool.GetString(31315), StringTable.StringPool.GetString(31342)));
							if (!Dialogs.AnswerYesNo(sbCheck.ToString()))
								return 0;
						}
					}
					else if (!Api.SqlExec(command))
					{
						Wait.WaitStatic.WaitClear();
						return 0;
					}

					// sbFields collects the extra column fragments for the grouping query; each
					// one is added only when its option, parameter or header column is present.
					StringBuilder sbFields = new StringBuilder();
					sbFields.Append(StringTable.StringPool.GetString(614200));
					if (beTemplate.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(307305)))
						sbFields.Append(StringTable.StringPool.GetString(614323));
					if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(32914)))
						sbFields.Append(StringTable.StringPool.GetString(614360));
					if (Globals.ParamsMap[StringTable.StringPool.GetString(614403)] == StringTable.StringPool.GetString(10951))
					{
						if (TypeV == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Sale)
							sbFields.Append(StringTable.StringPool.GetString(614424));
						sbFields.Append(StringTable.StringPool.GetString(614439));
						// Numbered columns 1 to 9 are added one by one, each only when the header
						// defines it.
						for (int idx = 1; idx <= 9; idx++)
						{
							string sidx = idx.ToString();
							if (beTemplate.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(614468) + sidx))
								sbFields.Append(StringTable.StringPool.GetString(614483) + sidx);
						}
					}

					// A configured extra column from the parameter map is appended for the
					// matching document type, when its value is not empty.
					if (TypeV == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Sale && Globals.ParamsMap[StringTable.StringPool.GetString(633303)] != "")
						sbFields.Append(StringTable.StringPool.GetString(1280) + Globals.ParamsMap[StringTable.StringPool.GetString(633303)]);
					else if (TypeV == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Purchase && Globals.ParamsMap[StringTable.StringPool.GetString(633324)] != "")
						sbFields.Append(StringTable.StringPool.GetString(1280) + Globals.ParamsMap[StringTable.StringPool.GetString(633324)]);

					// Two grouping templates exist; the second, used when the sig defines Letter1
					// plus the suffix, wraps the field list between two extra fragments.
					if (!sig.FieldList.ContainsKey(sig.Letter1 + StringTable.StringPool.GetString(633345)))
						command.CommandText = string.Format(StringTable.StringPool.GetString(633364), connection.TempIdent, sbFields);
					else
						command.CommandText = string.Format(StringTable.StringPool.GetString(633662), connection.TempIdent, StringTable.StringPool.GetString(634056) + sbFields + StringTable.StringPool.GetString(616044));

					// Modes 4 and 5 end the grouping query with a different tail than modes 1 to
					// 3.
					if (ListeDocSource.CheckStock != 4 && ListeDocSource.CheckStock != 5)
						command.CommandText += StringTable.StringPool.GetString(634181);
					else
						command.CommandText += StringTable.StringPool.GetString(634240);

					if (TypeV == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Purchase)
						command.CommandText = command.CommandText.Replace(StringTable.StringPool.GetString(600249), StringTable.StringPool.GetString(600262)).Replace(StringTable.StringPool.GetString(171931), StringTable.StringPool.GetString(171924));

					// The command is reused, so parameters from earlier statements are cleared
					// first.
					command.Parameters.Clear();
					// Each row of this result becomes one target document; the loop reads its key
					// column and its ident_drag.
					DataSet dataset_CdrStk = Api.Zselect(connection.Connection, command);

					if (dataset_CdrStk == null)
						return 0;

					Api.TrimEndDataTable(dataset_CdrStk.Tables[0]);

					// Only sales with a remise_total header column take the total discount path,
					// which adds an options table to the per-document result.
					bool modifyTotalDiscount = TypeV == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Sale && beTemplate.FieldListPieds.ContainsKey("remise_total");

					// The progress bar is sized to the number of target rows and destroyed after
					// the loop.
					Progress.ProgressCreate(dataset_CdrStk.Tables[0].Rows.Count);

					foreach (DataRow dataRow_cdstock in dataset_CdrStk.Tables[0].Rows)
					{
						Progress.ProgressIncrement(1);

						Wait.WaitStatic.WaitWindow(xFunctions.xLibTypeDoc(TypeV.ToString(), 2, Globals.Langue) + ":" + dataRow_cdstock[StringTable.StringPool.GetString(360834)].ToString() + "..");
						// Per-document query slots: 0 is TempIdent, 1 depends on the type, 2 is
						// the lower-case type, 3 is a part extracted from the template's header
						// insert SQL, 4 is the lower-case letter, and 5 depends on the sig field.
						command.CommandText = string.Format(StringTable.StringPool.GetString(634279) + (modifyTotalDiscount ? StringTable.StringPool.GetString(617688) : ""),
							connection.TempIdent,
							TypeV == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Sale ? StringTable.StringPool.GetString(171931) : StringTable.StringPool.GetString(171924),
							TypeV.ToString().ToLower(),
							Api.StrExtract(beTemplate.InsertPiedsSql, StringTable.StringPool.GetString(140014), StringTable.StringPool.GetString(16911)),
							sig.Letter1.ToLower(),
							sig.FieldList.ContainsKey(sig.Letter1 + StringTable.StringPool.GetString(633345)) ? sig.Module.ToString().ToLower() + StringTable.StringPool.GetString(4744) + sig.Letter1.ToLower() + StringTable.StringPool.GetString(636279) : StringTable.StringPool.GetString(4747));

						command.Parameters.Clear();
						// The row's key and 16-byte ident_drag select the source data for this
						// target document.
						command.Parameters.Add("@sequenc", SqlDbType.Char, 10).Value = dataRow_cdstock[StringTable.StringPool.GetString(360834)];
						command.Parameters.Add("@idgl", SqlDbType.Binary, 16).Value = dataRow_cdstock["ident_drag"];

						// The tables are used by position: 0 holds one row per source document, 1
						// their lines, 2 a settings row, 3 the related party, and 4 the options
						// when modifyTotalDiscount is set. A null result skips the row silently.
						DataSet ds2 = Api.Zselect(connection.Connection, command);

						if (ds2 != null)
						{
							// A Minimum of 0 disables the threshold; otherwise the row is skipped
							// when the value is below it. With Minimum 100, a value of 80 is
							// skipped and 100 is processed.
							if (ListeDocSource.Minimum == 0 || !(Convert.ToDouble(ds2.Tables[2].Rows[0]["mini_delivery_note_ord"]) < ListeDocSource.Minimum))
							{
								// Retirer les colonnes technique
								foreach (DataTable dt in ds2.Tables)
									if (dt.Columns.Contains("NO_CONTEXT"))
										dt.Columns.Remove(dt.Columns["NO_CONTEXT"]);

								// Trimmer les structures génériques contenues dans le DataSet
								Api.TrimEndDataSet(ds2);

								// Each target document gets a new engine in the destination
								// sequence; the finally block disposes it, even when the loop
								// continues early.
								BillingEngine engine = BillingEngine.CreateEngine(TypeV, 2, ListeDocSource.SequencDest["sequenc"].ToString(), BillingEngine.ContextEnum.OrdersDelivery);
								try
								{
									// An engine without working data skips this row; the finally
									// block still runs.
									if (engine.WorkingData == null)
										continue;

									// Simulation numbers are DateFormat plus MainReturn: with a
									// first number of 500, the third simulated document gets 502.
									if (ListeDocSource.Simulation && DateFormat == -1)
										DateFormat = _Divers.GetNextNumber(engine.SEQUENC, Convert.ToDateTime(engine.PIEDS["datepiece"]));

									// The related table gets a fixed name per type and replaces
									// any table of that name. A copy is added because a DataTable
									// can belong to only one DataSet.
									ds2.Tables[3].TableName = TypeV == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Sale ? "related_customer" : "relatd_supplier";

									if (engine.WorkingData.Tables.Contains(ds2.Tables[3].TableName))
										engine.WorkingData.Tables.Remove(ds2.Tables[3].TableName);

									engine.WorkingData.Tables.Add(ds2.Tables[3].Copy());

									if (modifyTotalDiscount)
									{
										// PERSONNALED5 takes PERSONNALED4 when it is empty or when
										// the parameter forces it.
										if (ds2.Tables[0].Rows[0]["PERSONNALED5"].ToString() == "" || Globals.ParamsMap[StringTable.StringPool.GetString(614500)] == StringTable.StringPool.GetString(1878))
											ds2.Tables[0].Rows[0]["PERSONNALED5"] = ds2.Tables[0].Rows[0]["PERSONNALED4"];

										ds2.Tables[4].TableName = "options";

										if (engine.WorkingData.Tables.Contains("options"))
											engine.WorkingData.Tables.Remove("options");

										engine.WorkingData.Tables.Add(ds2.Tables[4].Copy());
										// Table 4 is removed before table 3 so that index 3 still
										// points at the related table at the removal that follows.
										ds2.Tables.RemoveAt(4);

										// When the options table is empty or the parameter forces
										// it, its rows are replaced by the engine's client row.
										if (engine.WorkingData.Tables["options"].Rows.Count == 0 || Globals.ParamsMap[StringTable.StringPool.GetString(614500)] == StringTable.StringPool.GetString(1878))
										{
											engine.WorkingData.Tables["options"].Rows.Clear();
											engine.WorkingData.Tables["options"].ImportRow(engine.Client);
										}
									}

									// After the removals, ds2 keeps only tables 0 to 2.
									ds2.Tables.RemoveAt(3);

									// LineRows holds the source document rows, which
									// RecomputeDocumentRow and the final zeroing use later.
									engine.LineRows = new BindingList<DataRow>();
									foreach (DataRow dr in ds2.Tables[0].Rows)
										engine.LineRows.Add(dr);

									engine.LineTable = ds2.Tables[1];

									// The first source document fills the header, except for the
									// keys, date and the other listed columns.
									Api.DataRowMerge(engine.PIEDS, ds2.Tables[0].Rows[0], true, new string[] { StringTable.StringPool.GetString(4610), "sequenc", "n_piece", StringTable.StringPool.GetString(9782), "datepiece", StringTable.StringPool.GetString(70131) });

									// The header totals and per-document fields are reset so that
									// they are rebuilt from all sources, not inherited from the
									// first one.
									engine.PIEDS["refexterne"] = Globals.UserIdValue;
									engine.PIEDS[StringTable.StringPool.GetString(135691)] = 0;

									// Without partial invoicing this field is cleared here and
									// rebuilt from the collected references after the loop.
									if (!System.Convert.ToBoolean(ds2.Tables[2].Rows[0]["allow_partial_invoice"]))
										engine.PIEDS[StringTable.StringPool.GetString(30407)] = "";

									for (int idx = 1; idx <= 9; idx++)
									{
										string sidx = idx.ToString();
										engine.PIEDS["niveau" + sidx] = 0;
										engine.PIEDS["non_esc" + sidx] = 0;
										engine.PIEDS["ass_esc" + sidx] = 0;
									}

									engine.PIEDS["cout_capitalise"] = 0;
									MercatorPayTerm.PayTerm.SetPiedToEmpty(engine.PIEDS);

									engine.PIEDS["mt_marge"] = 0;

									if (beTemplate.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(135817)))
										engine.PIEDS[StringTable.StringPool.GetString(135828)] = 0;

									if (beTemplate.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(138679)))
										engine.PIEDS[StringTable.StringPool.GetString(258313)] = false;

									if (beTemplate.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(135839)))
										engine.PIEDS[StringTable.StringPool.GetString(135854)] = 0;

									if (beTemplate.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(135869)))
										engine.PIEDS[StringTable.StringPool.GetString(135884)] = 0;

									if (beTemplate.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(151525)))
										engine.PIEDS[StringTable.StringPool.GetString(121867)] = false;

									engine.PIEDS["denomination"] = "";
									engine.PIEDS["TEXTE"] = "";

									// A new number is taken for the structured communication, in
									// both real and simulation runs.
									long newSequence = _Divers.GetNextNumber(engine.SEQUENC, Convert.ToDateTime(engine.PIEDS["datepiece"]));
									engine.SetStructuredCommunication(newSequence);

									bool currencyChanged = false;
									// The distinct currencies of the source documents decide the
									// path: with more than one, the engine switches to the
									// settings row's currency, and currencyChanged selects the
									// other way of setting totals.
									DataTable currencyTable = new System.Data.DataView(ds2.Tables[0], "", "devises", DataViewRowState.CurrentRows).ToTable(true, new string[] { "devises" });

									if (currencyTable.Rows.Count > 1)
									{
										bool currencyHasBeenChanged = engine.ChangeCurrency(ds2.Tables[2].Rows[0]["devises"].ToString(), ds2.Tables[2].Rows[0]["num_courtois_dev"].ToString());
										engine.PIEDS["num_cotation"] = ds2.Tables[2].Rows[0]["num_cotation"];
										currencyChanged = true;
									}

									// A rate that rounds to 0 at 10 decimals becomes 1, so the
									// later line conversion never divides by zero. Simplified
									// engines store the inverse, for example 0.5 becomes 2.
									if (Math.Round(Convert.ToDouble(engine.PIEDS["num_cotation"]), 10) == 0)
										engine.PIEDS["num_cotation"] = 1;
									else if (engine.IsSimplified)
										engine.PIEDS["num_cotation"] = 1 / Convert.ToDouble(engine.PIEDS["num_cotation"]);

									// These are running sums over all source documents, written to
									// the header after UpdateAmounts.
									double montant_piece = 0;
									double montant_piece_ttc = 0;
									double montant_piece_down_payment = 0;
									double montant_piece_down_payment_ttc = 0;

									// ndcmtArticle counts the source documents, plus the
									// per-document counts when the header has that column.
									int ndcmtArticle = 0;
									int nbDocApprov = 0;

									StringBuilder csbn = new StringBuilder();
									StringBuilder sbop = new StringBuilder();
									StringBuilder il5 = new StringBuilder();

									// One pair of amount columns is used when both exist in the
									// header; otherwise the other pair is summed.
									bool hasPieceAmounts = beTemplate.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(220513)) && beTemplate.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(217692));

									foreach (DataRow dr in ds2.Tables[0].Rows)
									{
										ndcmtArticle++;

										if (hasPieceAmounts)
										{
											montant_piece += Convert.ToDouble(dr[StringTable.StringPool.GetString(220513)]);
											montant_piece_ttc += Convert.ToDouble(dr[StringTable.StringPool.GetString(217692)]);
										}
										else
										{
											montant_piece += Convert.ToDouble(dr[StringTable.StringPool.GetString(135933)]);
											montant_piece_ttc += Convert.ToDouble(dr[StringTable.StringPool.GetString(135946)]);
										}

										// Down payment sums include only the rows flagged for
										// automatic installments.
										if (engine.AutoInstallmentAvaible && Convert.ToBoolean(dr[StringTable.StringPool.GetString(121867)]))
										{
											if (hasPieceAmounts)
											{
												montant_piece_down_payment += Convert.ToDouble(dr[StringTable.StringPool.GetString(220513)]);
												montant_piece_down_payment_ttc += Convert.ToDouble(dr[StringTable.StringPool.GetString(217692)]);
											}
											else
											{
												montant_piece_down_payment += Convert.ToDouble(dr[StringTable.StringPool.GetString(135933)]);
												montant_piece_down_payment_ttc += Convert.ToDouble(dr[StringTable.StringPool.GetString(135946)]);
											}
										}

										// Each source adds a line to the summary text, with the
										// sequence padded to 5 and the number to 10, so the
										// columns stay aligned.
										csbn.AppendFormat("{0} {1} {2} {3}\n", dr[StringTable.StringPool.GetString(121882)], dr[StringTable.StringPool.GetString(9782)], dr["sequenc"].ToString().PadRight(5), dr["n_piece"].ToString().PadLeft(10));

										if (beTemplate.FieldListPieds.ContainsKey("PURCHASE_NUMBER"))
											sbop.AppendFormat("{0} {1} {2} {3} {4}\n", dr[StringTable.StringPool.GetString(121903)], dr[StringTable.StringPool.GetString(9782)], dr[StringTable.StringPool.GetString(4610)].ToString().PadRight(10), dr["sequenc"].ToString().PadRight(5), dr["n_piece"].ToString().PadLeft(10));

										if (beTemplate.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(308198)))
											ndcmtArticle += Convert.ToInt32(dr[StringTable.StringPool.GetString(121920)]);

										if (beTemplate.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(618269)))
											nbDocApprov += Convert.ToInt32(dr[StringTable.StringPool.GetString(618286)]);

										// The references are joined with a separator placed only
										// between items, because the first item gets an empty
										// prefix.
										if (Globals.ParamsMap[StringTable.StringPool.GetString(618303)] == StringTable.StringPool.GetString(1878) && dr[StringTable.StringPool.GetString(30407)].ToString() != "")
											il5.AppendFormat(StringTable.StringPool.GetString(618324), il5.Length == 0 ? "" : StringTable.StringPool.GetString(30448), dr[StringTable.StringPool.GetString(30407)]);

										// Without grouping, a caption line per source document is
										// added, cut to the length of the line field.
										if (!ListeDocSource.GroupLines)
										{
											int idxAppend = engine.AppendLine();
											engine.LIGNES.Rows[idxAppend][StringTable.StringPool.GetString(4546)] = Api.Left(string.Format(StringTable.StringPool.GetString(636315), dr["sequenc"], dr["n_piece"], Convert.ToDateTime(dr["datepiece"]).ToShortDateString(), dr[StringTable.StringPool.GetString(30407)]), beTemplate.FieldListLignes[StringTable.StringPool.GetString(136311)].Length);

											if (beTemplate.FieldListLignes.ContainsKey(StringTable.StringPool.GetString(636346)))
												engine.LIGNES.Rows[idxAppend][StringTable.StringPool.GetString(139236)] = dr["sequenc"].ToString().PadRight(5) + dr["n_piece"].ToString().PadLeft(10);
										}

										// escParent holds the lines of table 1 that belong to this
										// source document, matched on three escaped keys.
										DataRow[] escParent = ds2.Tables[1].Select(string.Format(StringTable.StringPool.GetString(233713), Api.UnquoteSql(dr[StringTable.StringPool.GetString(4610)].ToString()), Api.UnquoteSql(dr["sequenc"].ToString()), dr["n_piece"]));

										// A first pass replaces the ids of lines already present
										// in the engine, so the appends below do not reuse an id.
										foreach (DataRow drEsc in escParent)
										{
											if (engine.LIGNES.Select(string.Format(StringTable.StringPool.GetString(264822), drEsc[StringTable.StringPool.GetString(27911)].ToString())).Length > 0)
												engine.replace_dl_id(drEsc, escParent);
										}

										foreach (DataRow drEsc in escParent)
										{
											// On a start line, FL_IMP takes the end flag and
											// LIGNE_DE_FIN is reset to 0.
											if (lineTypeIsALine)
											{
												if (Convert.ToBoolean(drEsc["LIGNE_DE_DEBUT"]))
												{
													drEsc["FL_IMP"] = drEsc["LIGNE_DE_FIN"];
													drEsc["LIGNE_DE_FIN"] = 0;
												}
											}

											// A line is kept when IS_COMP is true or, in mode 1
											// only, when it has no CODE_GES; all others are
											// skipped.
											if (!Convert.ToBoolean(drEsc["IS_COMP"]) && !(drEsc["CODE_GES"].ToString() == "" && ListeDocSource.CheckStock == 1))
												continue;

											int rgEsc = engine.AppendLine();

											// When this parameter matches, struck lines get only a
											// "BAR>>" description and no merged values.
											if (Globals.ParamsMap[StringTable.StringPool.GetString(2608)] == StringTable.StringPool.GetString(2627) && Convert.ToBoolean(drEsc["BARRER_YN"]))
											{
												engine.LIGNES.Rows[rgEsc][StringTable.StringPool.GetString(4546)] = string.Format("BAR>>{0}", drEsc[StringTable.StringPool.GetString(4546)]);
												continue;
											}

											Api.DataRowMerge(engine.LIGNES.Rows[rgEsc], drEsc, true, new string[] { StringTable.StringPool.GetString(4610), "sequenc", "n_piece" });

											// A line in another currency is converted by the
											// source rate over the target rate and rounded to
											// NDecPu: 10 times 1.2 divided by 1.0 gives 12.
											if (dr["devises"].ToString() != engine.PIEDS["devises"].ToString())
											{
												double convertedValue = Math.Round(Convert.ToDouble(drEsc["PU_NET"]) * Convert.ToDouble(dr["num_cotation"]) / Convert.ToDouble(engine.PIEDS["num_cotation"]), engine.NDecPu);
												engine.LIGNES.Rows[rgEsc]["PU_NET"] = convertedValue;
											}

											if (!ListeDocSource.GroupLines)
											{
												if (beTemplate.FieldListLignes.ContainsKey(StringTable.StringPool.GetString(636346)))
													engine.LIGNES.Rows[rgEsc][StringTable.StringPool.GetString(139236)] = dr["sequenc"].ToString().PadRight(5) + dr["n_piece"].ToString().PadLeft(10);
											}

											// In mode 5 the quantity is capped at QTE and rounded
											// to N_DEC_Q.
											if (ListeDocSource.CheckStock == 5)
												engine.LIGNES.Rows[rgEsc][engine.quantityColumn] = Api.Min(Convert.ToDouble(drEsc[engine.quantityColumn]), Convert.ToDouble(drEsc["QTE"]), N_DEC_Q);
										}

										bool retVal = engine.RecomputeDocumentRow(dr, engine.LineTable);
									}

									// The header receives the counters and the summary texts built
									// in the loop.
									engine.PIEDS[StringTable.StringPool.GetString(121920)] = ndcmtArticle;
									engine.PIEDS[StringTable.StringPool.GetString(121882)] = csbn.ToString();

									if (beTemplate.FieldListPieds.ContainsKey("PURCHASE_NUMBER"))
										engine.PIEDS[StringTable.StringPool.GetString(121903)] = sbop.ToString();

									if (beTemplate.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(618269)))
										engine.PIEDS[StringTable.StringPool.GetString(618286)] = nbDocApprov;

									// The joined references are cut to the length of the header
									// field.
									if (!System.Convert.ToBoolean(ds2.Tables[2].Rows[0]["allow_partial_invoice"]))
										engine.PIEDS[StringTable.StringPool.GetString(30407)] = Api.Left(il5.ToString(), beTemplate.FieldListPieds[StringTable.StringPool.GetString(69911)].Length);

									// Amounts are computed once, then the two header amount
									// columns are cleared and the totals are set from the running
									// sums.
									bool retVall = engine.UpdateAmounts();

									engine.PIEDS[StringTable.StringPool.GetString(135933)] = 0;
									engine.PIEDS[StringTable.StringPool.GetString(135946)] = 0;

									// With a changed currency, the internal total is the sum and
									// the external total is the sum divided by ConversionInput.
									// Otherwise the external total is the ttc sum, and with
									// ConversionInput 1.1 a sum of 100 gives an internal total of
									// 110.
									if (currencyChanged)
									{
										engine.PIEDS["TOTIN_DEV"] = Math.Round(montant_piece, Globals.DEC_DEV_B);
										engine.PIEDS["totext_dev"] = Math.Round(montant_piece / engine.ConversionInput, engine.NDec);

										if (engine.AutoInstallmentAvaible)
										{
											engine.PIEDS["montant_piece_down_payment_ttc"] = Math.Round(montant_piece_down_payment, Globals.DEC_DEV_B);
											engine.PIEDS["montant_piece_down_payment"] = Math.Round(montant_piece_down_payment / engine.ConversionInput, engine.NDec);
										}
									}
									else
									{
										engine.PIEDS["totext_dev"] = Math.Round(montant_piece_ttc, engine.NDec);
										engine.PIEDS["TOTIN_DEV"] = Math.Round(montant_piece_ttc * engine.ConversionInput, Globals.DEC_DEV_B);

										if (engine.AutoInstallmentAvaible)
										{
											engine.PIEDS["montant_piece_down_payment"] = Math.Round(montant_piece_down_payment_ttc, engine.NDec);
											engine.PIEDS["montant_piece_down_payment_ttc"] = Math.Round(montant_piece_down_payment_ttc * engine.ConversionInput, Globals.DEC_DEV_B);
										}
									}

									engine.PIEDS["calcul_remise_totale"] = Globals.ParamsMap[StringTable.StringPool.GetString(137152)] != StringTable.StringPool.GetString(1878);

									// The per-document amount columns on the source rows are
									// zeroed after being summed.
									if (hasPieceAmounts)
									{
										foreach (DataRow drAX in engine.LineRows)
										{
											drAX[StringTable.StringPool.GetString(220513)] = 0;
											drAX[StringTable.StringPool.GetString(217692)] = 0;
										}
									}

									// Grouping merges the lines, and the amounts are recomputed
									// right after it.
									if (ListeDocSource.GroupLines)
									{
										bool retValGr = engine.Group();
									}

									bool doNotIgnore = engine.UpdateAmounts();

									// Simulation saves nothing; documents are numbered locally and
									// collected for the report.
									if (ListeDocSource.Simulation)
									{
										if (engine.Client != null)
										{
											engine.PIEDS["n_piece"] = DateFormat + MainReturn;

											foreach (DataRow dr in engine.LIGNES.Rows)
												dr["n_piece"] = DateFormat + MainReturn;

											// The first simulated document creates the data set
											// from copies of the header, line and client tables.
											// Later documents import their rows into those tables
											// by name, and each customer is added once per
											// code_adresse.
											if (DatasetSimulation == null)
											{
												DatasetSimulation = new DataSet();

												DatasetSimulation.Tables.Add(engine.PIEDS.Table.Copy());
												DatasetSimulation.Tables.Add(engine.LIGNES.Copy());
												DatasetSimulation.Tables.Add(engine.Client.Table.Copy());
											}
											else
											{
												DatasetSimulation.Tables["RELIQUAT" + TypeV].ImportRow(engine.PIEDS);
												foreach (DataRow dr_1 in engine.LIGNES.Rows)
													DatasetSimulation.Tables["RELIQUAT_LIGNES" + TypeV].ImportRow(dr_1);

												if (DatasetSimulation.Tables["related_customer"].Select(string.Format("code_adresse = '{0}'", Api.UnquoteSql(engine.Client["code_adresse"].ToString()))).Length == 0)
													DatasetSimulation.Tables["related_customer"].ImportRow(engine.Client);
											}

											MainReturn++;
										}
										else
											Dialogs.Stop("CLI_RETENIR vide!");
									}
									else
									{
										// A failed save shows the document type, the key and the
										// last error with its braces stripped, and it is not
										// counted.
										bool retval = engine.Save();

										if (!retval)
											Dialogs.Stop((TypeV == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Sale ? _Divers.Iif_langue(Globals.Langue, "Piece de vente", "Piece de vente", "Piece de vente") : _Divers.Iif_langue(Globals.Langue, "Piece d'achat", "Piece d'achat", "Piece d'achat")) + string.Format(StringTable.StringPool.GetString(137219), dataRow_cdstock[StringTable.StringPool.GetString(360834)], engine.lastError != null ? engine.lastError.Replace("{", "").Replace("}", "") : ""));
										else
										{
											// Saved documents are counted, and their numbers widen
											// the min/max range.
											MainReturn++;

											if (engine.SavedNumber < MinNumber)
												MinNumber = engine.SavedNumber;

											if (engine.SavedNumber > MaxNumber)
												MaxNumber = engine.SavedNumber;
										}
									}
								}
								finally
								{
									// The engine is disposed through its IDisposable interface.
									if (engine != null)
									{
										(engine as IDisposable).Dispose();
									}
								}
							}
						}
					}

					// The progress bar and wait window are cleared once all rows are processed.
					Progress.ProgressDestroy();
					Wait.WaitStatic.WaitClear();

					// After a real run in mode 5, control records receive the source ident of the
					// lines created in this session, matched through the session table.
					if (!ListeDocSource.Simulation && ListeDocSource.CheckStock == 5)
					{
						command.CommandText = string.Format(@"UPDATE controle_documents_v{0} SET IDENT_DOCSOURCE = lignes{0}.idgl FROM controle_documents_v{0} INNER JOIN lignes{0} ON lignes{0}.numliste = controle_documents_v{0}.numliste AND lignes{0}.type_doc = controle_documents_v{0}.type_doc INNER JOIN gessem_billing_inttemp ON lignes{0}.idgl = gessem_billing_inttemp.idgl WHERE gessem_billing_inttemp.numsession = '{1}'", TypeV.ToString().ToLower(), connection.TempIdent);
						command.Parameters.Clear();
						bool rslt = Api.SqlExec(command);
					}
				}
			}

			#region Aperçu de l'ensemble des documents générés en fin de procédure
			// Runs with MandatoryValues return the count without any message, report or history.
			if (MandatoryValues)
				return MainReturn;

			if (ListeDocSource.Simulation)
			{
				// A simulation that collected nothing shows the "no document" message.
				if (DatasetSimulation == null)
				{
					Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7));
					return 0;
				}

				// The report data set gets its named layout per document type.
				ReportingStatic.FillDataset(DatasetSimulation, "GESSEM_BILLING_RELIQUAT_RETENIR_LIST_" + TypeV);

				Dictionary<string, object> extraParams = new Dictionary<string, object>();

				extraParams = new Dictionary<string, object>();
				// The report parameters repeat the run settings and the number of simulated
				// documents.
				extraParams.Add("NUMBERDOCUMENTS", MainReturn);
				extraParams.Add("GROUP_LINES", ListeDocSource.GroupLines);
				extraParams.Add("CHECK_STOCK", ListeDocSource.CheckStock);
				extraParams.Add("MINIMUM", ListeDocSource.Minimum);
				extraParams.Add("PRIORITY", ListeDocSource.Priority);
				extraParams.Add("SEQUENC_ORIGINE", ListeDocSource.SequencOrig["sequenc"]);
				extraParams.Add("SEQUENC_DESTINATION", ListeDocSource.SequencDest["sequenc"]);
				extraParams.Add("WHERE_CLAUSE", ListeDocSource.WhereClause);
				extraParams.Add("DATE_BEGIN", ListeDocSource.DateBegin);
				extraParams.Add("DATE_END", ListeDocSource.DateEnd);

				// A subscriber to the simulation-done event can stop the print by setting
				// CancelPrint.
				if (simulationDoneHandler != null)
				{
					SimulationDoneEventArgs simulationDoneEventArgs = new SimulationDoneEventArgs(ListeDocSource, DatasetSimulation, extraParams);
					simulationDoneHandler(simulationDoneEventArgs);
					if (simulationDoneEventArgs.CancelPrint)
						return 0;
				}

				// With InGenerateReports the data goes back to the caller and nothing is printed.
				if (InGenerateReports)
				{
					outFilledDataSetFromFormRet = new FilledDataSetFromFormRet(DatasetSimulation, null, extraParams);
					return 0;
				}

				string filename;
				// The report file for this type is installed or located as needed, and its path
				// goes to RunReport.
				bool resultAfterInstall = ReportingStatic.MainReportingInstance.InstallReadWriteReportInMainLocalOrSqlIfNeeded(string.Format(StringTable.StringPool.GetString(637361), TypeV), out filename);

				// The report is both previewed and printed.
				List<OutputDescriptor> outputList = new List<OutputDescriptor>();
				outputList.Add(new OutputDescriptorPreview());
				outputList.Add(new OutputDescriptorPrint());

				ReportingStatic.MainReportingInstance.RunReport(_Divers.Iif_langue(Globals.Langue, "Préparation des documents", "Preparation des documents", "Preparation des documents"), filename, DatasetSimulation, outputList, extraParams);

				// A simulation always returns 0, whatever the number of documents prepared.
				return 0;
			}

			// Counts above 1 use the plural message; 0 and 1 use the singular one.
			if (MainReturn > 1)
				Dialogs.Stop(string.Format(_Divers.Iif_langue(Globals.Langue, "{0} documents de vente ont été créés", "{0} documents de vente ont ete crees", "{0} documents de vente ont ete crees"), MainReturn));
			else
				Dialogs.Stop(string.Format(_Divers.Iif_langue(Globals.Langue, "{0} document de vente a été créé", "{0} document de vente a ete cree", "{0} document de vente a ete cree"), MainReturn));

			// Open forms are refreshed, and history is shown only when at least one document was
			// saved.
			if (MainReturn >= 1)
			{
				BillingForm.RefreshOpenForms(TypeV == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Sale ? RennoRio.Engine.Gescom.Billing.TypeVAPEnum.Sale : RennoRio.Engine.Gescom.Billing.TypeVAPEnum.Purchase);

				// The history filter covers the saved range: saving 1201, 1202 and 1205 gives
				// NUMERO_MIN 1201 and NUMERO_MAX 1205.
				string refDoc = string.Format("[SEQUENC_ORIGINE = '{0}' AND NUMERO_MIN = '{1}' AND NUMERO_MAX = '{2}' AND TYPE_DOC = '{3}']", Api.UnquoteSql(ListeDocSource.SequencDest["sequenc"].ToString()), MinNumber, MaxNumber, TypeV.ToString().ToLower());

				// The flag is true when the destination's maintain_assignments is not 1 or when
				// the sig defines the page display field.
				Globals.MainInstance.ShowHistAfterAutomaticProcedure(TypeV.ToString(), refDoc, Convert.ToInt32(ListeDocSource.SequencDest["maintain_assignments"]) != 1 || sig.FieldList.ContainsKey(sig.Letter1 + "GESSEM_PAGE_DSP_VERSION"), ListeDocSource.SequencDest["sequenc"].ToString());
			}
			// The result is the number of documents saved.
			return MainReturn;
			#endregion
		}
	}
}

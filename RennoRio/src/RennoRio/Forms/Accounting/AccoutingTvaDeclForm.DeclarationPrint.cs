/*
 * Builds a table of check rows for the declaration amounts, then either prints it or uses it to
 * set the form's read-only state. Each row holds a label, a running number, localized text, a pass
 * flag and, for numeric checks, the two values compared. Amounts come from GetAmountByCode and
 * from the first table of dataSet, and each is rounded to two decimals before it is compared. A
 * non-null sender sends the table to the reporting layer, while a null sender only evaluates the
 * checks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Dialogs2;
using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio.Reporting;

namespace RennoRio.Forms.Accounting
{
    public partial class AccoutingTvaDeclForm : BaseForm, IPreviousFiduString
    {
        /// <summary>
        /// Works both as an event handler and as a plain check call: a null sender skips all
        /// reporting and only updates isReadOnly, so any change to the rows affects both printing
        /// and the read-only decision.
        /// </summary>
        private void PrintTvaDeclaration(object sender, EventArgs e)
		{
			// The columns are created in the same order as the object arrays passed to Rows.Add
			// below, so adding or moving a column shifts every row array.
			DataTable x = new DataTable();
			x.TableName = StringPool.GetString(1308397);
			DataColumn legend = x.Columns.Add(StringPool.GetString(1308434), typeof(string));
			DataColumn sens = x.Columns.Add(StringPool.GetString(74378), typeof(int));
			x.Columns.Add(StringPool.GetString(1308453), typeof(string));
			DataColumn A = x.Columns.Add(StringPool.GetString(1308464), typeof(bool));
			DataColumn Value = x.Columns.Add(StringPool.GetString(1308477), typeof(double));
			DataColumn res = x.Columns.Add(StringPool.GetString(1308486), typeof(double));

			int cm1errorMargin = 1; //Marges d'erreur de 1.-
			foreach(DataRow dr in dataSet.Tables[0].Rows)
			{
				double v = Convert.ToDouble(dr[StringPool.GetString(1301905)] == DBNull.Value ? dr[StringPool.GetString(60299)] : dr[StringPool.GetString(1301905)]);
				// Rounding first means -0.004 counts as zero and adds no row, while -0.01 adds a
				// failing row with sens 0 that shows the raw value and no result.
				if( Math.Round(v,2) < 0 )
					x.Rows.Add(new object[] {StringPool.GetString(12802), 0, _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1308495), StringPool.GetString(1308510), StringPool.GetString(1308519)) + dr[StringPool.GetString(74378)].ToString(), false, v, DBNull.Value}); //Erreur sur les montants négatifs
			}

			// Row 1 fails only when one of the first three codes has a non-zero rounded amount
			// while the fourth rounds to zero; amounts 100, 0, 0 and 0 give false, and four zeros
			// give true.
			x.Rows.Add(new object[] {StringPool.GetString(703053), 1, _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1308530), StringPool.GetString(1308643), StringPool.GetString(1308728))
			,(Math.Round(GetAmountByCode(StringPool.GetString(265649)),2) == 0 && Math.Round(GetAmountByCode(StringPool.GetString(265644)),2) == 0 && Math.Round(GetAmountByCode(StringPool.GetString(1308821)),2) == 0) || Math.Round(GetAmountByCode(StringPool.GetString(1308826)),2) != 0
			,DBNull.Value, DBNull.Value});
			// Row 2 mirrors row 1: it fails only when the fourth code is non-zero while the other
			// three all round to zero.
			x.Rows.Add(new object[] {StringPool.GetString(703053), 2, _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1308831), StringPool.GetString(1308944), StringPool.GetString(1309029))
			,Math.Round(GetAmountByCode(StringPool.GetString(1308826)),2) == 0 || Math.Round(GetAmountByCode(StringPool.GetString(265649)),2) != 0 || Math.Round(GetAmountByCode(StringPool.GetString(265644)),2) != 0 || Math.Round(GetAmountByCode(StringPool.GetString(1308821)),2) != 0
			,DBNull.Value, DBNull.Value});
			// Rows 3 to 5 share a pattern: each fails only when its first code is non-zero and its
			// paired code or codes are all zero; row 5 reuses row 3's paired code.
			x.Rows.Add(new object[] {StringPool.GetString(703053), 3, _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1309122), StringPool.GetString(1309167), StringPool.GetString(1309200))
			,Math.Round(GetAmountByCode(StringPool.GetString(1309237)),2) == 0 || Math.Round(GetAmountByCode(StringPool.GetString(1309242)),2) != 0
			,DBNull.Value, DBNull.Value});
			x.Rows.Add(new object[] {StringPool.GetString(703053), 4, _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1309247), StringPool.GetString(1309326), StringPool.GetString(1309385))
			,Math.Round(GetAmountByCode(StringPool.GetString(1309450)),2) == 0 || Math.Round(GetAmountByCode(StringPool.GetString(1309455)),2) != 0 || Math.Round(GetAmountByCode(StringPool.GetString(1309460)),2) != 0
			,DBNull.Value, DBNull.Value});
			x.Rows.Add(new object[] {StringPool.GetString(703053), 5, _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1309465), StringPool.GetString(1309510), StringPool.GetString(1309543))
			,Math.Round(GetAmountByCode(StringPool.GetString(1309580)),2) == 0 || Math.Round(GetAmountByCode(StringPool.GetString(1309242)),2) != 0
			,DBNull.Value, DBNull.Value});
			// Row 6 passes only when both codes round to zero.
			x.Rows.Add(new object[] {StringPool.GetString(703053), 6, _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1309585), StringPool.GetString(1309626), StringPool.GetString(1309659))
			,Math.Round(GetAmountByCode(StringPool.GetString(1309694)),2) == 0 && Math.Round(GetAmountByCode(StringPool.GetString(1309699)),2) == 0
			,DBNull.Value, DBNull.Value});
			// When creditInputA holds 12, no row numbered 7 is added; when it holds 1, the row
			// passes whatever the amount.
			if( creditInputA.Value != 12 )
			{
				x.Rows.Add(new object[] {StringPool.GetString(703053), 7, _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1309704), StringPool.GetString(1309723), StringPool.GetString(1309736)) , creditInputA.Value == 1 || Math.Round(GetAmountByCode(StringPool.GetString(1309751)),2) == 0 ,DBNull.Value, DBNull.Value});
			}
			// Each of the three products is rounded on its own before summing; 1000, 500 and 200
			// give 60 + 60 + 42 = 162, so a fourth amount of 161.50 passes with a gap of 0.50,
			// while a gap of exactly 1 fails under the strict less-than.
			x.Rows.Add(new object[] {StringPool.GetString(703053), 8, _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1309756), StringPool.GetString(1309881), StringPool.GetString(1309982))
			,Math.Abs(Math.Round(GetAmountByCode(StringPool.GetString(265649))*0.06,2) + Math.Round(GetAmountByCode(StringPool.GetString(265644))*0.12,2) + Math.Round(GetAmountByCode(StringPool.GetString(1308821))*0.21,2) - Math.Round(GetAmountByCode(StringPool.GetString(1308826)),2)) < cm1errorMargin
			,Math.Round(GetAmountByCode(StringPool.GetString(265649))*0.06,2) + Math.Round(GetAmountByCode(StringPool.GetString(265644))*0.12,2) + Math.Round(GetAmountByCode(StringPool.GetString(1308821))*0.21,2)
			,Math.Round(GetAmountByCode(StringPool.GetString(1308826)),2)});
			// From here each check is one-sided: the rounded amount may fall below the computed
			// value by any margin but may exceed it by at most cm1errorMargin, inclusive; here
			// three amounts are added, multiplied by 0.21 and rounded once.
			x.Rows.Add(new object[] {StringPool.GetString(703053), 9, _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1310091), StringPool.GetString(1310200), StringPool.GetString(1310285))
			,Math.Round(GetAmountByCode(StringPool.GetString(1309242)),2) <= cm1errorMargin + Math.Round((GetAmountByCode(StringPool.GetString(1310378)) + GetAmountByCode(StringPool.GetString(1309237)) + GetAmountByCode(StringPool.GetString(1309580)))*0.21,2)
			,Math.Round(GetAmountByCode(StringPool.GetString(1309242)),2)
			,Math.Round((GetAmountByCode(StringPool.GetString(1310378)) + GetAmountByCode(StringPool.GetString(1309237)) + GetAmountByCode(StringPool.GetString(1309580)))*0.21,2)});
			// Rows 10 and 11 compare different amounts against the same computed value, built from
			// the same two codes.
			x.Rows.Add(new object[] {StringPool.GetString(703053), 10, _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1310383), StringPool.GetString(1310468), StringPool.GetString(1310535))
			,Math.Round(GetAmountByCode(StringPool.GetString(1309455)),2) <= cm1errorMargin + Math.Round((GetAmountByCode(StringPool.GetString(1310608)) + GetAmountByCode(StringPool.GetString(1309450)))*0.21,2)
			,Math.Round(GetAmountByCode(StringPool.GetString(1309455)),2)
			,Math.Round((GetAmountByCode(StringPool.GetString(1310608)) + GetAmountByCode(StringPool.GetString(1309450)))*0.21,2)});
			x.Rows.Add(new object[] {StringPool.GetString(703053), 11, _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1310613), StringPool.GetString(1310698), StringPool.GetString(1310765))
			,Math.Round(GetAmountByCode(StringPool.GetString(1309460)),2) <= cm1errorMargin + Math.Round((GetAmountByCode(StringPool.GetString(1310608)) + GetAmountByCode(StringPool.GetString(1309450)))*0.21,2)
			,Math.Round(GetAmountByCode(StringPool.GetString(1309460)),2)
			,Math.Round((GetAmountByCode(StringPool.GetString(1310608)) + GetAmountByCode(StringPool.GetString(1309450)))*0.21,2)});
			// Row 12 applies no multiplier and checks the amount against the plain rounded sum of
			// five amounts, two of which also feed rows 9 to 11.
			x.Rows.Add(new object[] {StringPool.GetString(703053), 12, _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1310838), StringPool.GetString(1310980), StringPool.GetString(1311085))
			,Math.Round(GetAmountByCode(StringPool.GetString(1311202)),2) <= cm1errorMargin + Math.Round(GetAmountByCode(StringPool.GetString(1311207)) + GetAmountByCode(StringPool.GetString(1311212)) + GetAmountByCode(StringPool.GetString(1311217)) + GetAmountByCode(StringPool.GetString(1310378)) + GetAmountByCode(StringPool.GetString(1310608)),2)
			,Math.Round(GetAmountByCode(StringPool.GetString(1311202)),2)
			,Math.Round(GetAmountByCode(StringPool.GetString(1311207)) + GetAmountByCode(StringPool.GetString(1311212)) + GetAmountByCode(StringPool.GetString(1311217)) + GetAmountByCode(StringPool.GetString(1310378)) + GetAmountByCode(StringPool.GetString(1310608)),2)});
			// Rows 13 and 14 each test one amount against 0.21 times one other amount; a base of
			// 100 gives 21, so the checked amount passes up to 22.
			x.Rows.Add(new object[] {StringPool.GetString(703053), 13, _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1311222), StringPool.GetString(1311279), StringPool.GetString(1311324))
			,Math.Round(GetAmountByCode(StringPool.GetString(1311373)),2) <= cm1errorMargin + Math.Round(GetAmountByCode(StringPool.GetString(1310608)) * 0.21,2)
			,Math.Round(GetAmountByCode(StringPool.GetString(1311373)),2)
			,Math.Round(GetAmountByCode(StringPool.GetString(1310608)) * 0.21,2)});
			x.Rows.Add(new object[] {StringPool.GetString(703053), 14, _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1311378), StringPool.GetString(1311435), StringPool.GetString(1311480))
			,Math.Round(GetAmountByCode(StringPool.GetString(1311529)),2) <= cm1errorMargin + Math.Round(GetAmountByCode(StringPool.GetString(1311534)) * 0.21,2)
			,Math.Round(GetAmountByCode(StringPool.GetString(1311529)),2) ,Math.Round(GetAmountByCode(StringPool.GetString(1311534)) * 0.21,2)});
			// Row 15 totals the three amounts checked in rows 9 to 11 against 0.21 times the five
			// base amounts counted once each, so it can fail while each of those rows passes,
			// since rows 10 and 11 share one base.
			x.Rows.Add(new object[] {StringPool.GetString(703053), 15, _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1311539), StringPool.GetString(1311745), StringPool.GetString(1311903))
			,Math.Round(GetAmountByCode(StringPool.GetString(1309242)) + GetAmountByCode(StringPool.GetString(1309455)) + GetAmountByCode(StringPool.GetString(1309460)),2)
			<=
			cm1errorMargin + Math.Round((GetAmountByCode(StringPool.GetString(1310378)) + GetAmountByCode(StringPool.GetString(1310608)) + GetAmountByCode(StringPool.GetString(1309237)) + GetAmountByCode(StringPool.GetString(1309450)) + GetAmountByCode(StringPool.GetString(1309580))) * 0.21 ,2)
			,Math.Round(GetAmountByCode(StringPool.GetString(1309242)) + GetAmountByCode(StringPool.GetString(1309455)) + GetAmountByCode(StringPool.GetString(1309460)),2)
			,Math.Round((GetAmountByCode(StringPool.GetString(1310378)) + GetAmountByCode(StringPool.GetString(1310608)) + GetAmountByCode(StringPool.GetString(1309237)) + GetAmountByCode(StringPool.GetString(1309450)) + GetAmountByCode(StringPool.GetString(1309580))) * 0.21,2)});
			// On the null-sender path, isReadOnly becomes true only when the pooled filter matches
			// no row of x.
			if( sender != null ) //Impression
			{
				// The stem that Api.JustStem takes from this path is passed to FillDataset and
				// EditLayout, while the full path is read and written as the layout text.
				string dataFilePath = Globals.MainDir + StringPool.GetString(1312077);
				DataSet ds = new DataSet(); ds.Tables.Add(x);
				ReportingStatic.FillDataset(ds, Api.JustStem(dataFilePath));
				Dictionary<string, object> localVars = new Dictionary<string, object>();
				// The single local variable joins the form's Text, BuildDisplayLabel and a
				// localized suffix with pooled separator strings.
				localVars.Add(StringPool.GetString(1312116), Text + StringPool.GetString(5243) + BuildDisplayLabel() + StringPool.GetString(5496) + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1281640), StringPool.GetString(1281651), StringPool.GetString(1281670)));
				// With checkBoxShowAll ticked the layout is edited instead of run, and the string
				// EditLayout returns overwrites the layout file at dataFilePath.
				if( checkBoxShowAll.Checked )
					Api.StrToFile(ReportingStatic.Reporting.EditLayout(Api.JustStem(dataFilePath), Api.FileToStr(dataFilePath), ds, localVars), dataFilePath);
				else
				{
					// A preview descriptor and a print descriptor are both passed, so one
					// RunReport call gets two outputs.
					List<OutputDescriptor> outputDescOrThemAll = new List<OutputDescriptor>();
					outputDescOrThemAll.Add(new OutputDescriptorPreview());
					outputDescOrThemAll.Add(new OutputDescriptorPrint());
					ReportingStatic.Reporting.RunReport(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1281689), StringPool.GetString(1281708), StringPool.GetString(1281735)), dataFilePath, ds, outputDescOrThemAll, localVars);
				}
			}
			else
				isReadOnly = x.Select(StringPool.GetString(1312155)).Length == 0;
		}
    }
}

/*
 * Builds the amount tables behind a TVA declaration form and drives its action buttons.
 * ComputeDeclarationBoxes and ComputeBalanceBoxes each return a new dictionary that maps a
 * StringPool key to an amount. The amounts come from the SumMatching helpers and from entries
 * already added, so the order of the Add calls matters. The two click handlers branch on
 * currentAction: one path prints and then saves, the other runs ValidateNoNegativeRows before
 * generating or exporting. Prompts appear in the language set by Globals.Langue.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using RennoRio._BaseClasses;
using Dialogs2;

#endregion

namespace RennoRio.Forms.Accounting
{
    public partial class AccoutingTvaDeclForm : BaseForm, IPreviousFiduString
    {
        /// <summary>
        /// Returns the list of TVA declaration entries
        /// </summary>
        private Dictionary<string, double> ComputeDeclarationBoxes()
        {
            // Keys go in through Add, so a key repeated within one branch throws
            // ArgumentException. Later entries read earlier ones through the indexer, which throws
            // KeyNotFoundException if that key was not added yet.
            var h = new Dictionary<string, double>();

            // The year of declarationDate chooses between two separate layouts, and the pre-2015
            // layout also varies with BuildVersion.
            if (declarationDate.Year < 2015)
            {
                h.Add(StringPool.GetString(1314087), SumMatching(StringPool.GetString(1314094)));
                h.Add(StringPool.GetString(1314157), SumMatching(StringPool.GetString(1314164)));
                // The second entry is overwritten with first minus second: sums of 1000 and 200
                // leave it at 800, and the first stays 1000.
                h[StringPool.GetString(1314157)] = h[StringPool.GetString(1314087)] - h[StringPool.GetString(1314157)];

                h.Add(StringPool.GetString(1314344), SumMatching(StringPool.GetString(1314351)));
                // Builds below 2013 fill the same two keys from different StringPool strings than
                // later builds do.
                if (BuildVersion < 2013)
                {
                    h.Add(StringPool.GetString(1314456), SumMatching(StringPool.GetString(1314463)));
                    h.Add(StringPool.GetString(1314683), SumMatching(StringPool.GetString(1314690)));
                }
                else
                {
                    h.Add(StringPool.GetString(1314456), SumMatching(StringPool.GetString(1314832)));
                    h.Add(StringPool.GetString(1314683), SumMatching(StringPool.GetString(1315088)));
                }

                h.Add(StringPool.GetString(1315266), SumMatching(StringPool.GetString(1315273)));
                if (BuildVersion < 2013)
                {
                    h.Add(StringPool.GetString(1315344), SumMatching(StringPool.GetString(1315351)));
                    h.Add(StringPool.GetString(1315422), SumMatching(StringPool.GetString(1315429)));
                }
                else
                {
                    // Later builds add one entry here instead of two, so the pre-2013 keys are
                    // absent in that case.
                    h.Add(StringPool.GetString(1196898), SumMatching(StringPool.GetString(1315500)));
                }

                h.Add(StringPool.GetString(1315571), SumMatching(StringPool.GetString(1315580)));
                h.Add(StringPool.GetString(1315687), SumMatching(StringPool.GetString(1315696)));
                h.Add(StringPool.GetString(1315767), SumMatching(StringPool.GetString(1315774)));
                h.Add(StringPool.GetString(1315958), SumMatching(StringPool.GetString(1315965)));
                // Reads the entry filled in the BuildVersion branch above, so it must stay after
                // that branch.
                h.Add(StringPool.GetString(1316109), h[StringPool.GetString(1314456)] + SumMatching(StringPool.GetString(1316116)));

                double total = SumMatching(StringPool.GetString(1316338));
                // Total minus a second sum: 5000 and 1200 give 3800.
                h.Add(StringPool.GetString(1316445), total - SumMatching(StringPool.GetString(1316452)));
                // The last three entries copy values that are already stored, so each of those
                // amounts appears under two keys.
                h.Add(StringPool.GetString(1316523), h[StringPool.GetString(1316445)]);
                h.Add(StringPool.GetString(1316530), h[StringPool.GetString(1314456)]);
                h.Add(StringPool.GetString(1316537), h[StringPool.GetString(1316109)]);
            }
            else
            {
                // From 2015 on, every sum in this branch goes through SumMatchingRaw instead of
                // SumMatching.
                h.Add(StringPool.GetString(1194944), SumMatchingRaw(StringPool.GetString(1316544)));
                h.Add(StringPool.GetString(1195207), SumMatchingRaw(StringPool.GetString(1316639)));
                // Unlike the older branch, the difference goes to a new key and both inputs are
                // kept: sums of 1000 and 200 leave 1000, 200 and 800.
                h.Add(StringPool.GetString(1195548), h[StringPool.GetString(1194944)] - h[StringPool.GetString(1195207)]);

                h.Add(StringPool.GetString(1195557), SumMatchingRaw(StringPool.GetString(1317007)));
                h.Add(StringPool.GetString(1195820), SumMatchingRaw(StringPool.GetString(1317341)));
                h.Add(StringPool.GetString(1196083), SumMatchingRaw(StringPool.GetString(1317675)));
                h.Add(StringPool.GetString(1196294), SumMatchingRaw(StringPool.GetString(1317941)));
                h.Add(StringPool.GetString(1196479), SumMatchingRaw(StringPool.GetString(1318173)));
                h.Add(StringPool.GetString(1196898), SumMatchingRaw(StringPool.GetString(1318711)));
                h.Add(StringPool.GetString(1197265), SumMatchingRaw(StringPool.GetString(1319181)));
                h.Add(StringPool.GetString(1197450), SumMatchingRaw(StringPool.GetString(1319413)));
                h.Add(StringPool.GetString(1197635), SumMatchingRaw(StringPool.GetString(1319645)));
                h.Add(StringPool.GetString(1197846), SumMatchingRaw(StringPool.GetString(1319911)));
                h.Add(StringPool.GetString(1198031), SumMatchingRaw(StringPool.GetString(1320143)));
                h.Add(StringPool.GetString(1198085), SumMatchingRaw(StringPool.GetString(1320204)));
                // This entry and the two composites after it read several earlier entries, so each
                // key they use must be added above them.
                h.Add(StringPool.GetString(1198139),
                      h[StringPool.GetString(1197265)] + SumMatchingRaw(StringPool.GetString(1320265)) +
                      h[StringPool.GetString(1197635)] + h[StringPool.GetString(1198031)]);
                h.Add(StringPool.GetString(1198167),
                      h[StringPool.GetString(1197450)] + h[StringPool.GetString(1197846)] + h[StringPool.GetString(1198085)]);

                h.Add(StringPool.GetString(1198176), SumMatchingRaw(StringPool.GetString(1320292)));
                h.Add(StringPool.GetString(1198230), SumMatchingRaw(StringPool.GetString(1320353)));
                // Adds five earlier entries, including the composite just built, plus one more
                // direct sum.
                h.Add(StringPool.GetString(1198284),
                      h[StringPool.GetString(1195820)] + h[StringPool.GetString(1196294)] + h[StringPool.GetString(1196898)] +
                      h[StringPool.GetString(1198167)] + h[StringPool.GetString(1198230)] + SumMatchingRaw(StringPool.GetString(1320414)));

                h.Add(StringPool.GetString(1198710), SumMatchingRaw(StringPool.GetString(1320441)));
                h.Add(StringPool.GetString(1198719), SumMatchingRaw(StringPool.GetString(1320673)));
                // Can be negative when the second sum is larger than the first.
                h.Add(StringPool.GetString(1198879), h[StringPool.GetString(1198710)] - h[StringPool.GetString(1198719)]);
                h.Add(StringPool.GetString(1198888), h[StringPool.GetString(1198284)]);
                h.Add(StringPool.GetString(1198897), h[StringPool.GetString(1198879)]);
            }
            return h;
        }

        /// <summary>
        /// The sums here come from SumMatchingNormalized. The two derived entries are clipped at
        /// zero, so at most one of them is positive.
        /// </summary>
        private Dictionary<string, double> ComputeBalanceBoxes()
        {
            var h = new Dictionary<string, double>();
            h.Add(StringPool.GetString(1320734), SumMatchingNormalized(StringPool.GetString(1320741)));
            h.Add(StringPool.GetString(1321131), SumMatchingNormalized(StringPool.GetString(1321138)));

            var surplus = h[StringPool.GetString(1321131)] - h[StringPool.GetString(1320734)];
            // The test rounds to Globals.DEC_DEV_C decimals, but the stored value is the unrounded
            // surplus. With sums of 500 and 650 the surplus is 150 and is kept, while a surplus
            // that rounds to zero is stored as 0.
            h.Add(StringPool.GetString(1321193), Math.Round(surplus, Globals.DEC_DEV_C) > 0 ? surplus : 0);

            var shortfall = h[StringPool.GetString(1320734)] - h[StringPool.GetString(1321131)];
            // This mirrors the surplus: the same 500 and 650 give -150, so this entry is 0.
            h.Add(StringPool.GetString(1321200), Math.Round(shortfall, Globals.DEC_DEV_C) > 0 ? shortfall : 0);

            h.Add(StringPool.GetString(1321207), SumMatchingNormalized(StringPool.GetString(1321214)));
            // A third sum is subtracted from the clipped surplus with no clipping, so the result
            // can be negative: 150 - 200 = -50.
            h.Add(StringPool.GetString(1321235), h[StringPool.GetString(1321193)] - h[StringPool.GetString(1321207)]);
            return h;
        }

        /// <summary>
        /// Does nothing when currentAction matches neither StringPool value.
        /// </summary>
        private void OnFormActionClick(object sender, EventArgs e)
        {
            if (currentAction == StringPool.GetString(249857))
            {
                // In this branch, printing runs first every time, and the save prompt follows only
                // when the form is not read-only.
                PrintTvaDeclaration(null, null);
                if (!isReadOnly)
                {
                    // Answering no returns before SaveTvaDeclaration, and when isReadOnly is true
                    // the save runs without a prompt.
                    if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Do you want to save the declaration to the database?", "Voulez vous enregistrer la declaration dans la base de donnees ?",
                                    "Wilt u de declaratie bewaren in de database?") +
                                Environment.NewLine + _Divers.Iif_langue(Globals.Langue, "(If not, you'll be able to save it later)", "(Si non, vous pourrez l'enregistrer plus tard)",
                                    "(Zo niet, dan kan u het later opslaan)"))) return;
                }
                SaveTvaDeclaration();
            }
            else if (currentAction == StringPool.GetString(361300))
            {
                // When rows are negative, ValidateNoNegativeRows has already shown its stop
                // message. The user is then asked about saving, and answering yes still reaches
                // GenerateTvaDeclaration.
                if (!ValidateNoNegativeRows())
                {
                    if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Do you want to save the declaration to the database?", "Voulez vous enregistrer la declaration dans la base de donnees ?",
                                 "Wilt u de declaratie bewaren in de database?") +
                             Environment.NewLine + _Divers.Iif_langue(Globals.Langue, "(If not, you'll be able to save it later)", "(Si non, vous pourrez l'enregistrer plus tard)",
                                 "(Zo niet, dan kan u het later opslaan)"))) return;
                }
                GenerateTvaDeclaration();
            }
        }
        /// <summary>
        /// Runs only for the same currentAction value as the generate path, with the same check and
        /// prompt, but ends in ExportDeclaration.
        /// </summary>
        private void OnSubmitClick(object sender, EventArgs e)
        {
            if (currentAction == StringPool.GetString(361300))
            {
                if (!ValidateNoNegativeRows())
                {
                    if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Do you want to save the declaration to the database?", "Voulez vous enregistrer la declaration dans la base de donnees ?",
                                "Wilt u de declaratie bewaren in de database?") +
                            Environment.NewLine + _Divers.Iif_langue(Globals.Langue, "(If not, you'll be able to save it later)", "(Si non, vous pourrez l'enregistrer plus tard)",
                                "(Zo niet, dan kan u het later opslaan)"))) return;
                }
                ExportDeclaration();
            }
        }
        /// <summary>
        /// Returns true when no named row in the first table has a negative amount. Otherwise it
        /// lists the offending names in one stop message and returns false.
        /// </summary>
        private bool ValidateNoNegativeRows()
        {
            var sb = new StringBuilder();

            // Only rows that have an ST_NAME are checked, sorted by that name, so names appear in
            // the message in that order.
            foreach (DataRow r in dataSet.Tables[0].Select("ST_NAME is not null", "ST_NAME"))
            {
                // Uses LG_VALUEUNITAIREVENTE when it is present and falls back to VT_TTL when it
                // is DBNull.
                var val = Convert.ToDouble((r["LG_VALUEUNITAIREVENTE"] != DBNull.Value ? r["LG_VALUEUNITAIREVENTE"] : r["VT_TTL"]));
                // Rounding to two places ignores tiny negatives: -0.004 becomes 0 and passes,
                // while -0.006 becomes -0.01 and is reported.
                if (Math.Round(val, 2) < 0)
                    sb.AppendFormat((sb.Length > 0 ? "," : "") + r["ST_NAME"]);
            }

            // Names are joined by commas with no space, as in A,B, and the message ends with a
            // period.
            if (sb.Length > 0)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Impossible to continue: negative turnover for",
                    "Impossible de continuer: chiffre d'affaire negatif pour", "Kan niet verder gaan: de verkoop is negatief voor") + Environment.NewLine +
                                     sb + ".");
                return false;
            }
            return true;
        }
    }
}

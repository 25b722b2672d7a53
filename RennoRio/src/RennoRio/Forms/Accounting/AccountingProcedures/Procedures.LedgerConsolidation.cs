/*
 * Merges rows of be.LIGNES_C that share the same N« and N¬ values into one row, after copying each
 * row's ventilation strings into analytic lines in be.LIGNES_C_ANA. Per group, analytic lines are
 * created first, then amounts are netted into the group's first row and the other rows are
 * deleted. After all groups, the ventilation columns are dropped and be.UpdateAmounts is called. A
 * failed analytic insert stops the pass and returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Windows.Forms;
using RennoRio.Engine.Cpta;

namespace RennoRio.Forms.Accounting.AccountingProcedures
{
	public static partial class Procedures
	{
        private static bool ConsolidateLedgerLines(BookingEngine be, DataRow drProcedureBooking, StringBuilder sbReturnedMessages)
        {
            be.IsAnaSimplFlag = false;
            // Each distinct N«/N¬ pair defines one group, however many rows share it.
            DataTable dt = new DataView(be.LIGNES_C).ToTable(true, "N«", "N¬");
            foreach (DataRow drLigne in dt.Rows)
            {
                // Only rows with Boolean1 equal to 0 join a group, so other rows are neither
                // merged nor removed.
                DataRow[] drsLignes = be.LIGNES_C.Select(string.Format("N«={0} and N¬={1} and Boolean1=0", drLigne["N«"], drLigne["N¬"]));

                for (int i = 1; i <= 9; i++)
                {
                    foreach (DataRow drLigneToGo in drsLignes)
                    {
                        if (be.LIGNES_C.Columns.Contains("Chaine_Ventilation" + i.ToString()))
                        {
                            string strVent = drLigneToGo["Chaine_Ventilation" + i.ToString()].ToString();
                            if (strVent != "")
                            {
                                // Analytic lines are built from every row before the merge below,
                                // so each keeps its own Montant, Booleen1, Sens and Reffonc. All
                                // of them take NJ from the group's first row.
                                int rowId = be.AppendLineAna(i, drsLignes[0]["NJ"].ToString());
                                if (!be.InsertAnaFull(strVent, be.LIGNES_C_ANA.Rows[rowId], i))
                                {
                                    // Returns at the first failed insert, and groups processed
                                    // earlier stay merged.
                                    sbReturnedMessages.AppendFormat("Problème d'insertion de ventilation dans Titre={0}, Compte={1}, Message={2}, NJ={3}\r\n", drProcedureBooking["Titre"], drProcedureBooking["Compte"], be.errorMessage, rowId + 1);
                                    return false;
                                }

                                be.LIGNES_C_ANA.Rows[rowId]["Montant"] = drLigneToGo["Montant"];
                                be.LIGNES_C_ANA.Rows[rowId]["Booleen1"] = drLigneToGo["Booleen1"];
                                be.LIGNES_C_ANA.Rows[rowId]["Sens"] = drLigneToGo["Sens"];
                                be.LIGNES_C_ANA.Rows[rowId]["Reffonc"] = drLigneToGo["Reffonc"];
                            }
                        }
                    }
                }
                if (drsLignes.Length > 1)
                {
                    // Amounts are netted by sign: when Type is 1, debits count as negative,
                    // otherwise credits do. Example with Type not 1: rows of 100 D and 30 C give
                    // 70, so the first row becomes 70 with Sens D.
                    double dbDO = 0;
                    double dbDeviseDO = 0;
                    double dbDE = 0;
                    foreach (DataRow drLigne2 in drsLignes)
                    {
                        string sens = drLigne2["Sens"].ToString();
                       if (be.Type == 1)
                       {
                           dbDO += Convert.ToDouble(drLigne2["Montant"]) * ((sens == "D" ? -1 : 1));
                           dbDeviseDO += Convert.ToDouble(drLigne2["MontantDevise"]) * ((sens == "D" ? -1 : 1));
                           dbDE += Convert.ToDouble(drLigne2["Montant1e"]) * ((sens == "D" ? -1 : 1));
                        }
                        else
                        {
                            dbDO += Convert.ToDouble(drLigne2["Montant"]) * ((sens == "C" ? -1 : 1));
                            dbDeviseDO += Convert.ToDouble(drLigne2["MontantDevise"]) * ((sens == "C" ? -1 : 1));
                            dbDE += Convert.ToDouble(drLigne2["Montant1e"]) * ((sens == "C" ? -1 : 1));
                        }
                    }
                    drsLignes[0]["Montant"] = Math.Abs(dbDO);
                    drsLignes[0]["MontantDevise"] = Math.Abs(dbDeviseDO);
                    drsLignes[0]["Montant1e"] = Math.Abs(dbDE);
                    if (be.Type == 1)
                    {
                        // Rounding to 5 decimals stops a tiny floating-point remainder from
                        // deciding the sense. A net of exactly zero gives C here and D in the
                        // other branch.
                        drsLignes[0]["Sens"] = (Math.Round(dbDO, 5) >= 0 ? "C" : "D");
                    }
                    else
                    {
                        drsLignes[0]["Sens"] = (Math.Round(dbDO, 5) >= 0 ? "D" : "C");
                    }
                    // The first row survives as the merged line, and every other row of the group
                    // is removed from the table.
                    for (int n = 1; n < drsLignes.Length; n++)
                    {
                        be.LIGNES_C.Rows.Remove(drsLignes[n]);
                    }
                }
            }

            // The ventilation columns are dropped only after every group is processed, because the
            // loop above reads them.
            for (int j = 1; j <= 9; j++)
            {
                string extension = j.ToString();
                if (be.LIGNES_C.Columns.Contains("Chaine_Ventilation" + extension))
                {
                    be.LIGNES_C.Columns.Remove("Chaine_Ventilation" + extension);
                }
                if (be.LIGNES_C.Columns.Contains("Compte_Ventilation" + extension))
                {
                    be.LIGNES_C.Columns.Remove("Compte_Ventilation" + extension);
                }
            }

            // Called once, after all groups are merged and the columns are removed.
            be.UpdateAmounts();
            return true;
        }
	}
}

/*
 * Builds and opens a bank payment window from a multi-part SQL batch. A first query supplies a
 * type value and a list of choices. The type decides whether the user picks a date range and
 * choice in a dialog, which adds a parameterised first part to the batch, or whether only the
 * common part runs. After the main query runs, recipient lists are written into the rows, a combo
 * item list is built and the two result tables are linked by a relation before a new
 * AccountingBankPayForm is shown over them. A wait window is raised before the main query and
 * cleared on every exit after it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using RennoRio._BaseClasses;
using RennoRio.Interfaces;
using MercatorApi;
using RennoRio.Sig;
using RennoRio.Wait;
using Dialogs2;


namespace RennoRio.Forms.Accounting
{
    public partial class AccountingBankPayForm : BaseForm, IPrintableForm, IStandardPrintableForm
    {
        public static void ShowStatic()
        {
            // Only when this parameter holds the given value must SEPA banking be enabled;
            // otherwise the check is skipped.
            if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(249857))
            {
                if (!Globals.IsBankSepa)
                {
                    Dialogs.Stop(StringPool.GetString(1064770));
                    return;
                }
            }

            DataSet dts = null;
            // The same two replacements are used on each SQL template here: one pooled token is
            // swapped for another, then a pooled prefix followed by six copies of the new token is
            // collapsed back to the prefix alone.
            string sql = StringPool.GetString(1096268).Replace(StringPool.GetString(113273), StringPool.GetString(113282)).Replace(StringPool.GetString(5503) + Api.Replicate(StringPool.GetString(113282), 6), StringPool.GetString(5503));
            dts = Api.Zselect(Globals.RepDataValue, sql);

            // A null result ends the method silently, with no dialog.
            if (dts == null) return;

            int typepays = Convert.ToInt32(dts.Tables[0].Rows[0][StringPool.GetString(1065455)]);

            Boolean Cpt = false;
            // Type 1 asks yes/no and leaves Cpt false. Type 2 asks yes/no/cancel, where answer 3
            // cancels and answer 2 sets Cpt. Any other type sets Cpt false without asking.
            if (typepays == 1)
            {
                if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1097156), StringPool.GetString(1097338), StringPool.GetString(1097508)))) return;
                Cpt = false;
            }
            else if (typepays == 2)
            {
                int answer = Dialogs.AnswerYesNoCancel(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1097690), StringPool.GetString(1097846), StringPool.GetString(1097986)));
                if (answer == 3) return;
                Cpt = answer == 2;
            }
            else
            {
                Cpt = false;
            }

            bool hasMntPmt = false;
            DateTime dateTrt;
            // A fixed moment, when set, replaces today's date; only its date part is kept.
            if (Globals.MomentFixedValue != DateTime.MinValue)
            {
                dateTrt = Globals.MomentFixedValue.Date;
            }
            else
            {
                dateTrt = DateTime.Today;
            }

            SigBase xc = _SigsStatic.SigByModule(_SigEnum.CLI);
            SigBase xf = _SigsStatic.SigByModule(_SigEnum.FOU);
            SigBase xg = _SigsStatic.SigByModule(_SigEnum.GEN);

            StringBuilder C1 = new StringBuilder();
            List<MercatorSqlParam> xp = new List<MercatorSqlParam>();
            // With Cpt true, C1 and xp stay empty here, so the batch holds only the common part
            // appended below and runs with no parameters.
            if (!Cpt)
            {
                using (DateRangeDialog4 f = new DateRangeDialog4())
                {
                    f.StartDateInput.Value = dateTrt;
                    f.ChoiceCombo.DisplayMember = StringPool.GetString(17453);
                    f.ChoiceCombo.ValueMember = StringPool.GetString(4610);
                    f.ChoiceCombo.DataSource = dts.Tables[1];
                    f.ChoiceCombo.SelectedValue = Globals.ParamsMap[StringPool.GetString(67324)];
                    f.ShowDialog(Globals.ScreenWindow);
                    // Closing the dialog any way other than OK ends the method before any query
                    // text is built.
                    if (f.DialogResult != DialogResult.OK) return;

                    C1.Append(StringPool.GetString(1098130).Replace(StringPool.GetString(113273), StringPool.GetString(113282)).Replace(StringPool.GetString(5503) + Api.Replicate(StringPool.GetString(113282), 6), StringPool.GetString(5503)));

                    // hasMntPmt depends only on whether xc's field list has this key. It drives
                    // the placeholder text, the CLI recipients and the CLI filter below. The
                    // placeholder's replacement template collapses seven repeats rather than six.
                    if (!xc.FieldList.ContainsKey(StringPool.GetString(1106488)))
                    {
                        hasMntPmt = false;
                        C1.Replace(StringPool.GetString(1106505), "");
                    }
                    else
                    {
                        hasMntPmt = true;
                        C1.Replace(StringPool.GetString(1106505), StringPool.GetString(1106528).Replace(StringPool.GetString(113273), StringPool.GetString(113282)).Replace(StringPool.GetString(5503) + Api.Replicate(StringPool.GetString(113282), 7), StringPool.GetString(5503)));
                    }

                    // FOU and GEN recipients are always appended; CLI recipients are added only
                    // when hasMntPmt is true.
                    RecipientLists.AppendRecipients(_SigEnum.FOU, C1);
                    RecipientLists.AppendRecipients(_SigEnum.GEN, C1);
                    if (hasMntPmt) RecipientLists.AppendRecipients(_SigEnum.CLI, C1);

                    string fllt1 = xf.SelectFilter();
                    string fllt2 = xg.SelectFilter();
                    string fllt3 = hasMntPmt ? xc.SelectFilter() : "";

                    // An empty filter leaves its placeholder untouched in C1.
                    if (fllt1 != "")
                    {
                        C1.Replace(StringPool.GetString(1110644), StringPool.GetString(1110687) + fllt1 + StringPool.GetString(16911));
                    }

                    if (fllt2 != "")
                    {
                        C1.Replace(StringPool.GetString(1110742), StringPool.GetString(1110785) + fllt2 + StringPool.GetString(16911));
                    }

                    if (fllt3 != "")
                    {
                        C1.Replace(StringPool.GetString(1110840), StringPool.GetString(1110883) + fllt3 + StringPool.GetString(16911));
                    }

                    // This targets the same placeholder as the fllt1 replacement. It can act only
                    // on occurrences still left in C1 after that step, and only from version 830
                    // with a non-empty parameter.
                    if (Globals.VersionNumber >= 830)
                    {
                        if (Globals.ParamsMap.ContainsKey(StringPool.GetString(1110938)))
                        {
                            if (Globals.ParamsMap[StringPool.GetString(1110938)] != "")
                            {
                                C1.Replace(StringPool.GetString(1110644), StringPool.GetString(1110959) + Globals.ParamsMap[StringPool.GetString(1110938)] + StringPool.GetString(1111149));
                            }
                        }
                    }

                    // The end-date parameter is added only when the box is checked, together with
                    // the two text changes that use it. Otherwise the query is built without it.
                    if (f.EndDateCheckBox.Checked)
                    {
                        C1.Replace(StringPool.GetString(1111180), StringPool.GetString(1111406));
                        C1.Replace(StringPool.GetString(1111816), StringPool.GetString(1111855));
                        xp.Add(new MercatorSqlParam(StringPool.GetString(1112121), f.EndDateInput.Value, SqlDbType.DateTime));
                    }
                    // The selected value is sent as a Char of length 10, the displayed text as
                    // VarChar and the start date as DateTime.
                    xp.Add(new MercatorSqlParam(StringPool.GetString(1070629), f.ChoiceCombo.SelectedValue, SqlDbType.Char, 10));
                    xp.Add(new MercatorSqlParam(StringPool.GetString(1070638), f.ChoiceCombo.Text, SqlDbType.VarChar));
                    xp.Add(new MercatorSqlParam(StringPool.GetString(94209), f.StartDateInput.Value, SqlDbType.DateTime));
                    C1.AppendLine();
                    C1.AppendLine();
                }
            }

            // This common part is appended in both modes. Lines joined with Append below form one
            // text line, which the bare AppendLine then ends.
            C1.AppendLine(StringPool.GetString(1070655));
            C1.AppendLine(StringPool.GetString(1112140));
            C1.AppendLine(StringPool.GetString(1112247));
            C1.AppendLine(StringPool.GetString(1112296));
            C1.AppendLine(StringPool.GetString(1112381));
            C1.AppendLine(StringPool.GetString(1112494));
            C1.AppendLine(StringPool.GetString(1112539));
            C1.AppendLine(StringPool.GetString(1112648));
            C1.AppendLine(StringPool.GetString(1112693));
            C1.Append(StringPool.GetString(1112804));
            C1.Append(StringPool.GetString(1112889));
            C1.Append(StringPool.GetString(1113153));
            C1.Append(StringPool.GetString(1113401));
            C1.Append(StringPool.GetString(1113651));
            C1.Append(StringPool.GetString(1113849));
            C1.AppendLine();
            C1.AppendLine(StringPool.GetString(1114069));
            C1.AppendLine(StringPool.GetString(1114096));
            C1.AppendLine(StringPool.GetString(1114191));
            C1.AppendLine(StringPool.GetString(1114286));
            C1.AppendLine(StringPool.GetString(1114381));
            C1.AppendLine(StringPool.GetString(1114472));
            C1.AppendLine();
            C1.AppendLine(StringPool.GetString(1114736));
            C1.AppendLine(StringPool.GetString(1114958));
            C1.AppendLine(StringPool.GetString(1115140));

            // Each missing field causes its placeholder to be replaced. The first four share the
            // same pooled text, and the last uses its own.
            if (!xc.FieldList.ContainsKey(StringPool.GetString(1115257)))
            {
                C1.Replace(StringPool.GetString(1115274), StringPool.GetString(4747));
            }
            if (!xf.FieldList.ContainsKey(StringPool.GetString(1115299)))
            {
                C1.Replace(StringPool.GetString(1115316), StringPool.GetString(4747));
            }
            if (!xg.FieldList.ContainsKey(StringPool.GetString(1115341)))
            {
                C1.Replace(StringPool.GetString(1115358), StringPool.GetString(4747));
            }
            if (!Globals.EngineCptaInstance.FieldListPieds.ContainsKey(StringPool.GetString(307286)))
            {
                C1.Replace(StringPool.GetString(1115383), StringPool.GetString(4747));
            }
            if (!Globals.EngineCptaInstance.FieldListPieds.ContainsKey(StringPool.GetString(1115418)))
            {
                C1.Replace(StringPool.GetString(1115439), StringPool.GetString(1115476));
            }

            // From here on, every return must call WaitClear, or the wait window stays up.
            RennoRio.Wait.WaitStatic.WaitWindow(Api.Iif_langue(Globals.Langue, 4));
            dts = Api.Zselect(Globals.RepDataValue, C1.ToString(), xp);
            if (dts == null)
            {
                RennoRio.Wait.WaitStatic.WaitClear();
                return;
            }

            // An empty first table shows a stop message instead of opening the form.
            if (dts.Tables[0].Rows.Count == 0)
            {
                RennoRio.Wait.WaitStatic.WaitClear();
                Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7));
                return;
            }


            Api.TrimEndDataSet(dts, false, true);

            // The combo items start with each row's value from this column. Split recipient
            // entries are then added after them, and the BindingList does not remove duplicates.
            BindingList<TorlevikComboItem> codes = new BindingList<TorlevikComboItem>();
            foreach (DataRow dr in dts.Tables[0].Rows)
            {
                codes.Add(new TorlevikComboItem(dr[StringPool.GetString(1055435)].ToString(), dr[StringPool.GetString(1055435)].ToString()));
            }

            foreach (DataRow dr in dts.Tables[0].Rows)
            {
                String N1 = null;
                // The row's type picks the module: 1 is GEN, 2 is CLI and 3 is FOU. Any other
                // value leaves N1 null and the row unchanged.
                int ntp = Convert.ToInt32(dr[StringPool.GetString(30352)]);
                if (ntp == 1)
                {
                    N1 = RecipientLists.GetIbanBicList(_SigEnum.GEN, dr[StringPool.GetString(114998)].ToString());
                }
                else if (ntp == 2)
                {
                    N1 = RecipientLists.GetIbanBicList(_SigEnum.CLI, dr[StringPool.GetString(114998)].ToString());
                }
                else if (ntp == 3)
                {
                    N1 = RecipientLists.GetIbanBicList(_SigEnum.FOU, dr[StringPool.GetString(114998)].ToString());
                }
                if (N1 != null)
                {
                    dr[StringPool.GetString(1093200)] = N1;
                    // The list is stored in the row as is and also split on commas. For example,
                    // "A,B" adds the two items "A" and "B".
                    String[] sta = N1.Split(',');
                    foreach (String c in sta)
                    {
                        codes.Add(new TorlevikComboItem(c, c));
                    }
                }

            }

            // The same two columns become non-null in both tables and form the primary key of
            // table 0. The DataRelation then links table 0 as parent to table 1 as child. Setting
            // the key or adding the relation throws if key values repeat or a child row has no
            // parent; the message is shown and the form is not opened.
            try
            {
                dts.Tables[0].Columns[StringPool.GetString(30352)].AllowDBNull = false;
                dts.Tables[0].Columns[StringPool.GetString(114998)].AllowDBNull = false;
                dts.Tables[0].PrimaryKey = new DataColumn[] { dts.Tables[0].Columns[StringPool.GetString(30352)], dts.Tables[0].Columns[StringPool.GetString(114998)] };
                dts.Tables[1].Columns[StringPool.GetString(30352)].AllowDBNull = false;
                dts.Tables[1].Columns[StringPool.GetString(114998)].AllowDBNull = false;

                var C128 = StringPool.GetString(1071817);
                DataColumn[] xd = new DataColumn[] { dts.Tables[0].Columns[StringPool.GetString(30352)], dts.Tables[0].Columns[StringPool.GetString(114998)] };
                var xj = new DataColumn[] { dts.Tables[1].Columns[StringPool.GetString(30352)], dts.Tables[1].Columns[StringPool.GetString(114998)] };
                var xh = new DataRelation(C128, xd, xj);
                dts.Relations.Add(xh);
            }
            catch (Exception ex)
            {
                // The inner exception's message is added only when there is one.
                Dialogs.Stop(StringPool.GetString(1071860) + ex.Message + (ex.InnerException != null ? StringPool.GetString(5503) + ex.InnerException.Message : ""));
                RennoRio.Wait.WaitStatic.WaitClear();
                return;
            }

            // The wait window is cleared before Show. Show is modeless, so ShowStatic returns
            // while the new form stays open.
            AccountingBankPayForm fm = new AccountingBankPayForm(dts, hasMntPmt, codes);
            RennoRio.Wait.WaitStatic.WaitClear();
            fm.Show(Globals.ScreenWindow);
        }

        #region Designer-generated code

        /// <summary>
        /// The designer components are disposed only on an explicit dispose. The base class always
        /// runs afterwards.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}

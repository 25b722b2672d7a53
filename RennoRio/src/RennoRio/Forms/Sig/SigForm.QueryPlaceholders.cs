/*
 * Fills the parameter markers of a stored SQL text by asking the user for each value in turn and
 * writing the answers back into the same string. A single private method walks a fixed series of
 * sections in order: dates, month-years, periods, business years, free text, the AskDepot, AskUser
 * and AskRep choices and their Id-based variants, plans, and finally field markers built for every
 * entry of _SigsStatic.SigRegistry. A section is skipped when its start marker is absent. It asks
 * for one value when only the start marker is present, and for a pair when its end marker is also
 * there. Cancelling any prompt stops the walk and returns false.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using MercatorApi;
using RennoRio.Interfaces;
using RennoRio._Dialogs;
using RennoRio.MovableControls.Interfaces;
using RennoRio.Sig;
using Dialogs2;

namespace RennoRio.Forms.Sig
{
    public partial class SigForm : RennoRio._BaseClasses.BaseForm, IFormForMovableControls, IEditMenuNew, IEditMenuDuplicate, IEditMenuDelete, IEditMenuNewDuplicateDelete
    {
        /// <summary>
        /// Returns true once every triggered section has been answered, and false as soon as a
        /// dialog returns null or the picker is not closed with OK. p_sql is passed by ref and
        /// changed section by section, so on false it can already hold the substitutions made
        /// before the cancelled prompt. p_sigFPlus is only read for its SecondaryText, which labels
        /// the free-text prompt.
        /// </summary>
        private bool ReplaceQueryPlaceholders(ref string p_sql, FilterEntry p_sigFPlus)
        {
            // Recuperation des données

            short nvision = 0;

            // The marker may carry one trailing digit. nvision keeps that digit, or 0 when there
            // is none, and is later handed to every FieldPickerForm.
            if(p_sql.Contains(StringPool.GetString(1627710)))
            {
                // Digits are tried from 0 upward and the first one found wins. Example: with the
                // marker followed by 3 in the text, the tests for 0, 1 and 2 fail and 3 matches.
                // nvision becomes 3, and every marker-plus-3 occurrence is turned back into the
                // bare marker.
                for(short i=0; i<=9; i++)
                {
                    if(p_sql.Contains(StringPool.GetString(1627710) + i.ToString()))
                    {
                        nvision = i;
                        // Replace acts on every occurrence of marker-plus-digit and removes only
                        // the digit, leaving the bare marker in place.
                        p_sql = p_sql.Replace(StringPool.GetString(1627710) + i.ToString(), StringPool.GetString(1627710));
                        break;
                    }
                }
            }

            string lstart;

            // lstart labels both the single and the paired free-text prompts. It takes the filter
            // entry's SecondaryText when that holds any text, otherwise a localised label chosen
            // through Iif_langue from Globals.Langue.
            if(!string.IsNullOrEmpty(p_sigFPlus.SecondaryText))
            {
                lstart = p_sigFPlus.SecondaryText;
            }
            else
            {
                lstart = _Divers.Iif_langue(Globals.Langue, "Date de début", "Start Date", "Start Date");
            }

            #region Date

            // In the date section, the first marker alone gets one date from AskDate. With the
            // second marker also present, AskDates supplies a start at index 0 and an end at index
            // 1. Dates are written through Api.DateTimeSqlString rather than wrapped in quotes
            // here.
            if(p_sql.IndexOf(StringPool.GetString(547720)) > -1)
            {
                if(p_sql.IndexOf(StringPool.GetString(547735)) == -1)
                {
                    DateTime[] ldates2;
                    ldates2 = Dialogs.AskDate(_Divers.Iif_langue(Globals.Langue, "Date", "Day", "Day"));
                    // A null result means the dialog was cancelled, and returning false here
                    // abandons all remaining sections; every later section handles null the same
                    // way.
                    if(ldates2 == null)
                    {
                        return false;
                    }
                    // Replace fills every occurrence of the marker, so one answer can feed the
                    // same marker several times in a query.
                    p_sql = p_sql.Replace(StringPool.GetString(547720), Api.DateTimeSqlString(ldates2[0]));
                }
                else
                {
                    DateTime[] ldates2;
                    ldates2 = Dialogs.AskDates(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1627752), "Start Date", "End Date"));
                    if(ldates2 == null)
                    {
                        return false;
                    }
                    p_sql = p_sql.Replace(StringPool.GetString(547720), Api.DateTimeSqlString(ldates2[0]));
                    p_sql = p_sql.Replace(StringPool.GetString(547735), Api.DateTimeSqlString(ldates2[1]));
                }
            }
            #endregion

            #region Mois/Année

            // The month-year section works the same way, but its dialogs return ready-made
            // strings. These are inserted exactly as given, without quotes or Api.UnquoteSql.
            if(p_sql.IndexOf(StringPool.GetString(1627789)) > -1)
            {
                if(p_sql.IndexOf(StringPool.GetString(1627804)) == -1)
                {
                    string lmois;
                    lmois = Dialogs.AskMonthYear(_Divers.Iif_langue(Globals.Langue, "Mois-Année", "Month/Year", "Month/Year"));
                    if(lmois == null)
                    {
                        return false;
                    }
                    p_sql = p_sql.Replace(StringPool.GetString(1627789), lmois);
                }
                else
                {
                    string[] lmois;
                    lmois = Dialogs.AskMonthYears(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1627752), "Start Date", "End Date"));
                    if(lmois == null)
                    {
                        return false;
                    }
                    p_sql = p_sql.Replace(StringPool.GetString(1627789), lmois[0]);
                    p_sql = p_sql.Replace(StringPool.GetString(1627804), lmois[1]);
                }
            }
            #endregion

            #region Planifié
            // In the period section, the answer's Id is inserted as returned and without quotes.
            // For a pair, element 0 fills the start marker and element 1 the end marker.
            if(p_sql.IndexOf(StringPool.GetString(1235313)) > -1)
            {
                if(p_sql.IndexOf(StringPool.GetString(414997)) == -1)
                {
                    DialogAskComboRet ldatesknac;
                    ldatesknac = Dialogs.AskPeriod(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1627752), "Start Date", "End Date"));
                    if(ldatesknac == null)
                    {
                        return false;
                    }
                    p_sql = p_sql.Replace(StringPool.GetString(1235313), ldatesknac.Id);
                }
                else
                {
                    DialogAskComboRet[] ldatesknac;
                    ldatesknac = Dialogs.AskPeriods(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1627752), "Start Date", "End Date"));
                    if(ldatesknac == null)
                    {
                        return false;
                    }
                    p_sql = p_sql.Replace(StringPool.GetString(1235313), ldatesknac[0].Id);
                    p_sql = p_sql.Replace(StringPool.GetString(414997), ldatesknac[1].Id);
                }
            }
            #endregion

            #region Exercice
            // In the business-year section, NumericId is inserted as a bare number, so the SQL
            // itself must supply any syntax around it.
            if(p_sql.IndexOf(StringPool.GetString(1627940)) > -1)
            {
                if(p_sql.IndexOf(StringPool.GetString(1627963)) == -1)
                {
                    DialogAskComboRet lexo;
                    lexo = Dialogs.AskExercice(_Divers.Iif_langue(Globals.Langue, "Exercice", "Business Year", "Business Year"));
                    if(lexo == null)
                    {
                        return false;
                    }
                    p_sql = p_sql.Replace(StringPool.GetString(1627940), lexo.NumericId.ToString());
                }
                else
                {
                    DialogAskComboRet[] lexo;
                    lexo = Dialogs.AskExercices(_Divers.Iif_langue(Globals.Langue, "Exercice", "Business Year", "Business Year"));
                    if(lexo == null)
                    {
                        return false;
                    }
                    p_sql = p_sql.Replace(StringPool.GetString(1627940), lexo[0].NumericId.ToString());
                    p_sql = p_sql.Replace(StringPool.GetString(1627963), lexo[1].NumericId.ToString());
                }
            }
            #endregion

            #region Recherche
            // In the free-text section, the typed text goes through Api.UnquoteSql and is wrapped
            // in single quotes, so it lands in the SQL as a string literal.
            if(p_sql.IndexOf(StringPool.GetString(1627986)) > -1)
            {
                if(p_sql.IndexOf(StringPool.GetString(1628003)) == -1)
                {
                    string lrechercher;
                    // Only a null return stops the walk. Any other string, including an empty one,
                    // becomes a quoted literal.
                    lrechercher = Dialogs.AskString(lstart, "", false, -1, true);
                    if(lrechercher == null)
                    {
                        return false;
                    }
                    p_sql = p_sql.Replace(StringPool.GetString(1627986), "'" + Api.UnquoteSql(lrechercher) + "'");
                }
                else
                {
                    string[] lrechercher;
                    lrechercher = Dialogs.AskStrings(lstart, "", "", false, -1, true);
                    if(lrechercher == null)
                    {
                        return false;
                    }
                    p_sql = p_sql.Replace(StringPool.GetString(1627986), "'" + Api.UnquoteSql(lrechercher[0]) + "'");
                    p_sql = p_sql.Replace(StringPool.GetString(1628003), "'" + Api.UnquoteSql(lrechercher[1]) + "'");
                }
            }
            #endregion

            // Dépôt

            #region Dépôt
            if(p_sql.IndexOf(StringPool.GetString(624617)) > -1)
            {
                // The AskDepot section inserts the quoted Lib of the chosen entry. The pair form
                // fills the start and end markers from elements 0 and 1.
                if(p_sql.IndexOf(StringPool.GetString(624634)) == -1)
                {
                    DialogAskComboRet ldepot;
                    ldepot = Dialogs.AskDepot(_Divers.Iif_langue(Globals.Langue, "Dépôt", "WH", "WH"));
                    if(ldepot == null)
                    {
                        return false;
                    }
                    p_sql = p_sql.Replace(StringPool.GetString(624617), "'" + Api.UnquoteSql(ldepot.Lib) + "'");
                }
                else
                {
                    DialogAskComboRet[] ldepot;
                    ldepot = Dialogs.AskDepots(_Divers.Iif_langue(Globals.Langue, "Dépôt", "WH", "WH"));
                    if(ldepot == null)
                    {
                        return false;
                    }
                    p_sql = p_sql.Replace(StringPool.GetString(624617), "'" + Api.UnquoteSql(ldepot[0].Lib) + "'");
                    p_sql = p_sql.Replace(StringPool.GetString(624634), "'" + Api.UnquoteSql(ldepot[1].Lib) + "'");
                }
            }
            #endregion

            #region User
            // The AskUser section follows the same pattern, inserting the quoted Lib of the chosen
            // entry or entries.
            if(p_sql.IndexOf(StringPool.GetString(1628151)) > -1)
            {
                if(p_sql.IndexOf(StringPool.GetString(1628166)) == -1)
                {
                    DialogAskComboRet luser;
                    luser = Dialogs.AskUser(_Divers.Iif_langue(Globals.Langue, "Utilisateur", "User", "User"));
                    if(luser == null)
                    {
                        return false;
                    }
                    p_sql = p_sql.Replace(StringPool.GetString(1628151), "'" + Api.UnquoteSql(luser.Lib) + "'");
                }
                else
                {
                    DialogAskComboRet[] luser;
                    luser = Dialogs.AskUsers(_Divers.Iif_langue(Globals.Langue, "Utilisateur", "User", "User"));
                    if(luser == null)
                    {
                        return false;
                    }
                    p_sql = p_sql.Replace(StringPool.GetString(1628151), "'" + Api.UnquoteSql(luser[0].Lib) + "'");
                    p_sql = p_sql.Replace(StringPool.GetString(1628166), "'" + Api.UnquoteSql(luser[1].Lib) + "'");
                }
            }
            #endregion

            #region rep

            // The AskRep section follows the same pattern, again with the quoted Lib of the chosen
            // entries.
            if(p_sql.IndexOf(StringPool.GetString(1628322)) > -1)
            {
                if(p_sql.IndexOf(StringPool.GetString(1628335)) == -1)
                {
                    DialogAskComboRet lrep;
                    lrep = Dialogs.AskRep(_Divers.Iif_langue(Globals.Langue, "Part", "REP", "REP"));
                    if(lrep == null)
                    {
                        return false;
                    }
                    p_sql = p_sql.Replace(StringPool.GetString(1628322), "'" + Api.UnquoteSql(lrep.Lib) + "'");
                }
                else
                {
                    DialogAskComboRet[] lrep;
                    lrep = Dialogs.AskReps(_Divers.Iif_langue(Globals.Langue, "Part", "REP", "REP"));
                    if(lrep == null)
                    {
                        return false;
                    }
                    p_sql = p_sql.Replace(StringPool.GetString(1628322), "'" + Api.UnquoteSql(lrep[0].Lib) + "'");
                    p_sql = p_sql.Replace(StringPool.GetString(1628335), "'" + Api.UnquoteSql(lrep[1].Lib) + "'");
                }
            }
            #endregion

            #region Sous état
            // This section reuses the AskDepot dialogs under its own markers, with " (Vide si
            // aucun)" appended to the prompt, and inserts the quoted Id instead of Lib.
            if(p_sql.IndexOf(StringPool.GetString(1628527)) > -1)
            {
                if(p_sql.IndexOf(StringPool.GetString(1628548)) == -1)
                {
                    DialogAskComboRet lsoustat;
                    lsoustat = Dialogs.AskDepot(_Divers.Iif_langue(Globals.Langue, "Dépôt", "WH", "WH") + " (Vide si aucun)");
                    if(lsoustat == null)
                    {
                        return false;
                    }
                    p_sql = p_sql.Replace(StringPool.GetString(1628527), "'" + Api.UnquoteSql(lsoustat.Id) + "'");
                }
                else
                {
                    DialogAskComboRet[] lsoustat;
                    lsoustat = Dialogs.AskDepots(_Divers.Iif_langue(Globals.Langue, "Dépôt", "WH", "WH") + " (Vide si aucun)");
                    if(lsoustat == null)
                    {
                        return false;
                    }
                    p_sql = p_sql.Replace(StringPool.GetString(1628527), "'" + Api.UnquoteSql(lsoustat[0].Id) + "'");
                    p_sql = p_sql.Replace(StringPool.GetString(1628548), "'" + Api.UnquoteSql(lsoustat[1].Id) + "'");
                }
            }
            #endregion

            #region Sous état utilisateur
            // This is the same as the previous section but uses the AskUser dialogs, again
            // inserting the quoted Id.
            if(p_sql.IndexOf(StringPool.GetString(1628580)) > -1)
            {
                if(p_sql.IndexOf(StringPool.GetString(1628599)) == -1)
                {
                    DialogAskComboRet lsoustatuser;
                    lsoustatuser = Dialogs.AskUser(_Divers.Iif_langue(Globals.Langue, "Utilisateur", "User", "User") + " (Vide si aucun)");
                    if(lsoustatuser == null)
                    {
                        return false;
                    }
                    p_sql = p_sql.Replace(StringPool.GetString(1628580), "'" + Api.UnquoteSql(lsoustatuser.Id) + "'");
                }
                else
                {
                    DialogAskComboRet[] lsoustatuser;
                    lsoustatuser = Dialogs.AskUsers(_Divers.Iif_langue(Globals.Langue, "Utilisateur", "User", "User") + " (Vide si aucun)");
                    if(lsoustatuser == null)
                    {
                        return false;
                    }
                    p_sql = p_sql.Replace(StringPool.GetString(1628580), "'" + Api.UnquoteSql(lsoustatuser[0].Id) + "'");
                    p_sql = p_sql.Replace(StringPool.GetString(1628599), "'" + Api.UnquoteSql(lsoustatuser[1].Id) + "'");
                }
            }
            #endregion

            #region sstatrep

            // This repeats the pattern with the AskRep dialogs, inserting the quoted Id.
            if(p_sql.IndexOf(StringPool.GetString(1628618)) > -1)
            {
                if(p_sql.IndexOf(StringPool.GetString(1628635)) == -1)
                {
                    DialogAskComboRet lsoustatrep;
                    lsoustatrep = Dialogs.AskRep(_Divers.Iif_langue(Globals.Langue, "Part", "REP", "REP") + " (Vide si aucun)");
                    if(lsoustatrep == null)
                    {
                        return false;
                    }
                    p_sql = p_sql.Replace(StringPool.GetString(1628618), "'" + Api.UnquoteSql(lsoustatrep.Id) + "'");
                }
                else
                {
                    DialogAskComboRet[] lsoustatrep;
                    lsoustatrep = Dialogs.AskReps(_Divers.Iif_langue(Globals.Langue, "Part", "REP", "REP") + " (Vide si aucun)");
                    if(lsoustatrep == null)
                    {
                        return false;
                    }
                    p_sql = p_sql.Replace(StringPool.GetString(1628618), "'" + Api.UnquoteSql(lsoustatrep[0].Id) + "'");
                    p_sql = p_sql.Replace(StringPool.GetString(1628635), "'" + Api.UnquoteSql(lsoustatrep[1].Id) + "'");
                }
            }
            #endregion

            #region Plan
            // Plan markers form a chain of up to four. Only the highest one present decides how
            // many values AskPlans asks for, tested from the fourth down to the first. Example:
            // with only the first and second markers in the text, the fourth and third tests fail,
            // AskPlans is called with 2, and elements 0 and 1 fill those two markers.
            if(p_sql.IndexOf(StringPool.GetString(1628652)) > -1)
            {
                DialogAskComboRet[] lplans;
                // The second argument is the number of plans requested, and the result is read
                // from index 0 up to that count minus one.
                lplans = Dialogs.AskPlans(_Divers.Iif_langue(Globals.Langue, "Plac?", "PLAN?", "PLAN?"), 4);
                if(lplans == null)
                {
                    return false;
                }
                // Each NumericId is converted to text and then quoted, so plan values enter the
                // SQL as string literals, unlike the bare business-year number.
                p_sql = p_sql.Replace(StringPool.GetString(1628860), "'" + Api.UnquoteSql(lplans[0].NumericId.ToString()) + "'");
                p_sql = p_sql.Replace(StringPool.GetString(1628875), "'" + Api.UnquoteSql(lplans[1].NumericId.ToString()) + "'");
                p_sql = p_sql.Replace(StringPool.GetString(1628890), "'" + Api.UnquoteSql(lplans[2].NumericId.ToString()) + "'");
                p_sql = p_sql.Replace(StringPool.GetString(1628652), "'" + Api.UnquoteSql(lplans[3].NumericId.ToString()) + "'");
            }
            else if(p_sql.IndexOf(StringPool.GetString(1628890)) > -1)
            {
                DialogAskComboRet[] lplans;
                lplans = Dialogs.AskPlans(_Divers.Iif_langue(Globals.Langue, "Plac?", "PLAN?", "PLAN?"), 3);
                if(lplans == null)
                {
                    return false;
                }
                p_sql = p_sql.Replace(StringPool.GetString(1628860), "'" + Api.UnquoteSql(lplans[0].NumericId.ToString()) + "'");
                p_sql = p_sql.Replace(StringPool.GetString(1628875), "'" + Api.UnquoteSql(lplans[1].NumericId.ToString()) + "'");
                p_sql = p_sql.Replace(StringPool.GetString(1628890), "'" + Api.UnquoteSql(lplans[2].NumericId.ToString()) + "'");
            }
            else if(p_sql.IndexOf(StringPool.GetString(1628875)) > -1)
            {
                DialogAskComboRet[] lplans;
                lplans = Dialogs.AskPlans(_Divers.Iif_langue(Globals.Langue, "Plac?", "PLAN?", "PLAN?"), 2);
                if(lplans == null)
                {
                    return false;
                }
                p_sql = p_sql.Replace(StringPool.GetString(1628860), "'" + Api.UnquoteSql(lplans[0].NumericId.ToString()) + "'");
                p_sql = p_sql.Replace(StringPool.GetString(1628875), "'" + Api.UnquoteSql(lplans[1].NumericId.ToString()) + "'");
            }
            else if(p_sql.IndexOf(StringPool.GetString(1628860)) > -1)
            {
                DialogAskComboRet[] lplans;
                lplans = Dialogs.AskPlans(_Divers.Iif_langue(Globals.Langue, "Plac?", "PLAN?", "PLAN?"), 1);
                if(lplans == null)
                {
                    return false;
                }
                p_sql = p_sql.Replace(StringPool.GetString(1628860), "'" + Api.UnquoteSql(lplans[0].NumericId.ToString()) + "'");
            }
            #endregion

            // For every registered entry, five tokens are built from its Letter1 and fixed
            // suffixes. Each token forms a start pattern and an optional end pattern, both wrapped
            // between a shared prefix and fixed suffix strings.
            foreach(SigBase item in _SigsStatic.SigRegistry)
            {
                // The tokens are tried in this array order, and each is passed to FieldPickerForm
                // together with its entry.
                string[] l = new string[5] { item.Letter1 + StringPool.GetString(716470), item.Letter1 + StringPool.GetString(1615346), item.Letter1 + StringPool.GetString(1615395), item.Letter1 + StringPool.GetString(1615417), item.Letter1 + StringPool.GetString(119699) };

                // Entries whose Module is _SigEnum.STOCK swap the fifth token for a fixed string
                // without Letter1, so that token is shared by all such entries. The first STOCK
                // entry that finds it and gets a confirmed pick replaces it, and later entries no
                // longer see it.
                if(item.Module == _SigEnum.STOCK)   // Etats édités dans MercatorStock
                {
                    l[4] = StringPool.GetString(119682);
                }

                foreach(string litem in l)
                {
                    // In the single form, the start pattern is present and its end pattern is not.
                    // The picker opens with true as its third argument, and only the start pattern
                    // is replaced, using SelectedPrimaryValue.
                    if(p_sql.IndexOf(StringPool.GetString(1628905) + litem + StringPool.GetString(1247462)) > -1)
                    {
                        if(p_sql.IndexOf(StringPool.GetString(1628905) + litem + StringPool.GetString(1318)) == -1)
                        {
                            // The using block disposes the picker whether it was confirmed or
                            // cancelled, including on the early return.
                            using(FieldPickerForm regle = new FieldPickerForm(item, litem, true, nvision))
                            {
                                // Closing the picker with anything but OK returns false, just like
                                // a cancelled dialog.
                                if(regle.ShowDialog(Globals.iw) == DialogResult.OK)
                                {
                                    p_sql = p_sql.Replace(StringPool.GetString(1628905) + litem + StringPool.GetString(1247462), "'" + Api.UnquoteSql(regle.SelectedPrimaryValue) + "'");

                                    // For _SigEnum.ANA entries, one more shared marker also
                                    // receives the picker's SelectedId as a bare number. Replace
                                    // fills every occurrence, so later ANA picks no longer find
                                    // that marker.
                                    if(item.Module == _SigEnum.ANA)
                                    {
                                        p_sql = p_sql.Replace(StringPool.GetString(1628920), regle.SelectedId.ToString());
                                    }
                                }
                                else
                                {
                                    return false;
                                }
                            }
                            // continue skips the paired test below for this token; after a
                            // confirmed pick the start pattern is gone in any case.
                            continue;
                        }
                    }
                    // In the paired form, both patterns are present. The picker opens with false,
                    // and the start and end patterns are filled from SelectedPrimaryValue and
                    // SelectedSecondaryValue. An end pattern without its start pattern is left
                    // untouched.
                    if(p_sql.IndexOf(StringPool.GetString(1628905) + litem + StringPool.GetString(1247462)) > -1)
                    {
                        if(p_sql.IndexOf(StringPool.GetString(1628905) + litem + StringPool.GetString(1318)) > -1)
                        {
                            using(FieldPickerForm regle = new FieldPickerForm(item, litem, false, nvision))
                            {
                                if(regle.ShowDialog(Globals.iw) == DialogResult.OK)
                                {
                                    p_sql = p_sql.Replace(StringPool.GetString(1628905) + litem + StringPool.GetString(1247462), "'" + Api.UnquoteSql(regle.SelectedPrimaryValue) + "'");
                                    p_sql = p_sql.Replace(StringPool.GetString(1628905) + litem + StringPool.GetString(1318), "'" + Api.UnquoteSql(regle.SelectedSecondaryValue) + "'");

                                    if(item.Module == _SigEnum.ANA)
                                    {
                                        p_sql = p_sql.Replace(StringPool.GetString(1628920), regle.SelectedId.ToString());
                                    }
                                }
                                else
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
            }
            // This is reached only when no prompt was cancelled. Markers whose section was never
            // triggered, such as a lone end marker, stay in p_sql unchanged.
            return true;
        }
    }
}

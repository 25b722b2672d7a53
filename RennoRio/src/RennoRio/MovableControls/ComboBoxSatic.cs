/*
 * Fills movable combo boxes or trees with selectable items and checks stored data against those
 * lists. QueryForList turns a control's Source and the module name into a query text: SQL, a
 * marker string that DoPopulateList compares against, or a delimited fixed list. DoPopulateList
 * runs, parses or caches that text, builds TorlevikComboItem values whose type follows the
 * control's Xtype, then sets DisplayMember, ValueMember and DataSource. State is shared through
 * the static ListIdBilanLuCombo cache and Tools.MovableStatic.dicoComboDataSources. CheckAllCombos
 * works only on combos already bound to a BindingList, reports rows it finds against the list, and
 * builds update statements for a prompt editor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Windows.Forms;

using MercatorApi;


namespace RennoRio.MovableControls
{
    /// <summary>
    /// Stateless apart from the static cache below and the shared dictionary in
    /// Tools.MovableStatic, so every form that populates combos through here sees the same cached
    /// lists.
    /// </summary>
    public static class ComboBoxSatic
    {
        /// <summary>
        /// Built once, on the first population whose query equals the marker checked in
        /// DoPopulateList; nothing in this class resets it, so later calls reuse the same items
        /// until the process ends. It stays null when the building query returns no DataSet, so the
        /// next call tries again.
        /// </summary>
        internal static List<RennoRio._BaseClasses.TorlevikComboItem> ListIdBilanLuCombo;

        #region Public Static Methods

        /// <summary>
        /// Resolves the control's query through QueryForList, then takes the first matching path:
        /// the cached marker list, a return with nothing bound, a fixed list, an in-memory table,
        /// or a database query. Several paths return early and leave the control's DataSource as it
        /// was. listParams may be null; a null list combined with a non-empty ParentField means the
        /// dependent control has no parent value yet, so it is not filled.
        /// </summary>
        public static void DoPopulateList(
            Interfaces.IVirtualComboOrTreeWinformOrPrirotra comboOrTree, 
            string Smodule, 
            List<MercatorApi.MercatorSqlParam> listParams)
        {
            // The current ParentField is passed by ref because QueryForList overwrites it only for
            // a few dependent sources; for every other source the value comes back unchanged and
            // is written back as it was.
            string parentField = comboOrTree.ParentField;
            // la variable parentField peut être renseignée par QueryForList
            string sqlQuery = QueryForList(Smodule, comboOrTree.Source, ref parentField);
            // Must be stored before the ParentField test further down, which relies on
            // QueryForList having set the dependency for sources such as the chained ones.
            comboOrTree.ParentField = parentField;

            // creation du combo des id de bilan
            if (sqlQuery == StringPool.GetString(1786834))
            {
                // The database is only read while the cache is empty; later calls skip straight to
                // binding a copy of the cached items.
                if (ListIdBilanLuCombo == null)
                {
                    // The query text is built by concatenation around the current language, so the
                    // cache holds labels in the language active at first use. A null DataSet
                    // leaves the control unbound and the cache null.
                    DataSet ds = Api.Zselect(Globals.RepData, StringPool.GetString(1786909) + Globals.Langue.ToString() + StringPool.GetString(1786938));
                    //
                    if (ds == null)
                        return;
                    // allonger les codes plus petits que le maximum
                    Api.TrimEndDataTable(ds.Tables[0]);
                    // Each code is prefixed with longueur - 1 copies of a pool string, so a row
                    // with length 3 gets two copies in front and a row with length 1 stays as it
                    // was.
                    foreach (DataRow r in ds.Tables[0].Rows)
                    {
                        // The length column drives both the padding here and the enabled test
                        // further down, so it is read as an int in both loops.
                        int longueur = Convert.ToInt32(r[StringPool.GetString(24437)]);
                        // The padded code replaces the stored code in the row, so the items built
                        // in the next loop show the padded form.
                        r[StringPool.GetString(23616)] = Api.Replicate(StringPool.GetString(525477), longueur - 1) + r[StringPool.GetString(23616)].ToString();
                    }
                    // ajouter en premiere position un élément vide
                    DataRow rblanche = ds.Tables[0].NewRow();
                    // The blank row gets length 0 and periodicity 0; because 0 equals 0 in the
                    // enabled test, the empty entry stays selectable.
                    rblanche[StringPool.GetString(4610)] = "";
                    // The code of the blank row stays empty, so its padding is never computed; the
                    // padding loop has already run before this row is inserted.
                    rblanche[StringPool.GetString(23616)] = "";
                    // Zero length keeps the blank row consistent with the enabled rule below.
                    rblanche[StringPool.GetString(24437)] = 0;
                    // Zero periodicity matches the zero length, so the blank entry is enabled.
                    rblanche[StringPool.GetString(1787210)] = 0;
                    //
                    if (ds.Tables[0].Rows.Count == 0)
                        ds.Tables[0].Rows.Add(rblanche);
                    else
                        ds.Tables[0].Rows.InsertAt(rblanche, 0);
                    // creation de la liste de bilans
                    ListIdBilanLuCombo = new List<RennoRio._BaseClasses.TorlevikComboItem>();
                    // One item per row, the blank row included; it is built from the padded code
                    // and the other text column of that row.
                    foreach (DataRow dataRow in ds.Tables[0].Rows)
                    {
                        // creation de l'element de la liste combo : code bilan et intitulé
                        RennoRio._BaseClasses.TorlevikComboItem item = new RennoRio._BaseClasses.TorlevikComboItem(dataRow[StringPool.GetString(23616)].ToString(), dataRow[StringPool.GetString(4610)].ToString());
                        // le bilan n'est sélectionnable que si les deux longueurs correspondent
                        int longueur = Convert.ToInt32(dataRow[StringPool.GetString(24437)]);
                        // Example: length 2 and periodicity 2 gives an enabled item, while length
                        // 1 and periodicity 2 gives a disabled one that is still shown.
                        int periodicity = Convert.ToInt32(dataRow[StringPool.GetString(1787210)]);
                        // Enabled is set per item; rows whose two values differ stay in the list
                        // but cannot be selected.
                        item.Enabled = (longueur == periodicity);
                        //
                        ListIdBilanLuCombo.Add(item);
                    }
                }
                //
                comboOrTree.ValueMember = StringPool.GetString(9708);
                // The members are set before DataSource, and they name properties of the item type
                // rather than table columns.
                comboOrTree.DisplayMember = StringPool.GetString(9685);
                // A new List is handed to each control, so controls do not share one list
                // instance, although they do share the item objects held by the cache.
                comboOrTree.DataSource = new List<_BaseClasses.TorlevikComboItem>(ListIdBilanLuCombo);
                // This path ends here, so the ParentField and parameter rules below do not apply
                // to it, and its List source is skipped later by CheckAllCombos, which only
                // accepts BindingList sources.
                return;
            }


            // if links defaultValue and ParentField links are set, needs a defaultValue...
            if (comboOrTree.ParentField != "" && listParams == null) return;

            // data source does not match anything, using alternate SqlQuery
            if (sqlQuery == "")
            {
                // A query that QueryForList does not map falls back to the control's own SqlQuery;
                // when both are empty sqlQuery stays "" and the bind block below is skipped
                // entirely.
                if (comboOrTree.SqlQuery != "" && comboOrTree.SqlQuery != null)
                    sqlQuery = comboOrTree.SqlQuery;
            }

            // Reached only when ParentField is empty or parameters were supplied, so a null list
            // here belongs to a control that depends on no other field.
            if (listParams == null)
            {
                // Even an empty parameter list is non-null from here on, so the parameter-count
                // tests below decide caching instead of null checks.
                listParams = new List<MercatorApi.MercatorSqlParam>();

                // The parameter is added only when the query text contains its name, so queries
                // without it run with an empty list and can be cached.
                if (sqlQuery.IndexOf(StringPool.GetString(717095)) > -1)
                {
                    // The blank char(10) value is what the in-memory table shortcut below looks
                    // for: one parameter with this name whose trimmed value is empty.
                    listParams.Add(new MercatorApi.MercatorSqlParam(StringPool.GetString(717095), "" , SqlDbType.Char, 10));
                }
            }
            //
            if (sqlQuery != "")
            {
                // This marker stops the method without binding anything, so the control keeps
                // whatever source it already had.
                if (sqlQuery == StringPool.GetString(1787231))
                {
                    return;
                }

                // QueryForList wraps every fixed list between these same two delimiters, so a
                // non-empty sField means sqlQuery holds a fixed list and an empty one means it is
                // a query or a marker.
                string sField = Api.StrExtract(sqlQuery, StringPool.GetString(1600207), StringPool.GetString(1600222));

                // A BindingList is used on every path below; CheckAllCombos skips any combo whose
                // DataSource is not a BindingList, so only these lists are checked.
                BindingList<RennoRio._BaseClasses.TorlevikComboItem> comboItems = new BindingList<RennoRio._BaseClasses.TorlevikComboItem>();

                // When true, the automatic blank first item below is left out, either because the
                // list adds its own blank (the exercise marker adds one with -999) or because a
                // blank entry is not wanted for that source.
                bool avecBlancDansLaListe = false;
                if (comboOrTree.Source == StringPool.GetString(308275) || comboOrTree.Source == StringPool.GetString(308296))
                {
                    // On a billing form with an engine, the blank is left out only when the
                    // engine's Type is 6; on any other form, or when the engine is null, it is
                    // always left out for these two sources.
                    if (Tools.MovableStatic.Form is RennoRio.Forms.Billing.BillingForm && ((RennoRio.Forms.Billing.BillingForm)Tools.MovableStatic.Form).BillingEngine != null)
                        avecBlancDansLaListe = ((RennoRio.Forms.Billing.BillingForm)Tools.MovableStatic.Form).BillingEngine.Type == 6;
                    else
                        avecBlancDansLaListe = true;
                }
                else if (comboOrTree.Source == StringPool.GetString(72293) && (Smodule.StartsWith(StringPool.GetString(113909)) || Smodule.StartsWith(StringPool.GetString(12802))))
                    avecBlancDansLaListe = true;
                else if (comboOrTree.Source == StringPool.GetString(138604) && (Smodule.StartsWith(StringPool.GetString(113909)) || Smodule.StartsWith(StringPool.GetString(12802))))
                    avecBlancDansLaListe = true;
                else if (comboOrTree.Source == StringPool.GetString(1697676) || comboOrTree.Source == StringPool.GetString(1786153))
                    avecBlancDansLaListe = true;

                // The blank item's value has the same type as the other values for that Xtype:
                // char gets "", smallint gets Int16 0 and tinyint gets Byte 0. Any other Xtype
                // gets no blank item at all.
                if (!avecBlancDansLaListe)
                {
                    //
                    //  chaine vide...
                    //
                    if (comboOrTree.Xtype == /*char*/175)
                        comboItems.Add(new RennoRio._BaseClasses.TorlevikComboItem("", ""));
                    else if (comboOrTree.Xtype == /*smallint*/52)
                        comboItems.Add(new RennoRio._BaseClasses.TorlevikComboItem("", (Int16)0));
                    else if (comboOrTree.Xtype == /*tinyint*/48)
                        comboItems.Add(new RennoRio._BaseClasses.TorlevikComboItem("", (Byte)0));
                }

                // The exercise marker reads Globals.ImmExercicesTable and runs no query; its own
                // blank entry carries -999 as an Int16, so it can be told apart from a real
                // exercise value.
                if (sqlQuery == StringPool.GetString(1787262))
                {
                    // Added after any Xtype blank; the sources that map to this marker set
                    // avecBlancDansLaListe, so in practice this is the only blank entry.
                    comboItems.Add(new RennoRio._BaseClasses.TorlevikComboItem("", Convert.ToInt16(-999)));
                    // Each value is converted to Int16 to match the -999 entry, so the ValueMember
                    // chosen later must be the integer member for these sources.
                    foreach (DataRow r in RennoRio.Globals.ImmExercicesTable.Rows)
                    {
                        comboItems.Add(new RennoRio._BaseClasses.TorlevikComboItem((r)[StringPool.GetString(23616)].ToString(), Convert.ToInt16((r)[StringPool.GetString(74378)])));
                    }
                }
                else if (sqlQuery == StringPool.GetString(1787357))
                {
                    // The period marker reads Globals.ImmPeriodesTable and converts each value to
                    // Byte; it adds no blank of its own, so only the Xtype blank can precede the
                    // periods.
                    foreach (DataRow r in RennoRio.Globals.ImmPeriodesTable.Rows)
                    {
                        comboItems.Add(new RennoRio._BaseClasses.TorlevikComboItem((r)[StringPool.GetString(23616)].ToString(), Convert.ToByte((r)[StringPool.GetString(74378)])));
                    }
                }
                //----
                else if (sField == "")
                {
                    // ds stays null unless the shortcut below supplies an empty table. Later
                    // blocks test ds for null to tell whether a query still has to run.
                    DataSet ds = null;
                    // Shortcut for a parameter that is still blank: when the only parameter is the
                    // one added above with an empty or space-padded value, the three parameterised
                    // queries are not run and an empty table with the expected columns takes their
                    // place. Zero rows then leave the combo with only the blank item.
                    if (listParams!=null && listParams.Count == 1 && listParams[0].pSql.ParameterName == StringPool.GetString(717095) && listParams[0].pSql.Value is string && ((string)listParams[0].pSql.Value).TrimEnd() == "")
                    {
                        if (sqlQuery == StringPool.GetString(1787450))
                        {
                            // Same column names as the query would return, so later code that
                            // reads these columns finds them even though the table has no rows.
                            ds = new DataSet();
                            ds.Tables.Add(new DataTable());
                            ds.Tables[0].Columns.Add(StringPool.GetString(23616), typeof(System.String));
                            ds.Tables[0].Columns.Add(StringPool.GetString(4610), typeof(System.String));
                        }
                        else if (sqlQuery == StringPool.GetString(1787588) || sqlQuery == StringPool.GetString(1787758))
                        {
                            // Both marker queries share this column layout.
                            ds = new DataSet();
                            ds.Tables.Add(new DataTable());
                            ds.Tables[0].Columns.Add(StringPool.GetString(17453), typeof(System.String));
                            ds.Tables[0].Columns.Add(StringPool.GetString(4610), typeof(System.String));
                        }
                    }
                    //
                    if (ds == null)
                    {
                        // Only results of parameterless queries are cached, because a query with
                        // parameter values can return different rows for the same text.
                        bool rememberResult = false;
                        //
                        if (listParams == null || listParams.Count == 0)
                        {
                            // A cached table is copied into a new DataSet, so trimming and
                            // inserting a blank row below change only the copy and not the
                            // dictionary entry.
                            if (Tools.MovableStatic.dicoComboDataSources != null)
                            {
                                // A dictionary lookup is skipped whenever the dictionary itself is
                                // null, and then every call queries again.
                                if (Tools.MovableStatic.dicoComboDataSources.ContainsKey(sqlQuery))
                                {
                                    ds = new DataSet();
                                    ds.Tables.Add(Tools.MovableStatic.dicoComboDataSources[sqlQuery].Copy());
                                }
                            }
                        }

                        if (ds == null)
                        {
                            // Tools.MovableStatic.dbConn is preferred when set; otherwise the
                            // query runs against Globals.RepData. Both branches apply the same
                            // caching rule.
                            if (Tools.MovableStatic.dbConn != null)
                            {
                                ds = Api.Zselect(Tools.MovableStatic.dbConn, sqlQuery, listParams);
                                if (listParams == null || listParams.Count == 0)
                                {
                                    if (Tools.MovableStatic.dicoComboDataSources != null)
                                    {
                                        rememberResult = true;
                                    }
                                }
                            }
                            else
                            {
                                ds = Api.Zselect(Globals.RepData, sqlQuery, listParams);
                                if (listParams == null || listParams.Count == 0)
                                {
                                    if (Tools.MovableStatic.dicoComboDataSources != null)
                                    {
                                        rememberResult = true;
                                    }
                                }
                            }
                        }

                        // A failed query leaves the control unbound and caches nothing.
                        if (ds == null)
                        {
                            return;
                        }

                        // Trimming happens before the copy is cached, so later reads from the
                        // dictionary already hold trimmed values.
                        Api.TrimEndDataTable(ds.Tables[0]);

                        // A copy is stored, so the blank row inserted below for one source never
                        // reaches the cache.
                        if (rememberResult)
                        {
                            // ajout dans le dictionnaire
                            Tools.MovableStatic.dicoComboDataSources.Add(sqlQuery, ds.Tables[0].Copy());
                        }
                        //
                        if (comboOrTree.Source == StringPool.GetString(978941))
                        {
                            // For this source an empty row, cleared by Api.DataRowResetContent, is
                            // placed first so the table itself carries a blank choice.
                            DataRow row = ds.Tables[0].NewRow();
                            Api.DataRowResetContent(row);

                            if (ds.Tables[0].Rows.Count == 0)
                                ds.Tables[0].Rows.Add(row);
                            else
                                ds.Tables[0].Rows.InsertAt(row, 0);
                        }

                        // These two sources bind the DataTable directly and return, so they skip
                        // the item list. Their sources are not BindingLists, and CheckAllCombos
                        // also lists one of them among the sources it excludes.
                        if (comboOrTree.Source == StringPool.GetString(152082) || comboOrTree.Source == StringPool.GetString(978941))
                        {
                            comboOrTree.ValueMember = StringPool.GetString(4610);
                            comboOrTree.DisplayMember = StringPool.GetString(17453);
                            comboOrTree.DataSource = ds.Tables[0];
                            return;
                        }
                    }

                    // j is the 1-based row position. It is used as the value when no numeric
                    // second column exists: the third row gets 3, and the blank item is not
                    // counted.
                    Int16 j = 1;
                    // For the in-memory shortcut this loop runs zero times, leaving only the blank
                    // item.
                    foreach (DataRow r in ds.Tables[0].Rows)
                    {
                        // Branch order matters. tinyint is tested before the general numeric case
                        // so its values are Bytes; a numeric second column supplies the value, and
                        // otherwise the position does. For a text Xtype, a second column gives a
                        // text value and a single column uses the shown text as the value.
                        // Example: rows ("Open",1),("Closed",2) with a smallint Xtype give values
                        // 1 and 2.
                        if (comboOrTree.Xtype == /*tinyint*/48 && ds.Tables[0].Columns.Count >= 2 && Api.TypeIsNumeric(ds.Tables[0].Columns[1].DataType))
                        {
                            // la 2e colonne numérique fait office de data
                            comboItems.Add(new RennoRio._BaseClasses.TorlevikComboItem(r[0].ToString(), Convert.ToByte(r[1])));
                        }
                        else if (comboOrTree.Xtype == /*tinyint*/48)
                        {
                            // c'est un type de colonne byte : charger un byte
                            comboItems.Add(new RennoRio._BaseClasses.TorlevikComboItem(r[0].ToString(), (Byte)j));
                        }
                        else if (Api.IsXtypeNumeric(comboOrTree.Xtype) && ds.Tables[0].Columns.Count >= 2 && Api.TypeIsNumeric(ds.Tables[0].Columns[1].DataType))
                        {
                            // la 2e colonne numérique fait office de data
                            comboItems.Add(new RennoRio._BaseClasses.TorlevikComboItem(r[0].ToString(), Convert.ToInt16(r[1])));
                        }
                        else if (Api.IsXtypeNumeric(comboOrTree.Xtype))
                        {
                            // c'est un type de colonne int16 : charger un int16
                            comboItems.Add(new RennoRio._BaseClasses.TorlevikComboItem(r[0].ToString(), j));
                        }
                        else if (ds.Tables[0].Columns.Count >= 2)
                        {
                            // 2 colonnes retournées -> ID texte
                            comboItems.Add(new RennoRio._BaseClasses.TorlevikComboItem(r[0].ToString(), r[1].ToString()));
                        }
                        else
                        {
                            // c'est un type de colonne string : charger un string
                            comboItems.Add(new RennoRio._BaseClasses.TorlevikComboItem(r[0].ToString(), r[0].ToString()));
                        }

                        // Int16 arithmetic; the Byte branch casts j, so position values there only
                        // stay distinct for up to 255 rows.
                        j += 1;
                    }
                    // For modules with this prefix and these two sources, one extra item with a
                    // localized label and a pool-string value is appended after all query rows.
                    if (Smodule.StartsWith(StringPool.GetString(736143)))
                    {
                        if (comboOrTree.Source == StringPool.GetString(285126) || comboOrTree.Source == StringPool.GetString(285107))
                        {
                            string Intitule_EVENEMENT = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1430235), StringPool.GetString(1430246), StringPool.GetString(1430261));
                            comboItems.Add(new RennoRio._BaseClasses.TorlevikComboItem(Intitule_EVENEMENT, StringPool.GetString(1947)));
                        }
                    }
                }
                else if (sField.IndexOf(StringPool.GetString(758268)) == -1)
                {
                    // Comma-separated fixed list. With a numeric Xtype the values are positions,
                    // so "A,B,C" gives A=1, B=2, C=3; with a text Xtype each entry is its own
                    // value. Entries are not trimmed, so spaces after commas stay in both text and
                    // value.
                    Int16 j = 1;
                    string[] tmp = sField.Split(',');

                    foreach (string s in tmp)
                    {
                        if (Api.IsXtypeNumeric(comboOrTree.Xtype))
                        {
                            comboItems.Add(new RennoRio._BaseClasses.TorlevikComboItem(s, j));
                            j += 1;
                        }
                        else
                        {
                            comboItems.Add(new RennoRio._BaseClasses.TorlevikComboItem(s, s));
                        }
                    }

                    // At or above version 830, four entries are inserted at index 5. Inserting k =
                    // 5, 4, 3, 2 each at index 5 pushes the earlier ones down, so positions 5 to 8
                    // end up holding 2, 3, 4, 5 with values 32 to 35. The list must already hold
                    // at least five items, and index 5 counts the blank item whenever one was
                    // added.
                    if (comboOrTree.Source == StringPool.GetString(308275) && Globals.VersionNumber >= 830)
                    {
                        for (Int16 k = 5; k >= 2; k--)
                        {
                            comboItems.Insert(5, new RennoRio._BaseClasses.TorlevikComboItem(k.ToString() + StringPool.GetString(5243) + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1787924), StringPool.GetString(1787935), StringPool.GetString(1787946)), Convert.ToInt16(k + 30)));
                        }
                    }
                }
                else
                {
                    // The third format has pairs marked by two delimiter pairs. The j-th match of
                    // the first pair is the value (s1) and the j-th match of the second pair is
                    // the text (s2). The loop stops at the first empty value, so an empty value in
                    // the middle ends the list there.
                    int j = 1;
                    string s1 = Api.StrExtract(sField, StringPool.GetString(758268), StringPool.GetString(1360356), j);
                    string s2 = Api.StrExtract(sField, StringPool.GetString(1360373), StringPool.GetString(758314), j);
                    while (s1 != "")
                    {
                        comboItems.Add(new RennoRio._BaseClasses.TorlevikComboItem(s2, s1));
                        // Both extractions advance together with j, so the value and the text
                        // always come from the same pair index.
                        j += 1;
                        s1 = Api.StrExtract(sField, StringPool.GetString(758268), StringPool.GetString(1360356), j);
                        s2 = Api.StrExtract(sField, StringPool.GetString(1360373), StringPool.GetString(758314), j);
                    }


                }
                // Assigned only when it differs from the current setting; every path through here
                // uses the same display member.
                if (comboOrTree.DisplayMember != StringPool.GetString(9685))
                    comboOrTree.DisplayMember = StringPool.GetString(9685);
                // The value member follows Xtype: tinyint uses the byte member, non-numeric uses
                // the text id member, and other numeric types use the integer member.
                // CheckAllCombos switches on these same three names to choose which item property
                // it uploads.
                if (comboOrTree.Xtype == /*tinyint*/48)
                {
                    if (comboOrTree.ValueMember != StringPool.GetString(703053))
                        comboOrTree.ValueMember = StringPool.GetString(703053);
                }
                else if (!Api.IsXtypeNumeric(comboOrTree.Xtype))
                {
                    // ce combo a des data en texte
                    if (comboOrTree.ValueMember != StringPool.GetString(9708))
                        comboOrTree.ValueMember = StringPool.GetString(9708);
                }

                else if (comboOrTree.ValueMember != StringPool.GetString(10197))
                {
                    // ce combo a des data en entiers, dynamique ou sur liste fixe
                    comboOrTree.ValueMember = StringPool.GetString(10197);
                }

                // Bound last, after both members are set; this BindingList is what CheckAllCombos
                // later reads back from the control.
                comboOrTree.DataSource = comboItems;
            }

        }

        /// <summary>
        /// Overload for callers that do not need the parent field, which is discarded.
        /// </summary>
        public static string QueryForList(string module, string Source)
        {
            // The ref target is a local, so any parent field that QueryForList assigns is lost.
            string unusedParentField = "";
            return QueryForList(module, Source, ref unusedParentField);
        }
        //
        public static string QueryForList(string module, string Source, ref string parentField)
        {
            // "" is returned when no branch matches, and DoPopulateList then falls back to the
            // control's own SqlQuery. Branches are tested in order and the first match wins: for
            // example, the source tested against a module prefix near the list wrappers is caught
            // by the earlier branch for that module and by the later branch for the rest. module
            // must be non-empty, because many tests take its first character.
            string sqlQuery = "";

            // Source must be exactly six characters, start with the module's first letter plus a
            // pool string, and end in a digit; that digit is inserted into the query, so a Source
            // ending in 3 puts "3" into the text.
            if (Source.StartsWith(module.Substring(0, 1) + StringPool.GetString(1462043)) && Source.Length == 6 && Api.IsNumeric(Source.Substring(5, 1)))
            {
                // The module name goes into the query after one pool substring is replaced inside
                // it.
                sqlQuery = StringPool.GetString(1787959) + module.Replace(StringPool.GetString(138199), StringPool.GetString(1463514)) + StringPool.GetString(1788000) + Source.Substring(5, 1) + StringPool.GetString(672824);
            }
            else if (Source == module.Substring(0, 1) + StringPool.GetString(1788043))
            {
                // Matched on the module's first letter plus a fixed suffix, so the same source
                // name maps differently under modules that start with other letters.
                sqlQuery = StringPool.GetString(1788060);
            }
            else if (Source == module.Substring(0, 1) + StringPool.GetString(1788169) || Source == StringPool.GetString(138754))
            {
                // Either the module-prefixed name or one plain source name selects the same query.
                sqlQuery = StringPool.GetString(1788184);
            }
            else if ((Source == module.Substring(0, 1) + StringPool.GetString(1788275) || Source == module.Substring(0, 1) + StringPool.GetString(1788292) || Source == StringPool.GetString(138604)) && !module.StartsWith(StringPool.GetString(735832)))
            {
                // Skipped for modules with the excluded prefix; for those modules the plain source
                // falls through to the user-based branch near the end.
                sqlQuery = StringPool.GetString(1788311);
            }
            else if (Source == module.Substring(0, 1) + StringPool.GetString(1788438) || Source == StringPool.GetString(307636))
            {
                // The current language is concatenated into the query text.
                sqlQuery = StringPool.GetString(1788453) + Globals.Langue.ToString() + StringPool.GetString(1788484);
            }
            else if (Source == module.Substring(0, 1) + StringPool.GetString(1788559))
            {
                sqlQuery = StringPool.GetString(1788574);
            }
            else if (Source == StringPool.GetString(152082))
            {
                // This source maps to a query, and DoPopulateList binds its result as a DataTable
                // rather than as items.
                sqlQuery = StringPool.GetString(1788671);
            }
            else if (Source == module.Substring(0, 1) + StringPool.GetString(1788790) || module.StartsWith(StringPool.GetString(113909)) && Source == StringPool.GetString(184027))
            {
                // `&&` binds tighter than `||`, so the plain source name only matches for modules
                // with the given prefix, while the module-prefixed name matches under any module.
                sqlQuery = StringPool.GetString(1788803);
            }
            else if (Source == module.Substring(0, 1) + StringPool.GetString(810951))
            {
                // The full module name is placed inside the query text.
                sqlQuery = StringPool.GetString(1788898) + module + StringPool.GetString(1789090);
            }
            else if (Source == StringPool.GetString(978941))
            {
                // This is the head of a chain of dependent sources. Its result is bound as a
                // DataTable with an inserted blank row.
                sqlQuery = StringPool.GetString(1789121);
            }
            else if (Source == StringPool.GetString(978973))
            {
                // Second link of the chain: the marker it returns is handled by the in-memory
                // shortcut, and parentField points to the head source, so the combo stays empty
                // until a parent value is supplied.
                sqlQuery = StringPool.GetString(1787758);
                parentField = StringPool.GetString(978941);
            }
            else if (Source == StringPool.GetString(979039))
            {
                // Third link of the chain: its parent is the second source, giving the order head,
                // then second, then third.
                sqlQuery = StringPool.GetString(1787588);
                parentField = StringPool.GetString(978973);
            }
            else if (Source.StartsWith(StringPool.GetString(979146)) && Source.Length == 9 && Api.IsNumeric(Source.Substring(8, 1)))
            {
                // Nine-character source ending in a digit; the digit is not used in the query.
                sqlQuery = StringPool.GetString(1789293);
            }
            else if (Source.StartsWith(StringPool.GetString(979226)) && Source.Length == 10 && Api.IsNumeric(Source.Substring(9, 1)))
            {
                // Ten-character dependent source; its parent is the other prefix plus the same
                // final digit, so digit 4 ties it to the matching source ending in 4.
                sqlQuery = StringPool.GetString(1787450);
                parentField = StringPool.GetString(979146) + Source.Substring(9, 1);
            }
            else if (Source.StartsWith(StringPool.GetString(1786684)) && Source.Length == 10 && Api.IsNumeric(Source.Substring(9, 1)))
            {
                // A localized fragment is built, then inserted three times with different
                // replacements. string.Format then fills placeholders 0 to 4 with the language, a
                // parameter value, the digit from Source and two localized labels, so the composed
                // text may only use those placeholders and must double any literal braces.
                String cCatVal_Titre = StringPool.GetString(1789388);
                String sTypeCP = cCatVal_Titre;
                // One suffix per known language; any other language takes the default suffix.
                switch (Globals.Langue)
                {
                    case MercatorApi.ApiLangues.F:
                        sTypeCP += StringPool.GetString(1789832);
                        break;
                    case MercatorApi.ApiLangues.E:
                        sTypeCP += StringPool.GetString(1789700);
                        break;
                    case MercatorApi.ApiLangues.N:
                        sTypeCP += StringPool.GetString(1789566);
                        break;
                    default:
                        sTypeCP += StringPool.GetString(1789968);
                        break;
                }
                sTypeCP += StringPool.GetString(1790095);
                sqlQuery = StringPool.GetString(1790315) + sTypeCP.Replace(StringPool.GetString(1790543), StringPool.GetString(81429))
                    + StringPool.GetString(1790566) + sTypeCP.Replace(StringPool.GetString(1790543), StringPool.GetString(10191)).Replace(StringPool.GetString(1790768), StringPool.GetString(1790789))
                    + StringPool.GetString(1790822) + sTypeCP.Replace(StringPool.GetString(1790543), StringPool.GetString(2627)).Replace(StringPool.GetString(1790768), StringPool.GetString(1790915))
                    + StringPool.GetString(1790948);
                sqlQuery = string.Format(sqlQuery,
                    Globals.Langue,
                    Globals.ParamsMap[StringPool.GetString(27538)],
                    Source.Substring(9, 1),
                    StringPool.GetString(9625) + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1791098), StringPool.GetString(1791115), StringPool.GetString(1791134)),
                    StringPool.GetString(9625) + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1245204), StringPool.GetString(1791153), StringPool.GetString(1791174)));
            }
            else if (Source == StringPool.GetString(32293) || Source == StringPool.GetString(32650))
            {
                // The third format argument depends on Source's prefix. parentField becomes
                // Source's first character plus a pool string, so each of the two sources depends
                // on its own parent field.
                sqlQuery = string.Format(StringPool.GetString(1791187), Globals.Langue, Globals.ParamsMap[StringPool.GetString(27538)], Source.StartsWith(StringPool.GetString(29574)) ? StringPool.GetString(81429) : StringPool.GetString(10191));
                parentField = Source.Substring(0, 1) + StringPool.GetString(984025);
            }
            else if (Source == StringPool.GetString(1791745) || module.Substring(0, 1) == StringPool.GetString(113909) && Source == StringPool.GetString(151878))
            {
                // Matched either by the explicit source or by the shared source when the module's
                // first letter equals the pool string.
                sqlQuery = StringPool.GetString(1791766);
            }
            else if (Source == StringPool.GetString(1791934) || module.Substring(0, 1) == StringPool.GetString(12802) && Source == StringPool.GetString(151878))
            {
                // Same shape as the previous branch, with a different module letter and query.
                sqlQuery = StringPool.GetString(1791955);
            }
            else if (Source == StringPool.GetString(1542901))
            {
                // Each of these two sources has a query of its own.
                sqlQuery = StringPool.GetString(1792123);
            }
            else if (Source == StringPool.GetString(1542920))
            {
                sqlQuery = StringPool.GetString(1792293);
            }
            else if (Source == StringPool.GetString(1792463) || Source == StringPool.GetString(299925) || Source == StringPool.GetString(300005) || Source == StringPool.GetString(210810))
            {
                // Four source names share one query.
                sqlQuery = StringPool.GetString(1792478);
            }
            else if (Source == StringPool.GetString(1792630) || Source == StringPool.GetString(1792645) || Source == StringPool.GetString(548285))
            {
                // The language is filled into placeholder 0.
                sqlQuery = string.Format(StringPool.GetString(1792660), Globals.Langue);
            }
            else if (Source == StringPool.GetString(1792761) || Source == StringPool.GetString(1792778) || Source == StringPool.GetString(548296))
            {
                // Same shape as the previous branch, with other sources and another query.
                sqlQuery = string.Format(StringPool.GetString(1792795), Globals.Langue);
            }
            else if (Source == StringPool.GetString(548270))
            {
                // Query text concatenated from fixed parts and four-way localized labels, one
                // label per language.
                sqlQuery = StringPool.GetString(1375273)
                    + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1792933), StringPool.GetString(1792968), StringPool.GetString(1793001), StringPool.GetString(1793032))
                    + StringPool.GetString(1793061)
                    + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1793126), StringPool.GetString(1793175), StringPool.GetString(1793194), StringPool.GetString(1793229))
                    + StringPool.GetString(1793280)
                    + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1793345), StringPool.GetString(1793390), StringPool.GetString(1793423), StringPool.GetString(1793464))
                    + StringPool.GetString(1793507)
                    + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1793572), StringPool.GetString(1793641), StringPool.GetString(1793722), StringPool.GetString(1793787))
                    + StringPool.GetString(1793840)
                    + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1793905), StringPool.GetString(1793976), StringPool.GetString(1794045), StringPool.GetString(1794106))
                    + StringPool.GetString(1794159)
                    + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1794224), StringPool.GetString(1794299), StringPool.GetString(1794334), StringPool.GetString(1794423))
                    + StringPool.GetString(1794466)
                    + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1794531), StringPool.GetString(1794568), StringPool.GetString(1794631), StringPool.GetString(1794694))
                    + StringPool.GetString(1794763)
                    + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1794828), StringPool.GetString(1794867), StringPool.GetString(1794908), StringPool.GetString(1794951))
                    + StringPool.GetString(1794992);
            }
            else if (Globals.VersionNumber >= 850 && (Source == StringPool.GetString(1795059) || Source == StringPool.GetString(1795074) || Source == StringPool.GetString(1795093)))
            {
                // At or above version 850, the query text comes from
                // IstatDataForm.BuildInstructionsText.
                sqlQuery = RennoRio.Forms.Istat.IstatDataForm.BuildInstructionsText();
            }
            else if (Source == StringPool.GetString(1060153))
            {
                sqlQuery = StringPool.GetString(1795112);
            }
            else if (Source == StringPool.GetString(1795292) || Source == StringPool.GetString(1795307))
            {
                // The configured debit and credit signs are concatenated into the query.
                sqlQuery = StringPool.GetString(1375273) + Globals.DebitSign + StringPool.GetString(1795322) + Globals.CreditSign + StringPool.GetString(1795385);
            }
            else if (Source == StringPool.GetString(1106488) || Source == StringPool.GetString(1795450) || Source == StringPool.GetString(1795467))
            {
                // From here on, most branches return fixed lists wrapped in the same delimiters
                // DoPopulateList uses to extract sField.
                sqlQuery = StringPool.GetString(1600207) + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1795484), StringPool.GetString(1795622), StringPool.GetString(1795711), StringPool.GetString(1795861)) + StringPool.GetString(1600222);
            }
            else if (Source == StringPool.GetString(1056353))
            {
                sqlQuery = StringPool.GetString(1600207) + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1795954), StringPool.GetString(1796104), StringPool.GetString(1796217), StringPool.GetString(1796361)) + StringPool.GetString(1600222);
            }
            else if (Source == StringPool.GetString(1796491))
            {
                sqlQuery = StringPool.GetString(1600207) + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1796500), StringPool.GetString(1796828), StringPool.GetString(1797066), StringPool.GetString(1797302)) + StringPool.GetString(1600222);
            }
            else if (Source == StringPool.GetString(1797580))
            {
                sqlQuery = StringPool.GetString(1600207) + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1797589), StringPool.GetString(1797977), StringPool.GetString(1798263), StringPool.GetString(1798555)) + StringPool.GetString(1600222);
            }
            else if (Source == StringPool.GetString(1798897) || Source == StringPool.GetString(1798914) || Source == StringPool.GetString(1798931) || Source == StringPool.GetString(1411802) || Source == StringPool.GetString(72293) && module.StartsWith(StringPool.GetString(113909)))
            {
                // `&&` binds tighter than `||`: the last source only matches here for modules with
                // the given prefix, and for other modules it falls to the next branch.
                sqlQuery = StringPool.GetString(1600207) + Api.Iif_langue(Globals.Langue, StringPool.GetString(1798948), StringPool.GetString(1799073), StringPool.GetString(1799194), StringPool.GetString(1799332)) + StringPool.GetString(1600222);
            }
            else if (Source == StringPool.GetString(1411819) || Source == StringPool.GetString(72293))
            {
                // Catches the shared source for modules that the previous branch did not take.
                sqlQuery = StringPool.GetString(1600207) + Api.Iif_langue(Globals.Langue, StringPool.GetString(1170756), StringPool.GetString(1170859), StringPool.GetString(1170954), StringPool.GetString(1171061)) + StringPool.GetString(1600222);
            }
            else if (Source == StringPool.GetString(1799451))
            {
                sqlQuery = StringPool.GetString(1600207) + Api.Iif_langue(Globals.Langue, StringPool.GetString(1799464), StringPool.GetString(1799553), StringPool.GetString(1799620), StringPool.GetString(1799693)) + StringPool.GetString(1600222);
            }
            else if (Source == StringPool.GetString(140212))
            {
                sqlQuery = StringPool.GetString(1600207) + Api.Iif_langue(Globals.Langue, StringPool.GetString(1799764), StringPool.GetString(1799805), StringPool.GetString(1799840), StringPool.GetString(1799881)) + StringPool.GetString(1600222);
            }
            else if (Source == StringPool.GetString(1799920))
            {
                sqlQuery = StringPool.GetString(1600207) + Api.Iif_langue(Globals.Langue, StringPool.GetString(1799937), StringPool.GetString(1799982), StringPool.GetString(1800023), StringPool.GetString(1800070)) + StringPool.GetString(1600222);
            }
            else if (Source == StringPool.GetString(1697712) || Source == StringPool.GetString(1800115) && Globals.PeridocityCpta == PeriodicityEnum.Monthly)
            {
                // Matches the first source alone, or the second source only when the accounting
                // periodicity is Monthly.
                sqlQuery = StringPool.GetString(1600207) + Api.Iif_langue(Globals.Langue, StringPool.GetString(1800132), StringPool.GetString(1800253), StringPool.GetString(1800344), StringPool.GetString(1800469)) + StringPool.GetString(1600222);
            }
            else if (Source == StringPool.GetString(1800115) && Globals.PeridocityCpta == PeriodicityEnum.T)
            {
                // The second source under the other periodicity gets a different list; under any
                // other periodicity it matches no branch and returns "".
                sqlQuery = StringPool.GetString(1600207) + Api.Iif_langue(Globals.Langue, StringPool.GetString(1800586), StringPool.GetString(1800661), StringPool.GetString(1800716), StringPool.GetString(1800785)) + StringPool.GetString(1600222);
            }
            else if (Source == StringPool.GetString(1696994))
            {
                sqlQuery = StringPool.GetString(1600207) + Api.Iif_langue(Globals.Langue, StringPool.GetString(1800856), StringPool.GetString(1800925), StringPool.GetString(1800978), StringPool.GetString(1801031)) + StringPool.GetString(1600222);
            }
            else if (Source == StringPool.GetString(1801094))
            {
                sqlQuery = StringPool.GetString(1600207) + Api.Iif_langue(Globals.Langue, StringPool.GetString(1801115), StringPool.GetString(1801164), StringPool.GetString(1801195), StringPool.GetString(1801226)) + StringPool.GetString(1600222);
            }
            else if (Source.StartsWith(StringPool.GetString(1801269)) && Source.Length == 6 && Api.IsNumeric(Source.Substring(5, 1)))
            {
                // Six-character source with a given prefix and a final digit; every digit gets the
                // same list.
                sqlQuery = StringPool.GetString(1600207) + Api.Iif_langue(Globals.Langue, StringPool.GetString(1801280), StringPool.GetString(1801339), StringPool.GetString(1801394), StringPool.GetString(1801463)) + StringPool.GetString(1600222);
            }
            else if (Source == module.Substring(0, 1) + StringPool.GetString(209441) || Source == StringPool.GetString(209428))
            {
                // la langue courante en premier, puis les autres
                sqlQuery = StringPool.GetString(1600207) + Globals.Langue.ToString();
                // The current language comes first, followed by the other enum members in the
                // order Enum.GetValues returns them, each preceded by the separator.
                foreach (MercatorApi.ApiLangues langue in Enum.GetValues(typeof(MercatorApi.ApiLangues)))
                {
                    if (langue != Globals.Langue)
                        sqlQuery = sqlQuery + StringPool.GetString(1283) + langue.ToString();
                }
                // The closing delimiter is added after the loop, so the list is always well
                // formed.
                sqlQuery += StringPool.GetString(1600222);
            }
            else if (Source == StringPool.GetString(1693274))
            {
                // Reads up to nine ParamsMap entries, keyed by a prefix plus 1 to 9. A separator
                // goes before every entry after the first position, and missing keys add nothing.
                sqlQuery = StringPool.GetString(1600207);
                for (int i = 1; i <= 9; i++)
                {
                    if (Globals.ParamsMap.ContainsKey(StringPool.GetString(60348) + i.ToString()))
                        sqlQuery = sqlQuery + (i > 1 ? StringPool.GetString(1283) : "") + Globals.ParamsMap[StringPool.GetString(60348) + i.ToString()];
                }
                // Removes one character per pass while the text ends with the separator. An empty
                // value at the last present key would otherwise leave a trailing separator.
                while (sqlQuery.EndsWith(StringPool.GetString(1283)))
                    sqlQuery = sqlQuery.Substring(0, sqlQuery.Length - 1);
                sqlQuery += StringPool.GetString(1600222);
            }
            else if ((Source == StringPool.GetString(1785952) || Source == StringPool.GetString(1801522) || Source == StringPool.GetString(1801543)) && Globals.Params[StringPool.GetString(249840)] == StringPool.GetString(361300))
            {
                // This marker sends DoPopulateList to the cached list with enabled and disabled
                // entries; it only applies when the given Params entry equals the pool value.
                sqlQuery = StringPool.GetString(1786834);
            }
            else if (Source == StringPool.GetString(142897))
            {
                sqlQuery = StringPool.GetString(1786307);
            }
            else if (Source == StringPool.GetString(33641))
            {
                sqlQuery = StringPool.GetString(1786402);
            }
            else if (Source == StringPool.GetString(308224) && !module.StartsWith(StringPool.GetString(113909)) && !module.StartsWith(StringPool.GetString(12802)))
            {
                sqlQuery = StringPool.GetString(1786552);
            }
            else if (Source == StringPool.GetString(1697676) || Source == StringPool.GetString(1786153))
            {
                // Exercise marker, filled from Globals.ImmExercicesTable instead of the database.
                sqlQuery = StringPool.GetString(1787262);
            }
            else if (Source == StringPool.GetString(1697693))
            {
                // Period marker, filled from Globals.ImmPeriodesTable.
                sqlQuery = StringPool.GetString(1787357);
            }
            else if (Source == module.Substring(0, 1) + StringPool.GetString(1765648))
            {
                // Fixed query text with three localized labels concatenated in.
                sqlQuery = StringPool.GetString(1375273)
                    + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1771751), StringPool.GetString(1771760), StringPool.GetString(1771767))
                    + StringPool.GetString(1801564)
                    + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1771778), StringPool.GetString(1771785), StringPool.GetString(1771792))
                    + StringPool.GetString(1801627)
                    + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1649243), StringPool.GetString(1649260), StringPool.GetString(1649060))
                    + StringPool.GetString(1801690);
            }
            else if (Source == StringPool.GetString(238629))
            {
                // liste des champs numériques de la fiche client
                StringBuilder fields = new StringBuilder();
                // Lists the numeric fields of the client record, in FieldList order, except the
                // excluded keys and any key with the excluded prefix.
                RennoRio.Sig.SigBase sig = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.CLI);
                foreach (KeyValuePair<string, RennoRio.Sig.Tools.FieldDescriptor> field in sig.FieldList)
                {
                    if (field.Value.IsNumeric
                        && field.Key != StringPool.GetString(1801755)
                        && field.Key != StringPool.GetString(1411802)
                        && field.Key != StringPool.GetString(1801776)
                        && field.Key != StringPool.GetString(1801791)
                        && field.Key != StringPool.GetString(1801808)
                        && field.Key != StringPool.GetString(1413847)
                        && field.Key != StringPool.GetString(1801827)
                        && field.Key != StringPool.GetString(527024)
                        && field.Key != StringPool.GetString(1801844)
                        && field.Key != StringPool.GetString(215361)
                        && field.Key != StringPool.GetString(1801867)
                        && field.Key != StringPool.GetString(1801888)
                        && field.Key != StringPool.GetString(527009)
                        && field.Key != StringPool.GetString(1801905)
                        && field.Key != StringPool.GetString(1801926)
                        && field.Key != StringPool.GetString(1801937)
                        && !field.Key.StartsWith(StringPool.GetString(1518865)))
                    {
                        // The separator is added only once text exists, so the list never starts
                        // with one.
                        fields.Append((fields.Length > 0 ? StringPool.GetString(1283) : "") + field.Key);
                    }
                }
                sqlQuery = StringPool.GetString(1600207) + fields.ToString() + StringPool.GetString(1600222);
            }
            else if (Source == StringPool.GetString(308296) && (module.StartsWith(StringPool.GetString(113909)) || module.StartsWith(StringPool.GetString(12802))))
            {
                // Four document type labels from xLibTypeDoc for types 1 to 4, with separators
                // only between them.
                sqlQuery = StringPool.GetString(1600207);
                for (int i = 1; i <= 4; i++)
                {
                    sqlQuery += MercatorController.xFunctions.xLibTypeDoc(module.Substring(0, 1), i, Globals.Langue);
                    if (i < 4)
                        sqlQuery += StringPool.GetString(1283);
                }
                sqlQuery += StringPool.GetString(1600222);
            }
            else if (Source == StringPool.GetString(308275))
            {
                // The first two entries are localized, and the formatted entries for 2 to 12
                // follow, each AppendFormat filling i into placeholder 0.
                StringBuilder list = new StringBuilder(StringPool.GetString(1600207)
                    + Api.Iif_langue(Globals.Langue, StringPool.GetString(1801954), StringPool.GetString(1802090), StringPool.GetString(1802203), StringPool.GetString(1802361))
                    + StringPool.GetString(1802476)
                    + Api.Iif_langue(Globals.Langue, StringPool.GetString(1802487), StringPool.GetString(1802487), StringPool.GetString(1802496)));
                // Eleven formatted entries are added, one for each i from 2 to 12.
                for (int i = 2; i <= 12; i++)
                {
                    list.AppendFormat(StringPool.GetString(1802511) + Api.Iif_langue(Globals.Langue, StringPool.GetString(1802522), StringPool.GetString(1802533), StringPool.GetString(1802544)), i);
                }
                list.Append(StringPool.GetString(1600222));
                sqlQuery = list.ToString();
            }
            else if (module.StartsWith(StringPool.GetString(736143)) && (Source == StringPool.GetString(285126) || Source == StringPool.GetString(285107)) || module.StartsWith(StringPool.GetString(735832)) && Source == StringPool.GetString(138604))
            {
                // When the current user's field is empty a fixed query is used; otherwise the
                // value goes through UnquoteSql before being formatted into the query text.
                if (Globals.CurrentUser[StringPool.GetString(24301)].ToString() == "")
                    sqlQuery = StringPool.GetString(1802561);
                else
                    sqlQuery = string.Format(StringPool.GetString(1802668), Api.UnquoteSql(Globals.CurrentUser[StringPool.GetString(24301)].ToString()));
            }
            // An empty string here means the source was not recognised.
            return sqlQuery;
        }
        #endregion

        #region CheckAllCombos
        /// <summary>
        /// Checks every movable combo on the form against the stored data of the form's table. For
        /// each eligible combo it bulk-loads the combo's values into a new table and runs a query
        /// that returns rows to report. Each returned row is logged and turned into an update
        /// statement. The log is opened as a text file, and after two confirmations the update text
        /// goes to a prompt editor; nothing is updated here.
        /// </summary>
        public static void CheckAllCombos(Interfaces.IFormForMovableControls form)
        {
            // Returns without any message when the license flag is off.
            if (!Globals.LicenseFileFlag) return;

            // The table to check depends on the form type. Inventory and transfer forms share one
            // table and are told apart by particularWhere, and any other form type throws.
            string moduleTable;
            string particularWhere = null;
            if (form is Forms.Sig.SigForm)
                moduleTable = "" + ((Forms.Sig.SigForm)form).Sig.Module;
            else if (form is Forms.Booking.BookingForm)
                moduleTable = StringPool.GetString(26596);
            else if (form is Forms.Billing.BillingForm)
                moduleTable = StringPool.GetString(122198) + form.Smodule.Substring(0, 1);
            else if (form is Forms.Action.ActionForm)
                moduleTable = StringPool.GetString(114682);
            else if (form is Forms.Inventory.InventoryForm)
            {
                moduleTable = StringPool.GetString(267708);
                particularWhere = StringPool.GetString(1802836);
            }
            else if (form is Forms.Transfer.TransferForm)
            {
                moduleTable = StringPool.GetString(267708);
                particularWhere = StringPool.GetString(1802867);
            }
            else
                throw new System.ApplicationException(StringPool.GetString(1802904));

            // Both builders collect results across all combos, and the log's length decides at the
            // end whether anything is shown.
            StringBuilder InconsistancyLog = new StringBuilder();
            StringBuilder InconsistancyUpdate = new StringBuilder();

            // One connection stays open for the whole loop and is disposed after the last combo.
            using (MercatorApi.MercatorSqlConnection sqlcon = new MercatorApi.MercatorSqlConnection(Globals.RepDataValue, true))
            {
                // With no connection the method returns without any message.
                if (sqlcon.Connection == null) return;
                // The rows of this result give the names used in the select list and the flag that
                // decides quoting in the update text; their order fixes the column order read back
                // below.
                DataSet dsbli = MercatorApi.Api.Zselect(sqlcon, StringPool.GetString(1802985), new MercatorApi.MercatorSqlParam(StringPool.GetString(1803531), moduleTable, System.Data.SqlDbType.Char));
                if (dsbli == null)
                    return;
                //
                DataTable tableOfBilan = dsbli.Tables[0];
                // Names are trimmed before they are concatenated into the query text.
                MercatorApi.Api.TrimEndDataTable(tableOfBilan);
                //
                foreach (Control ct in form.FindMovableControlsByType(typeof(MovableControls.MovableComboBox)))
                {
                    // Only combos with a source that is a column of the form's data, and that are
                    // bound to a BindingList, are checked. Dynamic and dependent sources are
                    // excluded.
                    MovableControls.MovableComboBox mcb = (MovableControls.MovableComboBox)ct;
                    // An empty Source has no column to check, so the combo is skipped.
                    if (string.IsNullOrEmpty(mcb.Source))
                        continue;

                    // The source must be a column of form.DataSource; otherwise there is no stored
                    // field to compare against.
                    if (!form.DataSource.Columns.Contains(mcb.Source))
                        continue;
                    // sélectionner le combobox, unifier sa source dans un BindingList
                    if (!(mcb.DataSource is BindingList<RennoRio._BaseClasses.TorlevikComboItem>))
                        continue;
                    // écarter les combos à source dynamique
                    if (mcb.Source == StringPool.GetString(978941) || mcb.Source == StringPool.GetString(978973) || mcb.Source == StringPool.GetString(979039))
                        continue;
                    else if (mcb.Source.StartsWith(StringPool.GetString(1803554)))
                        continue;
                    else if (mcb.Source.StartsWith(StringPool.GetString(979226)))
                        continue;

                    // Safe cast because the type test above already filtered on BindingList.
                    BindingList<RennoRio._BaseClasses.TorlevikComboItem> dataSource = (BindingList<RennoRio._BaseClasses.TorlevikComboItem>)mcb.DataSource;

                    // Api.Ident supplies a fresh suffix for each combo, so every combo gets its
                    // own temporary table name.
                    string tableName = StringPool.GetString(1803573) + MercatorApi.Api.Ident();
                    // The table holds one column whose name matches the ValueMember, so the
                    // comparison clause can join on that name.
                    DataTable table = new DataTable();

                    // A column mapping is only ever created for text values.
                    Dictionary<string, string> columnNamesMapping = null;

                    // Which item property is uploaded follows the ValueMember set in
                    // DoPopulateList: Id for text, ShortNumber for integers and ByteNumber for
                    // bytes. Every column is typed String, and any other member skips the combo.
                    if (mcb.ValueMember == StringPool.GetString(9708))
                    {
                        // valeurs textuelles index
                        table.Columns.Add(StringPool.GetString(33219), typeof(System.String));

                        // Every item is uploaded, the blank item included.
                        foreach (RennoRio._BaseClasses.TorlevikComboItem d in dataSource)
                        {
                            table.Rows.Add(new object[] { d.Id });
                        }
                        //
                        string tmpName = MercatorApi.Api.ZCollation(moduleTable, mcb.Source);
                        // When the collation text starts with the pool prefix, the column is
                        // renamed during the bulk load to the text after the first nine
                        // characters.
                        if (tmpName.StartsWith(StringPool.GetString(1803596)))
                        {
                            columnNamesMapping = new Dictionary<string, string>();
                            // Maps the single uploaded column to the name derived from the
                            // collation text.
                            columnNamesMapping.Add(StringPool.GetString(33219), tmpName.Substring(9));
                        }
                    }
                    else if (mcb.ValueMember == StringPool.GetString(10197))
                    {
                        // valeurs entieres
                        table.Columns.Add(StringPool.GetString(10197), typeof(System.String));

                        // Integer values, the -999 blank of the exercise list included.
                        foreach (RennoRio._BaseClasses.TorlevikComboItem d in dataSource)
                        {
                            table.Rows.Add(new object[] { d.ShortNumber });
                        }
                    }
                    else if (mcb.ValueMember == StringPool.GetString(703053))
                    {
                        // valeurs byte
                        table.Columns.Add(StringPool.GetString(703053), typeof(System.String));

                        // Byte values, the zero blank included.
                        foreach (RennoRio._BaseClasses.TorlevikComboItem d in dataSource)
                        {
                            table.Rows.Add(new object[] { d.ByteNumber });
                        }
                    }
                    else
                        continue;

                    // A failed bulk load skips this combo silently; no log entry is written for
                    // it.
                    if (MercatorApi.Api.BulkDataTable(table, tableName, sqlcon.Connection, null, columnNamesMapping))
                    {
                        // requêter pour voir la liste des différences
                        string select = StringPool.GetString(34756);

                        // Each name from the bilan table is followed by a separator, and the
                        // combo's source column comes last in the select list.
                        foreach (DataRow dr in tableOfBilan.Rows)
                        {
                            select += dr[0].ToString() + StringPool.GetString(1283);
                        }

                        // The clauses are appended in order: the module table, the inventory or
                        // transfer filter, an extra clause for non-text values, an extra clause
                        // for one specific source, and finally the clause tying the source column
                        // to the temporary table's value column.
                        string vKsql = select + mcb.Source + StringPool.GetString(37802) + moduleTable + StringPool.GetString(763716);
                        if (!string.IsNullOrEmpty(particularWhere))
                        {
                            // Only the inventory and transfer forms set particularWhere.
                            vKsql += StringPool.GetString(140014) + particularWhere + StringPool.GetString(1803615);
                        }
                        // Added only for integer and byte values.
                        if (mcb.ValueMember != StringPool.GetString(9708))
                        {
                            vKsql += StringPool.GetString(140014) + mcb.Source + StringPool.GetString(1803628);
                        }
                        // This source gets one more condition of its own.
                        if (mcb.Source == StringPool.GetString(72293))
                        {
                            vKsql += StringPool.GetString(1803647);
                        }
                        vKsql += StringPool.GetString(140014) + mcb.Source + StringPool.GetString(1803680) + mcb.ValueMember + StringPool.GetString(37802) + tableName + StringPool.GetString(1803713) + tableName;

                        // Every row returned here is logged as an inconsistency.
                        DataSet ds = MercatorApi.Api.Zselect(sqlcon, vKsql);
                        if (ds != null)
                        {
                            // An empty result adds nothing to either builder.
                            if (ds.Tables[0].Rows.Count > 0)
                            {
                                MercatorApi.Api.TrimEndDataTable(ds.Tables[0]);
                                foreach (DataRow dr in ds.Tables[0].Rows)
                                {
                                    int I = 0;
                                    foreach (DataRow drTable in tableOfBilan.Rows)
                                    {
                                        // Each name is logged with its value from the result row.
                                        InconsistancyLog.AppendFormat(StringPool.GetString(1803750), drTable[0], dr[I]);
                                        I += 1;
                                    }

                                    // The source column is read by name, not by position.
                                    InconsistancyLog.AppendFormat(StringPool.GetString(1803767), mcb.Source, dr[mcb.Source]);
                                    // One line per result row.
                                    InconsistancyLog.AppendLine();

                                    // Header of the update statement: the table, the source, and a
                                    // pool string chosen by whether the values are text or
                                    // numeric.
                                    InconsistancyUpdate.AppendFormat(
                                        StringPool.GetString(1803798),
                                        moduleTable, mcb.Source, mcb.ValueMember == StringPool.GetString(9708) ? StringPool.GetString(368463) : StringPool.GetString(4747));

                                    // Restarts at the first column to build the conditions of the
                                    // update statement.
                                    I = 0;
                                    foreach (DataRow drTable in tableOfBilan.Rows)
                                    {
                                        // The boolean column decides the formatting: flagged names
                                        // go through UnquoteSql and one format string, the others
                                        // use their raw value in another.
                                        if (Convert.ToBoolean(drTable[StringPool.GetString(1803857)]))
                                            InconsistancyUpdate.AppendFormat(StringPool.GetString(721866), drTable[0], MercatorApi.Api.UnquoteSql(dr[I].ToString()));
                                        else
                                            InconsistancyUpdate.AppendFormat(StringPool.GetString(721847), drTable[0], dr[I]);
                                        // A joiner goes between conditions but not after the last
                                        // one.
                                        if (I < tableOfBilan.Rows.Count - 1)
                                        {
                                            InconsistancyUpdate.Append(StringPool.GetString(140003));
                                        }
                                        I += 1;
                                    }
                                    //
                                    InconsistancyUpdate.AppendLine();
                                }
                            }
                        }
                    }
                }
            }
            // No reported rows gives a stop message and a return, so no log file is opened and no
            // update text is built.
            if (InconsistancyLog.Length == 0)
            {
                // The message is localized through Iif_langue.
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1803870), StringPool.GetString(1803901), StringPool.GetString(1803950)));
                return;
            }

            // The table name goes in front of the log text.
            InconsistancyLog.Insert(0, moduleTable + StringPool.GetString(1835));
            // The log is opened as a text file before the user is asked anything.
            _Divers.OpenTextAsFile(InconsistancyLog);

            // The update text only reaches the prompt editor after the user answers Yes and then
            // OK; it is passed as content and not executed by this method.
            if (Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1804001), StringPool.GetString(1804044), StringPool.GetString(1804091))))
            {
                if (Dialogs.AnswerOkCancel(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1804136), StringPool.GetString(1804239), StringPool.GetString(1804340))))
                {
                    RennoRio.Interfaces.IPromptEditorForm frm = _Divers.GetPromptEditorForm();
                    // With no prompt editor form, the update text is dropped.
                    if (frm != null)
                        frm.PassContent(StringPool.GetString(1804461), InconsistancyUpdate.ToString());
                }
            }
        }
        #endregion
   
    }
}

using System;
using System.Linq;
using System.Data;

namespace RennoRio.Engine.Gescom
{
    public class BillingVA
    {
        /// <summary>
        /// Type opération en attente dans le clip-board interne
        /// </summary>
        private Billing.TypeVAEnum _ClipBoardTypeVA;
        /// <summary>
        /// Informations supplmentaires en attente dans le clip-board interne >> corps, lignes, ligne sélectionnée ...
        /// </summary>
        private DataSet _ClipBoardAttributes = null;
        /// <summary>
        /// Indice de ligne sélectionnée juste avant la copie des pices dans le clip-board interne
        /// </summary>
        private int _ClipBoardFirstSelectedRowIndex;

        /// <summary>
        /// [Get] infos sur le corps de pice dans le clip-board interne
        /// </summary>
        internal DataTable HeaderTable
        {
            get
            {
                if (_ClipBoardAttributes == null || !_ClipBoardAttributes.Tables.Contains(Billing.PIED_TABLENAME2)) return null;
                return _ClipBoardAttributes.Tables[Billing.PIED_TABLENAME2];
            }
        }
        /// <summary>
        /// [Get] infos sur les lignes de pice dans le clip-board interne
        /// </summary>
        internal DataTable LinesTable
        {
            get
            {
                if (_ClipBoardAttributes == null || !_ClipBoardAttributes.Tables.Contains(Billing.LIGNES_TABLENAME2)) return null;
                return _ClipBoardAttributes.Tables[Billing.LIGNES_TABLENAME2];
            }
        }
        /// <summary>
        /// [Get] infos complmentaires sur le clip-board interne >> corps, lignes, ligne sélectionnée ... (indice 2 uniquement !)
        /// </summary>
        internal DataTable SequenceTable
        {
            get
            {
                if (_ClipBoardAttributes == null || !_ClipBoardAttributes.Tables.Contains(Billing.SEQUENC_TABLENAME2)) return null;
                return _ClipBoardAttributes.Tables[Billing.SEQUENC_TABLENAME2];
            }
        }
        /// <summary>
        /// [Get] Type opération en attente dans le clip-board interne
        /// </summary>
        public Billing.TypeVAEnum ClipBoardTypeVA
        {
            get
            {
                return _ClipBoardTypeVA;
            }
        }
        /// <summary>
        /// [Get] Informations sur le type d'opération en attente dans le clip-board interne
        /// </summary>
        internal DataSet PastedDataSet
        {
            get
            {
                return _ClipBoardAttributes;
            }
        }
        /// <summary>
        /// [Get] Indice de ligne sélectionnée juste avant la copie des pices dans le clip-board interne
        /// </summary>
        internal int ClipBoardFirstSelectedRowIndex
        {
            get
            {
                return _ClipBoardFirstSelectedRowIndex;
            }
        }
        /// <summary>
        /// Dplace les pices dans le clip-board interne
        /// </summary>
        /// <param name="P">table d'enttes</paral>
        /// <param name="L">table des lignes</paral>
        /// <param name="S">table des infos sur les lments slctionns dans l'onglet en course</paral>
        /// <param name="typeVA">type d'opration</paral>
        /// <param name="firstSelectedRowIndex">indice de ligne slectionne</paral>
        internal void SetClipBoard(DataTable P, DataTable L, DataTable S, Billing.TypeVAEnum typeVA, int firstSelectedRowIndex)
        {
            // Each call replaces the whole clip-board; the tables are renamed and owned by the new
            // DataSet, so they must not already belong to another DataSet.
            _ClipBoardAttributes = new DataSet();
            P.TableName = Billing.PIED_TABLENAME2;
            L.TableName = Billing.LIGNES_TABLENAME2;
            S.TableName = Billing.SEQUENC_TABLENAME2;
            _ClipBoardAttributes.Tables.Add(P);
            _ClipBoardAttributes.Tables.Add(L);
            _ClipBoardAttributes.Tables.Add(S);

            _ClipBoardTypeVA = typeVA;
            _ClipBoardFirstSelectedRowIndex = firstSelectedRowIndex;
            MercatorApi.Api.DataReadOnly(_ClipBoardAttributes, false);
        }
        /// <summary>
        /// transfert de lignes vers un objet BillingEngine
        /// </summary>
        /// <param name="ad">objet BillingEngine cible</param>
        /// <param name="typeVA">type destination</param>
        /// <param name="firstSelectedRowIndex">indice de ligne de destination</param>
        /// <param name="sourceDs">DataSet contenant les trois tables sources P/L/S</param>
        /// <param name="insertAtThisRow">indice de ligne (dans les lignes de contenu - index d'items - type 2)</param>
        /// <param name="firstRowToUse">ligne  utiliser au lieu d'en crer une en fin de tableau</param>
        /// <param name="context">contexte de colmer</param>
        internal void PasteLines(BillingEngine ad, Billing.TypeVAEnum typeVA, int firstSelectedRowIndex, DataSet sourceDs, int insertAtThisRow, DataRow firstRowToUse, BillingEngine.LinesPastedImportedEnum context)
        {
            DataTable DT;

            if (ad.BillingForm != null && ad.BillingForm.ActiveLinesEditor == RennoRio.Forms.Billing.BillingClasses.BillingFormActiveLinesEditor.Comparison)
            {
                DT = ad.LIGNES_COMPARE;
            }
            else
            {
                DT = ad.LIGNES;
            }

            int Ndec = Globals.N_DEC_Q;
            RennoRio.Sig.SigBase s = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.STOCK);

            // The first footer row and first sequence row of the source are required; an empty
            // source table throws here.
            double Conversion = Convert.ToDouble(sourceDs.Tables[Billing.PIED_TABLENAME2].Rows[0][Billing.CONVERSION_COLUMNNAME]);
            DataTable DT2 = sourceDs.Tables[Billing.LIGNES_TABLENAME2].Copy();
            foreach (DataRow dr in DT2.Rows)
            {
                // The source line key is parked in ID so the parent links below can still find it,
                // then replaced by a fresh key so pasted lines never collide with the lines they
                // were copied from.
                dr[Billing.ID_COLUMNNAME] = dr[Billing.ID_ARTICLE_COLUMNNAME];
                dr[Billing.ID_ARTICLE_COLUMNNAME] = MercatorApi.Api.Ident();
            }
            // Sub-lines point to their parent by its old key; every child whose parent column
            // equals the old key is repointed to the parent's new key. This must run after all
            // keys are renewed and before ID is overwritten with the destination tiers below.
            foreach (DataRow dr in DT2.Select(Billing.LIGNES_PARENT_COLUMNNAME + " <> ''"))
            {
                foreach (DataRow dr2 in DT2.Select(string.Format(Billing.LIGNES_PARENT_COLUMNNAME + " = '{0}'", MercatorApi.Api.UnquoteSql(dr[Billing.ID_COLUMNNAME].ToString()))))
                {
                    dr2[Billing.LIGNES_PARENT_COLUMNNAME] = dr[Billing.ID_ARTICLE_COLUMNNAME];
                }
            }

            int i = 0;

            foreach (DataRow dr in DT2.Rows)
            {
                // From here ID holds the destination tiers code, so the old line key kept in ID is
                // no longer reachable.
                dr[Billing.ID_COLUMNNAME] = ad.Id;
                dr[Billing.JOURNAL_COLUMNNAME] = ad.Journal;
                dr[Billing.PIECE_COLUMNNAME] = ad.Piece;
                dr[Billing.TYPE_COLUMNNAME] = 0;
                dr[Billing.TYPEAUX_COLUMNNAME] = 0;
                dr[Billing.NOREMISEPIED_COLUMNNAME] = 0;
                dr[Billing.CODE_COLUMNNAME] = "";
                if (DT2.Columns.Contains(Billing.SELECTED_COLUMNNAME)) dr[Billing.SELECTED_COLUMNNAME] = false;
                if (DT2.Columns.Contains(Billing.NO_COLUMN_COLUMNNAME)) dr[Billing.NO_COLUMN_COLUMNNAME] = "";

                // Unit cost is rescaled between the two documents' conversion rates, e.g. 10.00 at
                // source rate 2 into a document at rate 4 gives 10 * 2 / 4 = 5.00, rounded to the
                // destination's unit price decimals. It is left untouched when the type changes on
                // a line that is not generated.
                if (typeVA == ad.TypeVA || Convert.ToBoolean(dr[Billing.GENERE_COLUMNNAME]))
                    dr[Billing.COGES_COLUMNNAME] = Math.Round(Convert.ToDouble(dr[Billing.COGES_COLUMNNAME]) * Conversion / ad.Conversion, ad.NDecPu);

                // When the inventory sign of the source and destination sequences differ,
                // quantities are negated so stock moves in the right direction, e.g. 5 becomes -5.
                if (Convert.ToBoolean(ad.SEQUENC[Billing.SIGNEINVENTAIRE_COLUMNNAME]) != Convert.ToBoolean(sourceDs.Tables[Billing.SEQUENC_TABLENAME2].Rows[0][Billing.SIGNEINVENTAIRE_COLUMNNAME]))
                {
                    //changement de signe !!
                    dr[Billing.QTE_COLUMNNAME] = -Convert.ToDouble(dr[Billing.QTE_COLUMNNAME]);
                    // The distributed quantity is negated only when the column exists in the
                    // copied lines.
                    if (DT2.Columns.Contains(Billing.LQTEDISTRIBUEE_COLUMNNAME)) dr[Billing.LQTEDISTRIBUEE_COLUMNNAME] = -Convert.ToDouble(dr[Billing.LQTEDISTRIBUEE_COLUMNNAME]);
                }


                //Vérifier contrôle du stock : en importation, on a copié toutes les lignes sans tenir compte du paramètre du client.
                if (typeVA != ad.TypeVA)
                {
                    if (ad.billing.FieldListLignes.ContainsKey(Billing.ID_ARTICLE_COLUMNNAME))
                    {
                        if (ad.billing.FieldListLignes[Billing.ID_ARTICLE_COLUMNNAME].IsNumeric)
                        {

                            if (ad.billing.FieldListLignes.ContainsKey(Billing.MAGASIN_COLUMNNAME))
                            {
                                if (ad.billing.FieldListLignes[Billing.MAGASIN_COLUMNNAME].IsNumeric)
                                {
                                    if (s.FieldList.ContainsKey(RennoRio.Sig._FieldEnum.QTESTO.ToString() + ad.TypeVA.ToString()))
                                    {
                                        if (s.FieldList[RennoRio.Sig._FieldEnum.QTESTO.ToString() + ad.TypeVA.ToString()].IsNumeric)
                                        {
                                            if (s.FieldList.ContainsKey(RennoRio.Sig._FieldEnum.QTEAFF.ToString() + ad.TypeVA.ToString()))
                                            {
                                                if (dr[Billing.MAGASIN_COLUMNNAME].ToString() != "")
                                                {
                                                    // Reads the warehouse column named after the
                                                    // destination type in lower case, for the line's
                                                    // warehouse code.
                                                    DataSet DSStock = MercatorApi.Api.Zselect(Globals.RepDataValue, string.Format("SELECT TOP 1 [{0}] FROM IR2L_STO_MAGASINS WHERE IR2L_STO_MAGASINS.MAG_STR_CODE = @MAG_STR_CODE", ad.TypeVA.ToString().ToLower()),
                                                    new MercatorApi.MercatorSqlParam("@MAG_STR_CODE", dr[Billing.MAGASIN_COLUMNNAME], SqlDbType.Char));
                                                    // A warehouse code with no matching row skips the
                                                    // rest of this line entirely: it is neither added to
                                                    // the destination nor priced, and does not advance
                                                    // the insertion counter.
                                                    if (DSStock == null || DSStock.Tables[0].Rows.Count == 0) continue;
                                                        {
                                                        if (DT2.Columns.Contains(s.FieldList[RennoRio.Sig._FieldEnum.CODAUX.ToString()].NameCaseSensitive))
                                                            dr[s.FieldList[RennoRio.Sig._FieldEnum.CODAUX.ToString()].NameCaseSensitive] = DSStock.Tables[0].Rows[0][s.FieldList[RennoRio.Sig._FieldEnum.CODAUX.ToString()].NameCaseSensitive].ToString().TrimEnd();


                                                        // The warehouse coefficient is stored on the line; a
                                                        // coefficient that rounds to zero at five decimals
                                                        // keeps the existing distributed quantity instead of
                                                        // zeroing it. Otherwise, e.g. quantity 3 with
                                                        // coefficient 2 gives 6, rounded to the quantity
                                                        // decimals.
                                                        double Coef = Convert.ToDouble(DSStock.Tables[0].Rows[0][s.FieldList[RennoRio.Sig._FieldEnum.QTESTO.ToString() + ad.TypeVA.ToString()].NameCaseSensitive]);
                                                        dr[s.FieldList[RennoRio.Sig._FieldEnum.QTESTO.ToString() + ad.TypeVA.ToString()].NameCaseSensitive] = Coef;
                                                        if (Math.Round(Coef, 5) != 0) dr[Billing.LQTEDISTRIBUEE_COLUMNNAME] = Math.Round(Convert.ToDouble(dr[Billing.QTE_COLUMNNAME]) * Coef, Ndec);

                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // The destination row is reset then filled by merging the prepared line, so
                // columns absent from the source keep their reset values.
                DataRow DR = DT.NewRow();
                MercatorApi.Api.DataRowResetContent(DR);
				
				MercatorApi.Api.DataRowMerge(DR, dr);

                // The first line may fill an existing row supplied by the caller instead of
                // creating one; later lines then insert from insertAtThisRow + 1 onwards.
                if (i == 0 && firstRowToUse != null)
                {
                    MercatorApi.Api.DataRowMerge(firstRowToUse, DR);
                }
                else
                {
                    // -1 appends at the end; any other value inserts consecutively starting at
                    // that index.
                    if (insertAtThisRow == -1)
                    {
                        DT.Rows.Add(DR);
                    }
                    else
                    {
                        DT.Rows.InsertAt(DR, (insertAtThisRow + i));
                    }
                }

                //pricing non fait car fait sur ad. si ne pas facturer, on n'a rien
                if (typeVA != ad.TypeVA)
                {
                    if (ad.TypeVA == Billing.TypeVAEnum.Sale)
                    {
                        //pricing peut dépendre du client
                        if (!Convert.ToBoolean(DR[Billing.GENERE_COLUMNNAME]))
                        {
                            ad.ApplyPricingInfosV(DR);
                        }
                    }
                    else if (ad.TypeVA == Billing.TypeVAEnum.Purchase)
                    {
                        if (!Convert.ToBoolean(DR[Billing.GENERE_COLUMNNAME]))
                        {
                            BillingEngine.PricingInfosA o = ad.ApplyPricingInfosA(DR);
                        }
                    }
                }
                i++;
            }

            // Totals are refreshed on the comparison footer when the comparison editor is active,
            // otherwise on the main document amounts.
            if (ad.BillingForm != null && ad.BillingForm.ActiveLinesEditor == RennoRio.Forms.Billing.BillingClasses.BillingFormActiveLinesEditor.Comparison)
            {
                ad.RecomputeDocumentRow(ad.PIEDS_COMPARE, DT);
            }
            else
            {
                ad.UpdateAmounts();
            }
            // The handler receives the prepared copy of the lines, whose keys and quantities
            // already reflect the paste.
            ad.OnLinesPastedImported(context, ad.BillingForm != null && ad.BillingForm.ActiveLinesEditor == RennoRio.Forms.Billing.BillingClasses.BillingFormActiveLinesEditor.Comparison, DT2);
        }

        /// <summary>
        /// Importe un document dans une autre pice Gescom (mthode publique otherwise a method without parameter can be used as a command !!!)
        /// </summary>
        /// <param name="billingEngine">pointeur vers l'objet BillingEngine de destination</paral>
        /// <param name="typeVA">type opration de destination</paral>
        /// <param name="type">type opration  importer</paral>
        /// <param name="id">code tiers pice  importer</paral>
        /// <param name="journal">journal pice  importer</paral>
        /// <param name="piece">numro de pice  importer</paral>
        /// <param name="insertAtThisRow">indice de ligne ( partir des lignes de contenu - index d'items -)</paral>
        /// <param name="firstRowToUse">ligne de destination utiliser au lieu d'en crer une en fin de tableau</paral>
        public void BillingImport(BillingEngine billingEngine, Billing.TypeVAEnum typeVA, int type, string id, string journal, long piece, int insertAtThisRow, DataRow firstRowToUse)
        {
           // The source document is opened in import context and always closed at the end, whether
           // or not lines were imported.
           BillingEngine g = BillingEngine.OpenEngine(typeVA, type, id, journal, piece, false, BillingEngine.ContextEnum.Import);

            if (g.WorkingData != null)
            {
                // Lines are imported only when the source engine has working data and allows
                // rounding; otherwise nothing is pasted.
                if (g.AllowRounding)
                {
                    DataSet DST = new DataSet();
                    DST.Tables.Add(g.PIEDS.Table.Copy());
                    DST.Tables[0].TableName = Billing.PIED_TABLENAME2;
                    // Columns are made writable so the conversion rate and the line rewrites in
                    // PasteLines can be stored on the copies.
                    foreach (DataColumn dc in DST.Tables[Billing.PIED_TABLENAME2].Columns) dc.ReadOnly = false;
                    // PasteLines reads the source conversion rate from the first footer row to
                    // convert unit costs.
                    DST.Tables[Billing.PIED_TABLENAME2].Rows[0][Billing.CONVERSION_COLUMNNAME] = g.Conversion; //pour conversion des prix

                    DST.Tables.Add(g.LIGNES.Copy());
                    DST.Tables[1].TableName = Billing.LIGNES_TABLENAME2;
                    foreach (DataColumn dc in DST.Tables[Billing.LIGNES_TABLENAME2].Columns) dc.ReadOnly = false;

                    // The sequence table is added third and PasteLines reads it by name for the
                    // inventory sign, so its name must match the sequence table name.
                    DST.Tables.Add(g.SEQUENC.Table.Copy());

                    // The type argument is passed in the destination row index position.
                    PasteLines(billingEngine, typeVA, type, DST, insertAtThisRow, firstRowToUse, BillingEngine.LinesPastedImportedEnum.Import);
                }
            }
            g.Close();
        }
    }
}

/*
 * Prepares a BillingEngine's working data for one billing document. It registers the engine in
 * WorkingData, adds blank reference rows and footer columns, and loads and test-runs the line and
 * footer scripts stored in SEQUENC. It then rebuilds the PAYMENT table, creates the lot, serial
 * and gamme sub-engines, and swaps the old customizer for the one named in SCRIPTDEFINITION. With
 * silent set, the blank rows, column changes, amount setup, AcceptChanges and Initialized event
 * are skipped. A script failure sets dataSet to null, records a stop message and returns at once,
 * so none of the later steps run.
 */
namespace RennoRio.Engine.Gescom
{
    using MercatorApi;
    using MercatorController;
    using Globals = RennoRio.Globals;
    using MercatorPayTerm;
    using RennoRio;
    using RennoRio.Engine.Gescom.Tools;
    using RennoRio.ICustomizers;
    using RennoRio.Interfaces;
    using System;
    using System.Data;
    using System.Reflection;

    public partial class BillingEngine : IEngineGescom, IEngine, IDisposable, IBillingEngine
    {
        /// <summary>
        /// The cancelable flag picks between recomputing amounts with UpdateAmounts and marking the
        /// data read-only. A non-null descriptor rebinds the footer after the customizer hand-off.
        /// </summary>
        internal void InitializeBilling(bool cancelable, bool silent, BillingDocDescriptor pBillingDocDescriptor)
        {
            // Keeps the current journal, type and TIERSTTC flag for bouclage. Convert.ToBoolean
            // needs a convertible value here, so a DBNull in TIERSTTC throws.
            if (!silent)
            {
                this.journalForBouclage = this.Journal;
                this.typeForBouclage = this.Type;
                this.bouclage = Convert.ToBoolean(this.SEQUENC["TIERSTTC"]);
            }
            // Stores the engine under a fixed key so code that holds only WorkingData can reach
            // it. The indexer replaces an existing entry, while Add would throw on a duplicate
            // key, which is why both branches exist.
            if (this.WorkingData.ExtendedProperties.ContainsKey("RennoRio.Engine.Gescom.BillingEngine"))
            {
                this.WorkingData.ExtendedProperties["RennoRio.Engine.Gescom.BillingEngine"] = this;
            }
            else
            {
                this.WorkingData.ExtendedProperties.Add("RennoRio.Engine.Gescom.BillingEngine", this);
            }
            // LIBART is chosen only when CODART and INTITULE both exist and are both flagged
            // IsNumeric. A missing key or a non-numeric flag falls back to CODART.
            if (this.billing.FieldListLignes.ContainsKey("CODART") && this.billing.FieldListLignes["CODART"].IsNumeric && this.billing.FieldListLignes.ContainsKey("INTITULE") && this.billing.FieldListLignes["INTITULE"].IsNumeric)
            {
                this.quantityColumn = "LIBART";
            }
            else
            {
                this.quantityColumn = "CODART";
            }
            // This runs only without TorlevikCompta. It adds a copy of the external VAT code table
            // under the shared name TableCodTva for the document side. An existing TableCodTva is
            // kept.
            if (!Globals.MercatorComptaAvailable && !silent)
            {
                // Sale takes the V table and Purchase the A table. Copy lets the copy be renamed
                // and added to this dataSet without changing the shared global table.
                if ((this.typeVa == Billing.TypeVAEnum.Sale) && (Globals.ExternalVatCodesVTable != null))
                {
                    if (!this.dataSet.Tables.Contains("TableCodTva"))
                    {
                        DataTable table = Globals.ExternalVatCodesVTable.Copy();
                        table.TableName = "TableCodTva";
                        this.dataSet.Tables.Add(table);
                    }
                }
                else if ((this.typeVa == Billing.TypeVAEnum.Purchase) && (Globals.ExternalVatCodesATable != null) && !this.dataSet.Tables.Contains("TableCodTva"))
                {
                    DataTable table2 = Globals.ExternalVatCodesATable.Copy();
                    table2.TableName = "TableCodTva";
                    this.dataSet.Tables.Add(table2);
                }
            }
            if (!silent)
            {
                DataRow row;
                // Rows.Count - 1 is the row just added, so each reference table gets exactly one
                // new blank row per non-silent run.
                this.PAIEM.Rows.Add(this.PAIEM.NewRow());
                Api.DataRowResetContent(this.PAIEM.Rows[this.PAIEM.Rows.Count - 1]);
                if (this.MAGASINS != null)
                {
                    this.MAGASINS.Rows.Add(this.MAGASINS.NewRow());
                    Api.DataRowResetContent(this.MAGASINS.Rows[this.MAGASINS.Rows.Count - 1]);
                }
                if (this.TARIFS != null)
                {
                    this.TARIFS.Rows.Add(this.TARIFS.NewRow());
                    Api.DataRowResetContent(this.TARIFS.Rows[this.TARIFS.Rows.Count - 1]);
                }
                // Unlike the rows above, this row is reset and given a far-future EFFET before it
                // is added.
                if (this.COD_TVA != null)
                {
                    row = this.COD_TVA.NewRow();
                    Api.DataRowResetContent(row);
                    row["EFFET"] = new DateTime(2999, 12, 31);
                    this.COD_TVA.Rows.Add(row);
                }
                // Drops INDTVA from every table in WorkingData. LineTable is checked separately
                // afterwards.
                foreach (DataTable table3 in this.WorkingData.Tables)
                {
                    if (table3.Columns.Contains("INDTVA"))
                    {
                        table3.Columns.Remove(table3.Columns["INDTVA"]);
                    }
                }
                if ((this.LineTable != null) && this.LineTable.Columns.Contains("INDTVA"))
                {
                    this.LineTable.Columns.Remove(this.LineTable.Columns["INDTVA"]);
                }
                // For suffixes 1 to 9, an empty CLIF3n takes CLIF, and a TCLIF3n that rounds to
                // zero at five decimals takes Conversion. For example, 0.000004 rounds to 0 and is
                // replaced, while 0.00001 is kept.
                if (Globals.OptionsValue.Contains("ENABLE_FOOTER_ZERO_CLIP"))
                {
                    for (int i = 1; i <= 9; i++)
                    {
                        string str = i.ToString();
                        if (this.PIEDS.Table.Columns.Contains("CLIF3" + str) && (this.PIEDS["CLIF3" + str].ToString() == ""))
                        {
                            this.PIEDS["CLIF3" + str] = this.PIEDS["CLIF"];
                        }
                        if (this.PIEDS.Table.Columns.Contains("TCLIF3" + str) && (Math.Round(Convert.ToDouble(this.PIEDS["TCLIF3" + str]), 5) == 0.0))
                        {
                            this.PIEDS["TCLIF3" + str] = this.Conversion;
                        }
                    }
                }
                // Existing columns are reused, so a second non-silent run on the same PIEDS table
                // keeps them.
                DataColumn column = this.PIEDS.Table.Columns.Contains("CLIF3BASETVA") ? this.PIEDS.Table.Columns["CLIF3BASETVA"] : this.PIEDS.Table.Columns.Add("CLIF3BASETVA", typeof(double));
                DataColumn column2 = this.PIEDS.Table.Columns.Contains("CLIF3BASEPORT") ? this.PIEDS.Table.Columns["CLIF3BASEPORT"] : this.PIEDS.Table.Columns.Add("CLIF3BASEPORT", typeof(double));
                DataColumn column3 = this.PIEDS.Table.Columns.Contains("CLIF3MONTPORT") ? this.PIEDS.Table.Columns["CLIF3MONTPORT"] : this.PIEDS.Table.Columns.Add("CLIF3MONTPORT", typeof(double));
                // QTEFREQUENCE is added to LIGNES at most once, and only when Freedelity is
                // available and SEQUENC has a TOPFREEDELITY column.
                if (Globals.IsFreedelityAvailable && this.SEQUENC.Table.Columns.Contains("TOPFREEDELITY") && !this.LIGNES.Columns.Contains("QTEFREQUENCE"))
                {
                    DataColumn column4 = this.LIGNES.Columns.Add("QTEFREQUENCE", typeof(long));
                }
            }
            // The insert-line script applies only when FieldListLignes has no CODART field and
            // SEQUENC holds both a type name and script bytes. The cast below requires
            // BINARYFUNCINSERTLIGNE to hold a byte array.
            if (!this.billing.FieldListLignes.ContainsKey("CODART") && ((((this.SEQUENC["CALLFUNCINSERTLIGNE"].ToString() != "") && (this.SEQUENC["CALLFUNCINSERTLIGNE"] != DBNull.Value)) && (this.SEQUENC["CALLFUNCINSERTLIGNE"].ToString() != "")) && (this.SEQUENC["BINARYFUNCINSERTLIGNE"] != DBNull.Value)))
            {
                // The prefix is picked by Globals.Langue, and the failure detail is appended after
                // it.
                string str2 = _Divers.Iif_langue(Globals.Langue, "Script pour initialisation des lignes vides impossible" + '\n' + '\n', "Unable to load empty line initialization script" + '\n' + '\n', "ورقة لتهيئة خالية لا يمكن تحميل البند" + '\n' + '\n') + '\n';
                byte[] buffer = (byte[]) this.SEQUENC["BINARYFUNCINSERTLIGNE"];
                string typeName = this.SEQUENC["CALLFUNCINSERTLIGNE"].ToString();
                // A zero-length script stops initialization before any load is attempted.
                if (buffer.Length == 0)
                {
                    this.dataSet = null;
                    this.SetStopMessage(str2 + "Script vide (zéro byte)" + '\n');
                    return;
                }
                try
                {
                    Assembly assembly = Assembly.Load(buffer);
                    // The type is looked up as MercatorTunnel.<name>, case-sensitive, and a
                    // missing type throws. The result is converted to double only to check that it
                    // is numeric.
                    Type type = assembly.GetType("MercatorTunnel." + typeName, true, false);
                    // The method is invoked with a null target, so it must be static, and it
                    // receives the engine and a blank LIGNES row that is never added to the table.
                    // If GetMethod finds nothing, Invoke throws and the catch below handles it.
                    this.CallInsertLigneMethod = type.GetMethod("CallInsertLigne");
                    DataRow row2 = this.LIGNES.NewRow();
                    Api.DataRowResetContent(row2);
                    object obj = this.CallInsertLigneMethod.Invoke(null, new object[] { this, row2 });
                    double num2 = Convert.ToDouble(obj);
                }
                catch (Exception exception)
                {
                    // Catches a failed load, a missing type, an exception raised inside the
                    // script, or a non-numeric result. An exception from inside the script arrives
                    // wrapped, so the inner message is appended to show the script's own error.
                    this.dataSet = null;
                    this.SetStopMessage(str2 + exception.Message + ((exception.InnerException != null) ? ('\n' + exception.InnerException.Message) : ""));
                    return;
                }
            }
            // The update-line script is loaded and test-run against a blank row in the same way.
            // Its method is kept in CallUpdateLigneMethod.
            if (((this.SEQUENC["CALLFUNCUPDATELIGNE"].ToString() != "") && (this.SEQUENC["CALLFUNCUPDATELIGNE"] != DBNull.Value)) && ((this.SEQUENC["CALLFUNCUPDATELIGNE"].ToString() != "") && (this.SEQUENC["BINARYFUNCUPDATELIGNE"] != DBNull.Value)))
            {
                string str3 = _Divers.Iif_langue(Globals.Langue, "Script pour initialisation des lignes completes impossible" + '\n' + '\n', "Unable to load load/update line initialization script" + '\n' + '\n', "ورقة لتهيئة خالية لا يمكن تحميل البند" + '\n' + '\n') + '\n';
                byte[] buffer2 = (byte[]) this.SEQUENC["BINARYFUNCUPDATELIGNE"];
                string str4 = this.SEQUENC["CALLFUNCUPDATELIGNE"].ToString();
                // Unlike the insert script, this one is checked whatever FieldListLignes holds.
                // Empty bytes stop initialization the same way.
                if (buffer2.Length == 0)
                {
                    this.dataSet = null;
                    this.SetStopMessage(str3 + "Script vide (zéro byte)" + '\n');
                    return;
                }
                else
                {
                    try
                    {
                        Assembly assembly2 = Assembly.Load(buffer2);
                        Type type2 = assembly2.GetType("MercatorTunnel." + str4, true, false);
                        this.CallUpdateLigneMethod = type2.GetMethod("CallUpdateLigne");
                        DataRow row3 = this.LIGNES.NewRow();
                        Api.DataRowResetContent(row3);
                        object obj2 = this.CallUpdateLigneMethod.Invoke(null, new object[] { this, row3 });
                        double num3 = Convert.ToDouble(obj2);
                    }
                    catch (Exception exception2)
                    {
                        this.dataSet = null;
                        this.SetStopMessage(str3 + exception2.Message + ((exception2.InnerException != null) ? ('\n' + exception2.InnerException.Message) : ""));
                        return;
                    }
                }
            }
            // Columns.Contains runs before SEQUENC is read by name, so a table without the
            // CALLFUNCDEFINITIONPIED column skips the footer script.
            if (this.SEQUENC.Table.Columns.Contains("CALLFUNCDEFINITIONPIED") && (this.SEQUENC["CALLFUNCDEFINITIONPIED"].ToString() != "") && (this.SEQUENC["CALLFUNCDEFINITIONPIED"] != DBNull.Value) && ((this.SEQUENC["CALLFUNCDEFINITIONPIED"].ToString() != "") && (this.SEQUENC["BINARYFUNCDEFINITIONPIED"] != DBNull.Value)))
            {
                string str5 = _Divers.Iif_langue(Globals.Langue, "Script pour définition des pieds impossible" + '\n' + '\n', "Unable to load footer creation script" + '\n' + '\n', "تعذر تحميل النص لمناطق القدمين" + '\n' + '\n') + '\n';
                byte[] buffer3 = (byte[]) this.SEQUENC["BINARYFUNCDEFINITIONPIED"];
                string str6 = this.SEQUENC["CALLFUNCDEFINITIONPIED"].ToString();
                if (buffer3.Length == 0)
                {
                    this.dataSet = null;
                    this.SetStopMessage(str5 + "Script vide (zéro byte)" + '\n');
                    return;
                }
                // In silent mode, the footer script is tested against one row of PIEDS read from
                // RepDataValue. The table is renamed before Copy so the copy carries the
                // PIEDS4Script name, and a null result leaves the table absent.
                if (silent)
                {
                    DataSet set = Api.Zselect(Globals.RepDataValue, "SELECT * FROM PIEDS LIMIT 1");
                    if (set != null)
                    {
                        set.Tables[0].TableName = "PIEDS4Script";
                        this.dataSet.Tables.Add(set.Tables[0].Copy());
                    }
                }
                try
                {
                    Assembly assembly3 = Assembly.Load(buffer3);
                    Type type3 = assembly3.GetType("MercatorTunnel." + str6, true, false);
                    this.CallDefinitionPiedMethod = type3.GetMethod("CallDefinitionPied");
                    // The try reads PIEDS4Script from dataSet, so on either path that table must
                    // be present by now. If it is not, the failure is reported through the catch.
                    DataRow row4 = this.dataSet.Tables["PIEDS4Script"].NewRow();
                    Api.DataRowResetContent(row4);
                    object obj3 = this.CallDefinitionPiedMethod.Invoke(null, new object[] { this, row4 });
                    double num4 = Convert.ToDouble(obj3);
                }
                catch (Exception exception3)
                {
                    this.dataSet = null;
                    this.SetStopMessage(str5 + exception3.Message + ((exception3.InnerException != null) ? ('\n' + exception3.InnerException.Message) : ""));
                    return;
                }
            }
            // Removes PIEDS4Script on every path, so it exists only while the footer script is
            // being tested.
            if (this.dataSet.Tables.Contains("PIEDS4Script"))
            {
                this.dataSet.Tables.Remove("PIEDS4Script");
            }
            // From version 860 on, PAYMENT is rebuilt on each call. The old table is removed first
            // because adding a second table with the same name throws.
            if (Globals.VersionNumber >= 860)
            {
                if (this.dataSet.Tables.Contains("PAYMENT"))
                {
                    this.dataSet.Tables.Remove("PAYMENT");
                }
                DataTable table5 = null;
                // The footer table is named PIEDS followed by the typeVa enum name. Its PAYMENT
                // field holds the payment rows as XML.
                if (this.dataSet.Tables["PIEDS" + this.typeVa].Columns.Contains("PAYMENT") && (this.PIEDS["PAYMENT"].ToString() != ""))
                {
                    // The XML is kept only when its first table is named PAYMENT. The footer field
                    // is cleared either way, so the rows now live only in the dataSet table.
                    DataSet set2 = Api.DataSetFromXmlString(this.PIEDS["PAYMENT"].ToString());
                    if (((set2 != null) && (set2.Tables.Count > 0)) && (set2.Tables[0].TableName == "PAYMENT"))
                    {
                        table5 = set2.Tables[0].Copy();
                    }
                    this.PIEDS["PAYMENT"] = "";
                }
                // With no usable XML, an empty PAYMENT table is built with eight columns. AMOUNT
                // is a string, while AMOUNTNC and COEFF are doubles.
                if (table5 == null)
                {
                    table5 = new DataTable("PAYMENT");
                    DataColumn column5 = table5.Columns.Add("DUEDATE", typeof(DateTime));
                    table5.Columns.Add("TYPE", typeof(string));
                    DataColumn column6 = table5.Columns.Add("AMOUNT", typeof(string));
                    table5.Columns.Add("PAYORDER", typeof(string));
                    table5.Columns.Add("BANK", typeof(string));
                    DataColumn column7 = table5.Columns.Add("REFERENCE", typeof(string));
                    DataColumn column8 = table5.Columns.Add("AMOUNTNC", typeof(double));
                    DataColumn column9 = table5.Columns.Add("COEFF", typeof(double));
                }
                this.dataSet.Tables.Add(table5);
            }
            // Runs in both silent and non-silent mode, after the PAYMENT table has been settled.
            PayTerm.SetPiedToZeros(this.PIEDS);
            // The payment-type lists are added to dataSet only in non-silent mode, one for each
            // pay-term kind present.
            if ((Globals.PayTerm is PayTermCzam) && !silent)
            {
                this.dataSet.Tables.Add(PayTermCzam.ListTypes(true));
            }
            if (Globals.PayTerms.ContainsItemOfType(typeof(PayTermCetrel)) && !silent)
            {
                this.dataSet.Tables.Add(PayTermCetrel.ListTypes());
            }
            // The lot engine exists only with the LOTSERIES option. Sale selects Billing and any
            // other typeVa selects Receipt, while the serial and gamme engines below are recreated
            // on every call.
            if (Globals.OptionsValue.Contains("LOTSERIES"))
            {
                this.lotEngine = new LotSubEngine((this.typeVa == Billing.TypeVAEnum.Sale) ? LotSubEngine.LotTypeEnumVADI.Billing : LotSubEngine.LotTypeEnumVADI.Receipt, this);
            }
            this.SerialEngine = new SerialSubEngine((this.typeVa == Billing.TypeVAEnum.Sale) ? SerialSubEngine.SerialTypeEnum.Sale : SerialSubEngine.SerialTypeEnum.Sale, this);
            this.GammesEngine = new GammesSubEngine(this);
            // ResetPendingVat runs before CopyAmountsAndZero, and both run only in non-silent
            // mode.
            if (!silent)
            {
                this.ResetPendingVat();
                this.CopyAmountsAndZero();
            }
            if (!silent)
            {
                // A cancelable document recomputes its totals. Otherwise the three CLIF3 columns
                // are derived from footer values divided by TAUX_EUR and rounded to DEC_EURO. For
                // example, CLIF 100 with a rate of 40.3399 and 2 decimals gives 100 / 40.3399 =
                // 2.479, stored as 2.48.
                if (cancelable)
                {
                    this.UpdateAmounts();
                }
                else if (Math.Round(Globals.TAUX_EUR, 7) != 0.0)
                {
                    Api.SmartReplace(this.PIEDS, "CLIF3BASETVA", Math.Round((Convert.ToDouble(this.PIEDS["CLIF3BASEPORT"]) / Globals.TAUX_EUR), Globals.DEC_EURO), Globals.DEC_EURO);
                    Api.SmartReplace(this.PIEDS, "CLIF3BASEPORT", Math.Round((Convert.ToDouble(this.PIEDS["CLIF3BASENORT"]) / Globals.TAUX_EUR), Globals.DEC_EURO), Globals.DEC_EURO);
                    Api.SmartReplace(this.PIEDS, "CLIF3MONTPORT", Math.Round((Convert.ToDouble(this.PIEDS["CLIF"]) / Globals.TAUX_EUR), Globals.DEC_EURO), Globals.DEC_EURO);
                }
                else
                {
                    // A rate that rounds to zero at seven decimals would make the division
                    // meaningless, so the three columns are set to zero instead.
                    Api.SmartReplace(this.PIEDS, "CLIF3BASETVA", 0.0, Globals.DEC_EURO);
                    Api.SmartReplace(this.PIEDS, "CLIF3BASEPORT", 0.0, Globals.DEC_EURO);
                    Api.SmartReplace(this.PIEDS, "CLIF3MONTPORT", 0.0, Globals.DEC_EURO);
                }
            }
            // Applies to LIGNES in both modes whenever the table exists.
            if (this.LIGNES != null)
            {
                Api.SetDateTimeTo01010001(this.LIGNES);
            }
            // Each handler is removed before it is added, so repeated calls leave exactly one
            // subscription. Removing a handler that was never attached does nothing.
            if ((this.LIGNES != null) && (Globals.ParamsMap["DATABASE_KIND"] == "Postgre"))
            {
                this.LIGNES.ColumnChanging -= new DataColumnChangeEventHandler(this.OnColumnChanged);
                this.LIGNES.RowDeleting -= new DataRowChangeEventHandler(this.OnRowChanged);
                this.LIGNES.ColumnChanging += new DataColumnChangeEventHandler(this.OnColumnChanged);
                this.LIGNES.RowDeleting += new DataRowChangeEventHandler(this.OnRowChanged);
            }
            // Commits all the setup above, so the added rows and changed fields count as unchanged
            // rather than as pending edits.
            if (!silent)
            {
                this.WorkingData.AcceptChanges();
            }
            // A non-cancelable document is locked with DataReadOnly and keeps the amounts derived
            // above.
            if (!cancelable)
            {
                this.DataReadOnly = true;
            }
            // Under cash access control, and outside installments, these footer columns become
            // read-only when cashAccessControl is true.
            if (cancelable && (Globals.CashAccessControl && (this.context != ContextEnum.Installment)))
            {
                // NETTOYER and CLIFCODE are indexed without a presence check, so those columns
                // must exist. Only MODEREGL is checked first.
                this.PIEDS.Table.Columns["NETTOYER"].ReadOnly = this.cashAccessControl;
                this.PIEDS.Table.Columns["CLIFCODE"].ReadOnly = this.cashAccessControl;
                if (this.PIEDS.Table.Columns.Contains("MODEREGL"))
                {
                    this.PIEDS.Table.Columns["MODEREGL"].ReadOnly = this.cashAccessControl;
                }
            }
            // The previous customizer receives its closed notifications, the form one only when
            // billingForm is set, and is then dropped before the new customizer is created.
            if ((this.customizer != null) && (this.customizer is IBillingEngineClosed))
            {
                IBillingEngineClosed closedCustomizer = (IBillingEngineClosed) this.customizer;
                closedCustomizer.BillingEngineClosed(this);
            }
            if (((this.customizer != null) && (this.billingForm != null)) && (this.customizer is IFormClosedCustomizer))
            {
                IFormClosedCustomizer customizer2 = (IFormClosedCustomizer) this.customizer;
                customizer2.FormClosedCustomize(this.billingForm);
            }
            this.customizer = null;
            // A descriptor rebinds the footer to an existing document's id, journal, piece and
            // state, and marks the engine as new.
            if (pBillingDocDescriptor != null)
            {
                this.PIEDS["IDDOCUMENT"] = pBillingDocDescriptor.Id;
                this.PIEDS["JOURNAL"] = pBillingDocDescriptor.Journal;
                this.PIEDS["PIECE"] = pBillingDocDescriptor.Piece;
                this.PIEDS["ETAT"] = pBillingDocDescriptor.Type;
                this.isNew = true;
            }
            // A name ending in .DLL in any letter case loses that suffix, so "Custom.dll" loads as
            // "Custom". An empty name leaves customizer null.
            string str7 = this.SEQUENC["SCRIPTDEFINITION"].ToString();
            if (str7 != "")
            {
                if (str7.ToUpper().EndsWith(".DLL"))
                {
                    str7 = str7.Substring(0, str7.Length - 4);
                }
                // Only a customizer that implements IBillingEngineCreated is told about the
                // engine.
                this.customizer = _Divers.InstanciateObjectWithReflection(str7, "Main", "Unable to load assembly " + str7);
                if ((this.customizer != null) && (this.customizer is IBillingEngineCreated))
                {
                    IBillingEngineCreated createdCustomizer = (IBillingEngineCreated) this.customizer;
                    createdCustomizer.BillingEngineCreated(this);
                }
            }
            // Runs last and only in non-silent mode. A handler that sets Cancel closes the engine
            // and nulls dataSet after the new customizer already exists.
            if (!silent && (this.initializedHandler != null))
            {
                InitializedEventArgs args = new InitializedEventArgs();
                this.initializedHandler(this, args);
                if (args.Cancel)
                {
                    this.Close();
                    this.dataSet = null;
                }
            }
        }
    }
}

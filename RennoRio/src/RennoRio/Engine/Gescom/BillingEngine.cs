/*
 * Holds the per-document state of a billing engine for a sale or purchase document and builds it
 * either from explicit arguments or from a settings string of ";;name=value;" entries. Both
 * constructors pick the shared billing instance from Globals by sale or purchase type.
 * CreateInstallment builds a child sale engine and copies the customer, delivery customer, payment
 * and date fields from this document's PIEDS into it. It fills one or two lines through
 * InsertItem, FillLineAmounts and UpdateAmounts, then saves the child inside the caller's
 * connection and transaction. The static Cached* fields and ExportFileCounter are shared by every
 * instance.
 */
using MercatorApi;
using MercatorController;
using RennoRio.Engine.Gescom.Tools;
using RennoRio.Forms.Billing;
using RennoRio.Interfaces;
using RennoRio.Sig;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;

namespace RennoRio.Engine.Gescom
{
    public partial class BillingEngine : IEngineGescom, IEngine, IDisposable, MercatorController.IBillingEngine
    {
        /// <summary>
        /// Computed per instance from two string-table lookups in Globals.ParamsMap; the
        /// settings-string constructor runs after this initializer and overwrites the value with
        /// its withtax flag.
        /// </summary>
        internal bool IsSimplified = Globals.ParamsMap[Resources2.StringTable.GetString(61744)] == Resources2.StringTable.GetString(61765);

        internal bool AutoNumbering = true;

        internal bool AllowRounding = true;

        internal int DefaultRowIndex = int.MinValue;

        internal int SelectedIndex = -1;

        /// <summary>
        /// Static, so one value is shared by all engines rather than kept per document.
        /// </summary>
        private static Billing.TypeVAEnum CachedTypeVa;

        private bool isClosed;

        private bool IsNew2;

        private bool IsLocked;

        internal string lastError;

        private bool bouclage;

        private string journalForBouclage;

        private int typeForBouclage = 0;

        internal object customizer;

        internal BillingForm billingForm;

        internal LotSubEngine lotEngine;

        internal SerialSubEngine SerialEngine;

        internal GammesSubEngine GammesEngine;

        /// <summary>
        /// Set on a child engine by CreateInstallment and cleared again before that child is
        /// disposed on any failed step.
        /// </summary>
        private BillingEngine ParentEngine;

        /// <summary>
        /// Receives the child engine from CreateInstallment only when the child's Save returned
        /// true.
        /// </summary>
        internal BillingEngine SavedInstallment;

        private double Discount;

        private bool isOriginal;

        internal bool hasError = false;

        internal bool isReadOnly = false;

        internal bool multiUserLocked = false;

        internal string currencyLabel;

        internal string userName;

        internal string quantityColumn;

        internal BindingList<DataRow> LineRows;

        internal DataTable LineTable;

        private DataSet dataSet;

        internal SigBase signature;

        internal long FirstPieceNumber;

        internal long LastPieceNumber = 0L;

        private Billing.TypeVAEnum typeVa;

        internal bool isNew;

        internal bool createdForExistingBilling;

        internal bool IsEditable = false;

        private ContextEnum context;

        private bool cashAccessControl;

        public SqlCommand CommandForFinalTransaction = null;

        internal SqlCommand LockCommand = null;

        internal Billing billing;

        internal bool IsTransactional = false;

        internal MethodInfo CallInsertLigneMethod = null;

        internal MethodInfo CallUpdateLigneMethod = null;

        internal MethodInfo CallDefinitionPiedMethod = null;

        internal List<BillingDocDescriptor> DocDescriptors = null;

        private bool IsInitialized;

        private InitializedEventHandler initializedHandler;

        private EventHandler changedHandler;

        private AfterAppendLineEventHandler afterAppendLineHandler;

        private BeforeApplyCustomerSupplierEventHandler beforeApplyCustomerSupplierHandler;

        private AfterApplyCustomerSupplierEventHandler afterApplyCustomerSupplierHandler;

        private BeforeApplyCliLivEventHandler beforeApplyCliLivHandler;

        private AfterApplyCliLivEventHandler afterApplyCliLivHandler;

        private EventHandler beforeCloseHandler;

        private EventHandler afterCloseHandler;

        private BeforeInsertItemEventHandler beforeInsertItemHandler;

        private NotFoundItemEventHandler notFoundItemHandler;

        private AfterInsertItemEventHandler afterInsertItemHandler;

        private EventHandler beforePaymentHandler;

        private PrintPrevPreparedEventHandler printPrevPreparedHandler;

        private PrintPrevDoneEventHandler printPrevDoneHandler;

        private SendingMailEventHandler sendingMailHandler;

        private PdfDuplicateCreatedEventHandler pdfDuplicateCreatedHandler;

        private BeforeSendMailEventHandler beforeSendMailHandler;

        private AskingInstallmentEventHandler askingInstallmentHandler;

        private LinesPastedImportedEventHandler linesPastedHandler;

        private BeforeSaveEventHandler beforeSaveHandler;

        private EventHandler afterSaveHandler;

        private DuringSaveEventHandler duringSaveHandler;

        private EventHandler initiateCompareHandler;

        private BeforeCompareEventHandler beforeCompareHandler;

        private EventHandler afterCompareHandler;

        private LoyaltyCardEventHandler loyaltyCardHandler;

        private BeforeShowBoDialogEventHandler beforeShowBoDialogHandler;

        private AfterBoEventHandler afterBoHandler;

        private InitiateTransformEventHandler initiateTransformHandler;

        private BeforeTransformEventHandler beforeTransformHandler;

        private AfterTransformEventHandler afterTransformHandler;

        private QtyChangedEventHandler qtyChangedHandler;

        private AllowanceChangedEventHandler allowanceChangedHandler;

        private PriceChangedEventHandler priceChangedHandler;

        private UpdateAmountsEventHandler beforeUpdateAmountsHandler;

        private UpdateAmountsEventHandler afterUpdateAmountsHandler;

        private RegimeChangedByCustomerSupplierEventHandler regimeChangedHandler;

        private TarifChangedByCustomerSupplierEventHandler tarifChangedByCustomerSupplier;

        private CurrencyChangedByCustomerSupplierEventHandler currencyChangedByCustomerSupplier;

        private CurrencyChangedEventHandler currencyChanged;

        private SubTotalAddedEventHandler subTotalAdded;

        private EventHandler billingFormLoaded;

        private ProviderTimePanelLoadedEventHandler providerTimePanelLoaded;

        private ProviderTimeBeforeOkEventHandler providerTimeBeforeOk;

        private TargetSigValidatedEventHandler targetSigValidated;

        private LinesEditorPrefApplyingEventHandler linesEditorPrefApplying;

        private EventHandler disposed;

        internal bool IsBlocked = false;

        internal string Comment;

        internal string Memo;

        internal string BankCode;

        internal string Currency;

        internal string Designation;

        private DataRow currentRow;

        private object tagValue;

        private string tagText;

        private DateTime tagDateTime;

        /// <summary>
        /// createdForExistingBilling is always the opposite of isNew in this constructor.
        /// </summary>
        internal BillingEngine(Billing.TypeVAEnum typeVA, bool isNew, ContextEnum context)
        {
            typeVa = typeVA;
            this.isNew = isNew;
            this.context = context;
            createdForExistingBilling = !isNew;
            // Any type other than Sale, including Purchase, binds the purchase billing instance.
            if (typeVa == Billing.TypeVAEnum.Sale)
            {
                billing = Globals.EngineBillingVInstance;
            }
            else
            {
                billing = Globals.EngineBillingAInstance;
            }
        }

        /// <summary>
        /// Context is never assigned here, so it keeps its default value; each setting is looked up
        /// by its ";;name=" marker in the string.
        /// </summary>
        internal BillingEngine(string write)
        {
            string text = Api.StrExtract(write, ";;type=", ";");
            // Only the exact value "AV" selects a sale document; any other value, or a missing
            // type entry, falls through to purchase.
            if (text == "AV")
            {
                typeVa = Billing.TypeVAEnum.Sale;
                billing = Globals.EngineBillingVInstance;
            }
            else
            {
                typeVa = Billing.TypeVAEnum.Purchase;
                billing = Globals.EngineBillingAInstance;
            }
            // Each flag is true only when its entry reads exactly "Y"; any other text or an absent
            // entry yields false. The taxexcl entry feeds isNew, withtax feeds IsSimplified,
            // contextNoOrder feeds bouclage and customerTvaNonApplicable feeds
            // createdForExistingBilling.
            isNew = Api.StrExtract(write, ";;taxexcl=", ";") == "Y";
            IsSimplified = Api.StrExtract(write, ";;withtax=", ";") == "Y";
            bouclage = Api.StrExtract(write, ";;contextNoOrder=", ";") == "Y";
            createdForExistingBilling = Api.StrExtract(write, ";;customerTvaNonApplicable=", ";") == "Y";
            // When the fichier entry is empty or absent, journalForBouclage keeps its null
            // default.
            string text2 = Api.StrExtract(write, ";;fichier=", ";");
            if (text2 != "")
            {
                journalForBouclage = text2;
            }
            // The journal entry is stored in currencyLabel, and only when non-empty.
            text2 = Api.StrExtract(write, ";;journal=", ";");
            if (text2 != "")
            {
                currencyLabel = text2;
            }
            text2 = Api.StrExtract(write, ";;piece=", ";");
            if (text2 != "")
            {
                // The "piece" value is parsed to an int and stored in typeForBouclage.
                typeForBouclage = Api.ValSafeInt(text2);
            }
        }

        /// <summary>
        /// Static caches shared across all engines; CachedDocType starts at -1 and the others at
        /// null until something fills them.
        /// </summary>
        private static string CachedQuery = null;

        private static int CachedDocType = -1;

        private static string CachedThirdPartyId = null;

        private static DataSet CachedDataSet = null;

        /// <summary>
        /// Static counter, so every engine instance increments the same value.
        /// </summary>
        private static int ExportFileCounter = 0;

        /// <summary>
        /// Returns true only if the child document was built and saved. Every early failure unlinks
        /// and disposes the child before returning false. Save uses the caller's connection and
        /// transaction, so the caller must commit or roll back.
        /// </summary>
        private bool CreateInstallment(MercatorApi.MercatorSqlConnection connection, SqlTransaction transaction, string code, double amount)
        {
            BillingEngine billingEngine = CreateEngine(Billing.TypeVAEnum.Sale, 1, code, ContextEnum.Installment);
            billingEngine.ParentEngine = this;
            // A null DataSet means the child engine could not load its working data, so nothing
            // else can be written to it.
            if (billingEngine.DataSet == null)
            {
                billingEngine.ParentEngine = null;
                billingEngine.Dispose();
                return false;
            }
            if (!billingEngine.ApplyCustomerSupplier(PIEDS["CFO"].ToString()))
            {
                billingEngine.ParentEngine = null;
                billingEngine.Dispose();
                return false;
            }
            // The delivery customer is copied only when this document's PIEDS table has a CFOLIV
            // column.
            if (PIEDS.Table.Columns.Contains("CFOLIV"))
            {
                if (!billingEngine.ApplyCliLiv(PIEDS["CFOLIV"].ToString()))
                {
                    billingEngine.ParentEngine = null;
                    billingEngine.Dispose();
                    return false;
                }
            }
            billingEngine.PIEDS["TOTHT_FLAG"] = true;
            // Convert.ToInt16 fails on a null or non-numeric CN_TRFMODE; the mode read here also
            // chooses the pricing branch further down.
            int value = Convert.ToInt16(PIEDS["CN_TRFMODE"]);
            billingEngine.PIEDS["CN_TRFMODE"] = value;
            billingEngine.PIEDS["DP"] = PIEDS["DP"];
            billingEngine.PIEDS["CH"] = PIEDS["CH"];
            billingEngine.PIEDS["CHLIV"] = PIEDS["CHLIV"];
            billingEngine.PIEDS["CLEREGLTIERS"] = PIEDS["CLEREGLTIERS"];
            // The due date is the delivery date CHLIV moved on by the CREGLTYPECH term of the
            // first TARIF row, so TARIF must hold at least one row.
            billingEngine.PIEDS["CN_DUEDATE"] = Api.AddDate(Convert.ToDateTime(PIEDS["CHLIV"]), WorkingData.Tables["TARIF"].Rows[0]["CREGLTYPECH"].ToString());
            // Example: Type "V", Journal "VEN" and Piece 42 give "V" + "VEN  " + eight spaces and
            // "42" + " 01": journal right-padded to 5, piece left-padded to 10.
            billingEngine.PIEDS["PIED_REFERENCEREMISE"] = Type + Journal.PadRight(5) + Piece.ToString().PadLeft(10) + " 01";
            if (PIEDS.Table.Columns.Contains("PIED_REFERENCE"))
            {
                billingEngine.PIEDS["PIED_REFERENCE"] = string.Concat(Type, Id.PadRight(10), Journal.PadRight(5), Piece.ToString().PadLeft(10), " 01");
            }
            billingEngine.PIEDS["NOMBRE_FORMULE"] = 1;
            // Joins the document-type label, journal and piece with tabs, then cuts the text to
            // the declared length of the C1PLANREMISE field.
            billingEngine.PIEDS["C1PLANREMISE"] = Api.Left(MercatorController.xFunctions.xLibTypeDoc("AV", Type, Api.ApiLangueParse(Client["CFO"].ToString())) + "\t" + Journal + "\t" + Piece, Globals.EngineBillingV.FieldListPieds["C1PLANREMISE"].Length);
            // The amount is stored negated; C1POURCENT holds the same negated amount times
            // ConversionInput, rounded to Globals.DEC_DEV_B decimals.
            billingEngine.PIEDS["C1MONTANT"] = -amount;
            billingEngine.PIEDS["C1POURCENT"] = Math.Round(-amount * ConversionInput, Globals.DEC_DEV_B);
            billingEngine.PIEDS["C1TYPVALEUR"] = 0;
            billingEngine.PIEDS["C1NPOSCUM"] = 0;
            int num = billingEngine.AppendLine();
            if (!billingEngine.InsertItem(Globals.ParamsMap[Resources2.StringTable.GetString(122034)], num, 1.0, true))
            {
                billingEngine.ParentEngine = null;
                billingEngine.Dispose();
                return false;
            }
            // In mode 1 the amount includes tax, so the tax is taken out of the unit price.
            // Example: amount 121 with TVA 21 gives 121 / 1.21 = 100.
            if (value == 1)
            {
                billingEngine.LIGNES.Rows[num]["PXN"] = Math.Round(amount / (1.0 + Convert.ToDouble(billingEngine.LIGNES.Rows[num]["TVA"]) / 100.0), billingEngine.NDec);
            }
            else
            {
                billingEngine.LIGNES.Rows[num]["PXN"] = amount;
            }
            // Quantity 1 with CN_TYPE "BASE"; UpdateAmounts then recalculates the footer totals,
            // including TOTNETHT.
            billingEngine.FillLineAmounts(billingEngine, billingEngine.LIGNES.Rows[num], 1.0, SansRemisePiedLiees: false);
            billingEngine.UpdateAmounts();
            // Runs only in mode 1, when amount minus TOTNETHT is still non-zero after rounding to
            // NDec decimals. Example: amount 100.00 and TOTNETHT 99.99 add a line priced at 0.01.
            if (value == 1 && Math.Round(amount - Convert.ToDouble(billingEngine.PIEDS["TOTNETHT"]), billingEngine.NDec) != 0.0)
            {
                num = billingEngine.AppendLine();
                if (!billingEngine.InsertItem(Globals.ParamsMap[Resources2.StringTable.GetString(122034)], num, 1.0, true))
                {
                    billingEngine.ParentEngine = null;
                    billingEngine.Dispose();
                    return false;
                }
                // The balancing line is marked "VALEUR" and gets TVA 0 after FillLineAmounts, so
                // its price adds to TOTNETHT without adding tax.
                billingEngine.FillLineAmounts(billingEngine, billingEngine.LIGNES.Rows[num], 1.0, SansRemisePiedLiees: true);
                billingEngine.LIGNES.Rows[num]["TVA"] = 0;
                billingEngine.LIGNES.Rows[num]["PXN"] = Math.Round(amount - Convert.ToDouble(billingEngine.PIEDS["TOTNETHT"]), billingEngine.NDec);
                bool flag = billingEngine.UpdateAmounts();
            }
            // The child is kept in SavedInstallment only when Save succeeds.
            bool flag2 = billingEngine.Save(connection, transaction);
            if (flag2)
            {
                SavedInstallment = billingEngine;
            }
            return flag2;
        }

        /// <summary>
        /// Writes into the given engine's columns, not this instance's. The quantity goes to the
        /// column named by engine.quantityColumn, and every discount column is reset to zero.
        /// </summary>
        private void FillLineAmounts(BillingEngine engine, DataRow row, double amount, bool SansRemisePiedLiees)
        {
            row[engine.quantityColumn] = amount;
            row["PAUSETOT"] = 0;
            // PAUSETOT2 to PAUSETOT4 are optional; each is reset only if the LIGNES table of that
            // engine has it.
            for (int i = 2; i <= 4; i++)
            {
                if (engine.LIGNES.Columns.Contains("PAUSETOT" + i.ToString()))
                {
                    row["PAUSETOT" + i.ToString()] = 0;
                }
            }
            row["TOTHT_FLAG"] = true;
            // SansRemisePiedLiees chooses the line type: true gives "VALEUR", false gives "BASE".
            row["CN_TYPE"] = SansRemisePiedLiees ? "VALEUR" : "BASE";
        }

        private bool ValidateBalance()
        {
            return SetLineAmount(Convert.ToDouble(PIEDS["C1MONTANT"]), false);
        }
    }
}

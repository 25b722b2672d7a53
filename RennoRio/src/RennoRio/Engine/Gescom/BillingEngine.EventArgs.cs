/*
 * Defines the argument objects that BillingEngine passes with its events, nested inside the class.
 * The events cover document setup, line insertion, customer or supplier application, printing,
 * mail, installments, the Bo dialog, transforms, quantity, discount and price changes, amounts and
 * saving. Most types take their data in the constructor and expose it through getters only, so a
 * handler cannot reassign those references. A handler's writable part is usually a public
 * Cancel-style boolean field, or a settable property such as DesiredInstallment, HideDialog or the
 * BeforeSendMail fields. Four Before types derive from their After counterparts, so they share the
 * same identifying data. Two setters enforce rules: ManageBO rejects true when built for a
 * transfer, and DesiredJournal checks a non-empty journal number against the journal table before
 * keeping it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using MercatorController;
using RennoRio.Interfaces;
using RennoRio.GridPro;
using RennoRio.Engine.Gescom.Tools;

namespace RennoRio.Engine.Gescom
{
    public partial class BillingEngine : IEngineGescom, IEngine, IDisposable, IBillingEngine
    {
        #region EventsArgsClass


        /// <summary>
        /// Carries only a cancel flag. It is constructed with no data, so Cancel starts false, and
        /// a handler that sets it to true leaves that value for the code holding the instance to
        /// read.
        /// </summary>
        public class InitializedEventArgs : EventArgs
        {
            private bool cancelFlag;

            public InitializedEventArgs()
            {
            }

            /// <summary>
            /// Exposed as a property with both get and set, whereas most other types in this file
            /// expose their cancel flag as a public field.
            /// </summary>
            public bool Cancel
            {
                get { return cancelFlag; }
                set { cancelFlag = value; }
            }
        }


        /// <summary>
        /// Hands a handler the DataRow of an appended line. Only the reference is stored, so column
        /// edits a handler makes reach the same row object the caller holds.
        /// </summary>
        public class AfterAppendLineEventArgs : EventArgs
        {
            private DataRow dataRow;

            public AfterAppendLineEventArgs(DataRow dataRow)
            {
                this.dataRow = dataRow;
            }

            public DataRow DataRow
            {
                get { return dataRow; }
            }
        }

        /// <summary>
        /// Holds a customer or supplier identifier. The constructor stores idCliOrFou in
        /// customerSupplierId, and IdCliOrFou has no setter, so the value is fixed for the life of
        /// the instance.
        /// </summary>
        public class AfterApplyCustomerSupplierEventArgs : EventArgs
        {
            private string customerSupplierId;

            public AfterApplyCustomerSupplierEventArgs(string idCliOrFou)
            {
                customerSupplierId = idCliOrFou;
            }

            public string IdCliOrFou
            {
                get { return customerSupplierId; }
            }
        }

        /// <summary>
        /// Inherits the identifier and adds CancelApplyCustomerSupplier. Because it derives from
        /// AfterApplyCustomerSupplierEventArgs, any code typed against the base also accepts an
        /// instance of it.
        /// </summary>
        public class BeforeApplyCustomerSupplierEventArgs : AfterApplyCustomerSupplierEventArgs
        {
            /// <summary>
            /// A public field that starts false; it is the only member of this type a handler can
            /// write.
            /// </summary>
            public bool CancelApplyCustomerSupplier;

            public BeforeApplyCustomerSupplierEventArgs(string idCliOrFou)
                : base(idCliOrFou)
            {
            }
        }

        /// <summary>
        /// Has the same shape as AfterApplyCustomerSupplierEventArgs, but it is a separate type
        /// whose only base is EventArgs.
        /// </summary>
        public class AfterApplyCliLivEventArgs : EventArgs
        {
            private string customerSupplierId;

            public AfterApplyCliLivEventArgs(string idCliOrFou)
            {
                customerSupplierId = idCliOrFou;
            }

            public string IdCliOrFou
            {
                get { return customerSupplierId; }
            }
        }

        /// <summary>
        /// Adds CancelApplyCliLiv, which defaults to false, on top of the inherited identifier.
        /// </summary>
        public class BeforeApplyCliLivEventArgs : AfterApplyCliLivEventArgs
        {
            public bool CancelApplyCliLiv;

            public BeforeApplyCliLivEventArgs(string idCliOrFou)
                : base(idCliOrFou)
            {
            }
        }

        /// <summary>
        /// Captures every input to an item insertion: the stock and line rows, two pricing objects,
        /// the search key, three level counters, a default quantity, four ignore switches, and the
        /// previous lot row and serial. The constructor fixes all of them and none has a setter;
        /// CancelInsertItem is the only writable member.
        /// </summary>
        public class AfterInsertItemEventArgs : EventArgs
        {
            private DataRow stockRow;
            private DataRow linesRow;
            /// <summary>
            /// Both pricing objects are null whenever the instance was built through
            /// BeforeInsertItemEventArgs.
            /// </summary>
            private PricingInfosV pricingV;
            private PricingInfosA pricingA;
            private string lookupKey;
            /// <summary>
            /// The three level counters are stored exactly as passed, with no range check, so any
            /// int, including a negative one, is kept.
            /// </summary>
            private int linkLevel;
            private int marriageLevel;
            private int pacsLevel;
            /// <summary>
            /// The default quantity is stored as given; zero or negative values are not rejected
            /// here.
            /// </summary>
            private double defaultQuantity;
            /// <summary>
            /// Each skip flag mirrors the matching ignore constructor argument and is read back
            /// under the Ignore name.
            /// </summary>
            private bool skipLot;
            private bool skipSerial;
            private bool skipDispoOk;
            private bool skipCondition;
            /// <summary>
            /// The previous lot row and serial are stored as passed; nothing here stops either from
            /// being null.
            /// </summary>
            private DataRow previousLotRow;
            private SerialDescriptor previousSerial;

            /// <summary>
            /// Declared on this base type, so both the After and the Before insertion arguments
            /// carry it.
            /// </summary>
            public bool CancelInsertItem;

            /// <summary>
            /// The two pricing arguments sit between the rows and the search key.
            /// BeforeInsertItemEventArgs depends on this order when it passes null into those two
            /// positions.
            /// </summary>
            public AfterInsertItemEventArgs(DataRow dataRowStock, DataRow dataRowLignes, PricingInfosV pricingInfosV, PricingInfosA pricingInfosA,
                string searchKey, int niveau_liens, int niveau_mariages,
                int niveau_pacses, double defaultQ, bool ignoreLot,
                bool ignoreSerial, bool ignoreDispoOk, bool ignoreCondit,
                DataRow dr_artlot_previous, SerialDescriptor serial_previous)
            {
                stockRow = dataRowStock;
                linesRow = dataRowLignes;
                pricingV = pricingInfosV;
                pricingA = pricingInfosA;
                lookupKey = searchKey;
                linkLevel = niveau_liens;
                marriageLevel = niveau_mariages;
                pacsLevel = niveau_pacses;
                defaultQuantity = defaultQ;
                skipLot = ignoreLot;
                skipSerial = ignoreSerial;
                skipDispoOk = ignoreDispoOk;
                skipCondition = ignoreCondit;
                previousLotRow = dr_artlot_previous;
                previousSerial = serial_previous;
            }

            public DataRow DataRowStock
            {
                get { return stockRow; }
            }

            public DataRow DataRowLignes
            {
                get { return linesRow; }
            }

            /// <summary>
            /// Reads null on a BeforeInsertItemEventArgs instance, so a handler shared by both
            /// events has to check it before use.
            /// </summary>
            public PricingInfosV PricingInfosV
            {
                get { return pricingV; }
            }

            /// <summary>
            /// Like PricingInfosV, this is null whenever the instance is a
            /// BeforeInsertItemEventArgs.
            /// </summary>
            public PricingInfosA PricingInfosA
            {
                get { return pricingA; }
            }

            public string SearchKey
            {
                get { return lookupKey; }
            }

            public int Niveau_liens
            {
                get { return linkLevel; }
            }

            public int Niveau_mariages
            {
                get { return marriageLevel; }
            }

            public int Niveau_pacses
            {
                get { return pacsLevel; }
            }

            public double DefaultQ
            {
                get { return defaultQuantity; }
            }

            public bool IgnoreLot
            {
                get { return skipLot; }
            }

            public bool IgnoreSerial
            {
                get { return skipSerial; }
            }

            public bool IgnoreDispoOk
            {
                get { return skipDispoOk; }
            }

            public bool IgnoreCondit
            {
                get { return skipCondition; }
            }

            public DataRow Dr_artlot_previous
            {
                get
                {
                    return previousLotRow;
                }
            }

            public SerialDescriptor Serial_previous
            {
                get { return previousSerial; }
            }
        }

        /// <summary>
        /// Forwards every argument to the base constructor and supplies null for both pricing
        /// objects, so PricingInfosV and PricingInfosA always read null on this type. For example,
        /// building it with defaultQ 1 gives DefaultQ == 1 and PricingInfosV == null. It adds no
        /// members of its own; CancelInsertItem comes from the base.
        /// </summary>
        public class BeforeInsertItemEventArgs : AfterInsertItemEventArgs
        {
            public BeforeInsertItemEventArgs(DataRow dataRowStock, DataRow dataRowLignes,
                                  string searchKey, int niveau_liens,
                                  int niveau_mariages, int niveau_pacses, double defaultQ,
                                  bool ignoreLot, bool ignoreSerial, bool ignoreDispoOk,
                                  bool ignoreCondit, DataRow dr_artlot_previous,
                                  SerialDescriptor serial_previous)
                : base(dataRowStock, dataRowLignes, null, null,
                       searchKey, niveau_liens, niveau_mariages, niveau_pacses,
                       defaultQ, ignoreLot, ignoreSerial, ignoreDispoOk, ignoreCondit,
                       dr_artlot_previous, serial_previous)
            {
            }
        }

        /// <summary>
        /// Pairs the line row with the search key in question. CancelNotFoundItem starts false and
        /// is the only field a handler can write.
        /// </summary>
        public class NotFoundItemEventArgs : EventArgs
        {
            private DataRow linesRow;
            private string lookupKey;
            public bool CancelNotFoundItem;

            public NotFoundItemEventArgs(DataRow dataRowLignes, string searchKey)
            {
                linesRow = dataRowLignes;
                lookupKey = searchKey;
            }

            public DataRow DataRowLignes
            {
                get { return linesRow; }
            }

            public string SearchKey
            {
                get { return lookupKey; }
            }
        }

        /// <summary>
        /// Gives a handler the data set, parameter dictionary and layout name. The DataSet and
        /// dictionary references are stored as given, so a handler that adds parameters or rows
        /// changes the very objects the caller passed in.
        /// </summary>
        public class PrintPrevPreparedEventArgs : EventArgs
        {
            private DataSet reportData;
            private Dictionary<string, object> reportParameters;
            private string layoutName;
            /// <summary>
            /// Starts false; it is the writable part of this type.
            /// </summary>
            public bool CancelPrintPrev;

            public PrintPrevPreparedEventArgs(DataSet dataSet, Dictionary<string, object> parameters, string layout)
            {
                reportData = dataSet;
                reportParameters = parameters;
                layoutName = layout;
            }

            public DataSet DataSet
            {
                get { return reportData; }
            }

            public Dictionary<string, object> Parameters
            {
                get { return reportParameters; }
            }

            public string Layout
            {
                get
                {
                    return layoutName;
                }
            }
        }

        /// <summary>
        /// Stores the layout list by reference next to the print mode. Items a handler adds to or
        /// removes from Layouts change the caller's list.
        /// </summary>
        public class PrintPrevDoneEventArgs : EventArgs
        {
            private List<string> layoutList;
            private PrintPrevEnum printModeSetting;

            public PrintPrevDoneEventArgs(List<string> layouts, PrintPrevEnum printMode)
            {
                layoutList = layouts;
                printModeSetting = printMode;
            }

            public List<string> Layouts
            {
                get { return layoutList; }
            }

            public PrintPrevEnum PrintMode
            {
                get
                {
                    return printModeSetting;
                }
            }
        }

        /// <summary>
        /// Exposes the recipients as a DataTable. There is no setter, but the rows of the returned
        /// table can still be edited.
        /// </summary>
        public class SendingMailEventArgs : EventArgs
        {
            private DataTable recipientTable;

            public SendingMailEventArgs(DataTable dt)
            {
                recipientTable = dt;
            }

            public DataTable Recipients
            {
                get { return recipientTable; }
            }
        }

        /// <summary>
        /// Bundles five values: the PDF path, whether the action came from the menu, the layout,
        /// the copy number and the print mode. All of them are read-only after construction.
        /// </summary>
        public class PdfDuplicateCreatedEventArgs : EventArgs
        {
            private string pdfPath;
            private bool fromMenuFlag;
            private string layoutName;
            /// <summary>
            /// The copy number is stored as passed; zero or negative numbers are not checked here.
            /// </summary>
            private int copyNumber;
            private PrintPrevEnum printModeSetting;

            public PdfDuplicateCreatedEventArgs(string pdfFile, bool fromMenu, string layout, int copyNo, PrintPrevEnum printMode)
            {
                pdfPath = pdfFile;
                fromMenuFlag = fromMenu;
                layoutName = layout;
                copyNumber = copyNo;
                printModeSetting = printMode;
            }

            public string PdfFile
            {
                get { return pdfPath; }
            }

            public bool FromMenu
            {
                get { return fromMenuFlag; }
            }

            public string Layout
            {
                get
                {
                    return layoutName;
                }
            }

            public int CopyNo
            {
                get
                {
                    return copyNumber;
                }
            }

            public PrintPrevEnum PrintMode
            {
                get
                {
                    return printModeSetting;
                }
            }
        }

        /// <summary>
        /// Unlike most types here, nearly every member has a setter. A handler can rewrite the
        /// subject, name, address, content, module and signature id, or set Cancel. Attachments has
        /// no setter, but it returns the caller's own list, so entries can still be added or
        /// removed.
        /// </summary>
        public class BeforeSendMailEventArgs : EventArgs
        {
            private string subjectText;
            private string recipientName;
            private string mailAddress;
            private string bodyText;
            private string moduleName;
            private string signatureId;
            private List<string> attachmentList;
            /// <summary>
            /// Starts false.
            /// </summary>
            public bool Cancel;

            /// <summary>
            /// The constructor's parameter order differs from the field order: attachments comes
            /// fifth, before module and id_sig.
            /// </summary>
            public BeforeSendMailEventArgs(string subject, string name, string mailTo,
                            string content, List<string> attachments,
                            string module, string id_sig)
            {
                subjectText = subject;
                recipientName = name;
                mailAddress = mailTo;
                bodyText = content;
                moduleName = module;
                signatureId = id_sig;
                attachmentList = attachments;
            }

            public string Subject
            {
                get
                {
                    return subjectText;
                }
                set
                {
                    subjectText = value;
                }
            }

            public string Name
            {
                get
                {
                    return recipientName;
                }
                set
                {
                    recipientName = value;
                }
            }

            public string MailTo
            {
                get
                {
                    return mailAddress;
                }
                set
                {
                    mailAddress = value;
                }
            }

            public string Content
            {
                get
                {
                    return bodyText;
                }
                set
                {
                    bodyText = value;
                }
            }

            public string Module
            {
                get { return moduleName; }
                set { moduleName = value; }
            }

            public string Id_sig
            {
                get { return signatureId; }
                set { signatureId = value; }
            }

            public List<string> Attachments
            {
                get { return attachmentList; }
            }

        }

        /// <summary>
        /// Offers a handler the computed installment, a Pay or Deduct mode and a message. The
        /// handler can set DesiredInstallment, HideDialog or Cancel. The constructor is internal,
        /// so only code in the same assembly can create an instance.
        /// </summary>
        public class AskingInstallmentEventArgs : EventArgs
        {
            private double installmentAmount;
            private bool hideDialogFlag;
            private AskingInstallmentEnum askMode;
            private string messageText;

            public bool Cancel;

            /// <summary>
            /// Starts at double.MinValue rather than 0, so a desired installment of 0 set by a
            /// handler can be told apart from one never set. Reading double.MinValue back means the
            /// property was never assigned, or was assigned exactly that value.
            /// </summary>
            private double desiredValue = double.MinValue;

            /// <summary>
            /// HideDialog is not a parameter here; hideDialogFlag starts false.
            /// </summary>
            internal AskingInstallmentEventArgs(double computedInstallment, AskingInstallmentEnum mode, string message)
            {
                installmentAmount = computedInstallment;
                askMode = mode;
                messageText = message;
            }

            /// <summary>
            /// Has two members only; Pay has the underlying value 0 and is therefore the enum's
            /// default.
            /// </summary>
            public enum AskingInstallmentEnum
            {
                Pay,
                Deduct
            }

            public double DesiredInstallment
            {
                get
                {
                    return desiredValue;
                }
                set
                {
                    desiredValue = value;
                }
            }

            public double ComputedInstallment
            {
                get { return installmentAmount; }
            }

            public bool HideDialog
            {
                get
                {
                    return hideDialogFlag;
                }
                set
                {
                    hideDialogFlag = value;
                }
            }

            public AskingInstallmentEnum Mode
            {
                get { return askMode; }
            }

            public string Message
            {
                get { return messageText; }
            }
        }


        /// <summary>
        /// Carries the paste or import action, the compare flag and the table of imported lines;
        /// all three are read-only.
        /// </summary>
        public class LinesPastedImportedEventArgs : EventArgs
        {
            private LinesPastedImportedEnum pasteAction;
            private bool compareFlag;
            private DataTable importedTable;

            public LinesPastedImportedEventArgs(LinesPastedImportedEnum action, bool compareMode, DataTable importedLines)
            {
                pasteAction = action;
                compareFlag = compareMode;
                importedTable = importedLines;
            }

            public LinesPastedImportedEnum Action
            {
                get { return pasteAction; }
            }

            public bool CompareMode
            {
                get { return compareFlag; }
            }

            public DataTable ImportedLines
            {
                get { return importedTable; }
            }
        }

        /// <summary>
        /// ForSaveOnly is fixed at construction, and CancelSave, which starts false, is the
        /// writable part.
        /// </summary>
        public class BeforeSaveEventArgs : EventArgs
        {
            public bool CancelSave;
            private bool forSaveFlag;

            public BeforeSaveEventArgs(bool forSaveOnly)
            {
                forSaveFlag = forSaveOnly;
            }

            public bool ForSaveOnly
            {
                get { return forSaveFlag; }
            }
        }

        /// <summary>
        /// Exposes the SqlCommand passed in next to CancelSave. The getter returns the command
        /// object itself, so a handler can read or change its text and parameters.
        /// </summary>
        public class DuringSaveEventArgs : EventArgs
        {
            public bool CancelSave;
            private SqlCommand commandToRun;

            public DuringSaveEventArgs(SqlCommand sqlCommand)
            {
                commandToRun = sqlCommand;
            }

            public SqlCommand SqlCommand
            {
                get { return commandToRun; }
            }
        }

        /// <summary>
        /// Contains nothing but CancelCompare, which starts false.
        /// </summary>
        public class BeforeCompareEventArgs : EventArgs
        {
            public bool CancelCompare;

            public BeforeCompareEventArgs()
            {
            }
        }

        /// <summary>
        /// AmountLoyalty has both get and set, so a handler can replace the amount as well as set
        /// CancelLoyalty.
        /// </summary>
        public class LoyaltyCardEventArgs : EventArgs
        {
            private double loyaltyAmount;

            public bool CancelLoyalty;

            /// <summary>
            /// Chains to the double overload with 0D, so an instance built without an amount reads
            /// AmountLoyalty as 0.
            /// </summary>
            public LoyaltyCardEventArgs()
                : this(0D)
            {
            }

            public LoyaltyCardEventArgs(double amountLoyalty)
            {
                loyaltyAmount = amountLoyalty;
            }

            public double AmountLoyalty
            {
                get { return loyaltyAmount; }
                set { loyaltyAmount = value; }
            }
        }

        /// <summary>
        /// Holds the options for the Bo dialog: keeping the original document, the ManageBO choice,
        /// hiding the dialog, and making No the default button. All of them start false. The
        /// constructor only records isForward, which later limits ManageBO. It is internal, so only
        /// the same assembly can create one.
        /// </summary>
        public class BeforeShowBoDialogEventArgs : EventArgs
        {
            /// <summary>
            /// Set once from isForward and never changed afterwards, so the ManageBO restriction
            /// holds for the whole life of the instance.
            /// </summary>
            private bool manageBoLocked;
            private bool keepOriginal;
            private bool manageBoValue;
            private bool hideDialogFlag;
            private bool noButtonDefault;

            internal BeforeShowBoDialogEventArgs(bool isForward)
            {
                manageBoLocked = isForward;
            }

            public bool KeepOriginalDocument
            {
                get { return keepOriginal; }
                set { keepOriginal = value; }
            }

            public bool ManageBO
            {
                get { return manageBoValue; }
                // When manageBoLocked is true, assigning true throws ApplicationException and
                // leaves manageBoValue unchanged, while assigning false always succeeds. For
                // example, with isForward = true, ManageBO = true throws and ManageBO = false
                // stores false. With isForward = false, both values are stored.
                set
                {
                    if (manageBoLocked && value)
                        throw new ApplicationException("Ne peut pas être changé lors d'un transfert...");
                    manageBoValue = value;
                }
            }

            public bool HideDialog
            {
                get { return hideDialogFlag; }
                set { hideDialogFlag = value; }
            }

            public bool NoButtonAsDefaultButton
            {
                get
                {
                    return noButtonDefault;
                }
                set
                {
                    noButtonDefault = value;
                }
            }
        }

        /// <summary>
        /// Carries the original document's pied row and its lines table; both references are stored
        /// as passed, and the constructor is internal.
        /// </summary>
        public class AfterBoEventArgs : EventArgs
        {
            private DataRow originalHeaderRow;
            private DataTable originalLines;

            internal AfterBoEventArgs(DataRow piedOriginalDocument, DataTable linesOriginalDocument)
            {
                originalHeaderRow = piedOriginalDocument;
                originalLines = linesOriginalDocument;
            }

            public DataRow PiedOriginalDocument
            {
                get { return originalHeaderRow; }
            }

            public DataTable LinesOriginalDocument
            {
                get { return originalLines; }
            }
        }

        /// <summary>
        /// Carries the transform direction, CancelTransform and an optional DesiredJournal. The
        /// whereClause from the constructor is kept only to filter the journal lookup in the
        /// DesiredJournal setter.
        /// </summary>
        public class InitiateTransformEventArgs : EventArgs
        {
            private TransformDirection transformDirection;

            public bool CancelTransform;

            /// <summary>
            /// Starts null; if a handler never assigns DesiredJournal, it stays null.
            /// </summary>
            private string journalName;

            private string whereClause;

            public InitiateTransformEventArgs(TransformDirection direction, string where_clause)
            {
                transformDirection = direction;
                whereClause = where_clause;
            }

            public TransformDirection Direction
            {
                get { return transformDirection; }
            }

            public string DesiredJournal
            {
                get { return journalName; }
                // A null or empty value skips the lookup and is stored directly, which is how a
                // handler clears an earlier choice. Any other value is looked up in T_JOURNAUX_JNL
                // under JNL_NUM_K, filtered by the stored whereClause.
                set
                {
                    if (!string.IsNullOrEmpty(value))
                    {
                        // TrimEnd strips trailing spaces from the returned code, so a result made
                        // only of padding compares equal to an empty string.
                        string codjnl = xFunctions.xLookUpString("T_JOURNAUX_JNL", "JNL_NUM_K", value, "JNL_NUM_K", whereClause).TrimEnd();
                        // On an empty code, a stop dialog shows the message chosen through
                        // _Divers.Iif_langue with Globals.Langue, and the setter returns early.
                        // The earlier value is kept, so after "A1" is accepted, assigning a number
                        // that comes back empty still leaves DesiredJournal as "A1".
                        if (codjnl == "")
                        {
                            Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Le numéro de journal est inexistant !", "The number of journal does not exist !", "La numéro ديلير n'existe pas !"));
                            return;
                        }
                    }
                    journalName = value;
                }
            }
        }

        /// <summary>
        /// Carries the direction, whether the target is an already open document, and the
        /// destination BillingForm; all three are read-only.
        /// </summary>
        public class AfterTransformEventArgs : EventArgs
        {
            private TransformDirection transformDirection;
            private bool toOpenDocument;
            private RennoRio.Forms.Billing.BillingForm destinationForm;
            /// <summary>
            /// Chains with false and null, so ToAlreadyOpenDocument reads false and BillingFormDest
            /// reads null.
            /// </summary>
            public AfterTransformEventArgs(TransformDirection direction): this(direction, false, null)
            {
            }

            public AfterTransformEventArgs(TransformDirection direction, bool toAlreadyOpenDocument, RennoRio.Forms.Billing.BillingForm billingFormDest)
            {
                transformDirection = direction;
                toOpenDocument = toAlreadyOpenDocument;
                destinationForm = billingFormDest;
            }

            public TransformDirection Direction
            {
                get { return transformDirection; }
            }

            public bool ToAlreadyOpenDocument
            {
                get { return toOpenDocument; }
            }

            public RennoRio.Forms.Billing.BillingForm BillingFormDest
            {
                get { return destinationForm; }
            }
        }

        /// <summary>
        /// Is built only through the single-argument base constructor, so ToAlreadyOpenDocument is
        /// always false and BillingFormDest always null on this type. It adds CancelTransform and
        /// NewJournal as public writable fields.
        /// </summary>
        public class BeforeTransformEventArgs : AfterTransformEventArgs
        {
            public bool CancelTransform;
            /// <summary>
            /// Starts as the constructor's newJournal. Unlike DesiredJournal on
            /// InitiateTransformEventArgs, a handler can overwrite it with no lookup or check.
            /// </summary>
            public string NewJournal;

            public BeforeTransformEventArgs(TransformDirection direction, string newJournal)
                : base(direction)
            {
                NewJournal = newJournal;
            }
        }

        /// <summary>
        /// Records the quantity before and after the change, the row index and the grid, all
        /// read-only. Nothing here checks that RowIndex lies within the grid's rows.
        /// </summary>
        public class QtyChangedEventArgs : EventArgs
        {
            private double qtyBefore;
            private double qtyAfter;
            private int rowPosition;
            private DataGridViewXPro gridControl;

            public QtyChangedEventArgs(double qBeforeChange, double qAfterChange, int rowIndex, DataGridViewXPro grid)
            {
                qtyBefore = qBeforeChange;
                qtyAfter = qAfterChange;
                rowPosition = rowIndex;
                gridControl = grid;
            }

            public double QBeforeChange
            {
                get
                {
                    return qtyBefore;
                }
            }

            public double QAfterChange
            {
                get
                {
                    return qtyAfter;
                }
            }

            public int RowIndex
            {
                get
                {
                    return rowPosition;
                }
            }

            public DataGridViewXPro Grid
            {
                get
                {
                    return gridControl;
                }
            }
        }

        /// <summary>
        /// Has the same shape as QtyChangedEventArgs but holds the discount before and after the
        /// change, read back as RemiseBeforeChange and RemiseAfterChange.
        /// </summary>
        public class AllowanceChangedEventArgs : EventArgs
        {
            private double discountBefore;
            private double discountAfter;
            private int rowPosition;
            private DataGridViewXPro gridControl;

            public AllowanceChangedEventArgs(double remBeforeChange, double remAfterChange, int rowIndex, DataGridViewXPro grid)
            {
                discountBefore = remBeforeChange;
                discountAfter = remAfterChange;
                rowPosition = rowIndex;
                gridControl = grid;
            }

            public double RemiseBeforeChange
            {
                get
                {
                    return discountBefore;
                }
            }

            public double RemiseAfterChange
            {
                get
                {
                    return discountAfter;
                }
            }

            public int RowIndex
            {
                get
                {
                    return rowPosition;
                }
            }

            public DataGridViewXPro Grid
            {
                get
                {
                    return gridControl;
                }
            }
        }

        /// <summary>
        /// Has the same shape again, this time for the price before and after the change, the row
        /// index and the grid.
        /// </summary>
        public class PriceChangedEventArgs : EventArgs
        {
            private double priceBefore;
            private double priceAfter;
            private int rowPosition;
            private DataGridViewXPro gridControl;

            public PriceChangedEventArgs(double priceBeforeChange, double priceAfterChange, int rowIndex, DataGridViewXPro grid)
            {
                priceBefore = priceBeforeChange;
                priceAfter = priceAfterChange;
                rowPosition = rowIndex;
                gridControl = grid;
            }

            public double PriceBeforeChange
            {
                get
                {
                    return priceBefore;
                }
            }

            public double PriceAfterChange
            {
                get
                {
                    return priceAfter;
                }
            }

            public int RowIndex
            {
                get
                {
                    return rowPosition;
                }
            }

            public DataGridViewXPro Grid
            {
                get
                {
                    return gridControl;
                }
            }
        }

        /// <summary>
        /// Hands over the pied row, the lines table and the AppliedToBaseData flag. The row and
        /// table references are stored as passed, so DtLignes returns the same table object the
        /// caller supplied.
        /// </summary>
        public class UpdateAmountsEventArgs : EventArgs
        {
            private DataRow headerRow;
            private DataTable linesTable;
            private bool appliedFlag;

            public UpdateAmountsEventArgs(DataRow drPieds, DataTable dtLignes, bool appliedToBaseData)
            {
                headerRow = drPieds;
                linesTable = dtLignes;
                appliedFlag = appliedToBaseData;
            }

            public DataRow DrPieds
            {
                get
                {
                    return headerRow;
                }
            }

            public DataTable DtLignes
            {
                get
                {
                    return linesTable;
                }
            }

            public bool AppliedToBaseData
            {
                get
                {
                    return appliedFlag;
                }
            }
        }

        public partial class RegimeChangedByCustomerSupplierEventArgs : EventArgs
        {
            private int previousRegime;
            private int newRegime;
        }
        #endregion
    }
}

using System;
using System.Xml.Serialization;

// The audit file (FAIA) model that Procedures.ExportLuFaia fills and writes with XmlSerializer.
// Element names come from the members and class names; a choice member (Item + ItemElementName)
// is written under the element that ItemElementName names.
namespace FaiaFull
{
    public class AuditFile
    {
        public AuditFileHeader Header { get; set; }
        public AuditFileMasterFiles MasterFiles { get; set; }
        public AuditFileGeneralLedgerEntries GeneralLedgerEntries { get; set; }
        public AuditFileSourceDocuments SourceDocuments { get; set; }
    }

    public class AuditFileHeader
    {
        public string AuditFileVersion { get; set; }
        public string AuditFileCountry { get; set; }
        public DateTime AuditFileDateCreated { get; set; }
        public string SoftwareCompanyName { get; set; }
        public string SoftwareID { get; set; }
        public string SoftwareVersion { get; set; }
        public CompanyHeaderStructure Company { get; set; }
        public string DefaultCurrencyCode { get; set; }
        public string TaxAccountingBasis { get; set; }
    }

    public class CompanyHeaderStructure
    {
        public string RegistrationNumber { get; set; }
        public string Name { get; set; }
        [XmlElement("Address")] public AddressStructure[] Address { get; set; }
        [XmlElement("Contact")] public ContactInformationStructure[] Contact { get; set; }
    }

    [XmlInclude(typeof(ContactHeaderStructure))]
    public class ContactInformationStructure
    {
        public PersonNameStructure ContactPerson { get; set; }
        public string Telephone { get; set; }
    }

    public class ContactHeaderStructure : ContactInformationStructure { }

    public class PersonNameStructure
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }

    public enum AddressStructureAddressType { billing_address }

    public class AddressStructure
    {
        public string StreetName { get; set; }
        public string Number { get; set; }
        public string City { get; set; }
        public string PostalCode { get; set; }
        public string Country { get; set; }
        public AddressStructureAddressType AddressType { get; set; }
    }

    public class AmountStructure
    {
        public decimal Amount { get; set; }
        public string CurrencyCode { get; set; }
        public decimal CurrencyAmount { get; set; }
    }

    public class TaxInformationStructure
    {
        public string TaxType { get; set; }
        public string TaxCode { get; set; }
        public decimal TaxPercentage { get; set; }
        [XmlIgnore] public bool TaxPercentageSpecified { get; set; }
        public decimal TaxBase { get; set; }
        [XmlIgnore] public bool TaxBaseSpecified { get; set; }
        public AmountStructure TaxAmount { get; set; }
    }

    #region MasterFiles

    public class AuditFileMasterFiles
    {
        [XmlArrayItem("Account")] public AuditFileMasterFilesAccount[] GeneralLedgerAccounts { get; set; }
        [XmlArrayItem("Customer")] public AuditFileMasterFilesCustomer[] Customers { get; set; }
        [XmlArrayItem("Supplier")] public AuditFileMasterFilesSupplier[] Suppliers { get; set; }
        [XmlArrayItem("TaxTableEntry")] public AuditFileMasterFilesTaxTableEntry[] TaxTable { get; set; }
        [XmlArrayItem("UOMTableEntry")] public AuditFileMasterFilesUOMTableEntry[] UOMTable { get; set; }
        [XmlArrayItem("Product")] public AuditFileMasterFilesProduct[] Products { get; set; }
    }

    public enum ItemChoiceType { CustomerCreditBalance, CustomerDebitBalance }
    public enum Item1ChoiceType { OpeningCreditBalance, OpeningDebitBalance }

    public class AuditFileMasterFilesAccount
    {
        public string AccountID { get; set; }
        public string AccountDescription { get; set; }
        public string StandardAccountID { get; set; }
        public string AccountType { get; set; }
        public DateTime AccountCreationDate { get; set; }

        [XmlElement("OpeningCreditBalance", typeof(decimal)), XmlElement("OpeningDebitBalance", typeof(decimal)), XmlChoiceIdentifier("Item1ElementName")]
        public decimal Item1 { get; set; }
        [XmlIgnore] public Item1ChoiceType Item1ElementName { get; set; }

        [XmlElement("CustomerCreditBalance", typeof(decimal)), XmlElement("CustomerDebitBalance", typeof(decimal)), XmlChoiceIdentifier("ItemElementName")]
        public decimal Item { get; set; }
        [XmlIgnore] public ItemChoiceType ItemElementName { get; set; }
    }

    public enum ItemChoiceType1 { ClosingCreditBalance, ClosingDebitBalance }
    public enum Item1ChoiceType1 { OpeningCreditBalance, OpeningDebitBalance }

    public class AuditFileMasterFilesCustomer
    {
        public string RegistrationNumber { get; set; }
        public string Name { get; set; }
        [XmlElement("Address")] public AddressStructure[] Address { get; set; }
        public string CustomerID { get; set; }

        [XmlElement("OpeningCreditBalance", typeof(decimal)), XmlElement("OpeningDebitBalance", typeof(decimal)), XmlChoiceIdentifier("Item1ElementName")]
        public decimal Item1 { get; set; }
        [XmlIgnore] public Item1ChoiceType1 Item1ElementName { get; set; }

        [XmlElement("ClosingCreditBalance", typeof(decimal)), XmlElement("ClosingDebitBalance", typeof(decimal)), XmlChoiceIdentifier("ItemElementName")]
        public decimal Item { get; set; }
        [XmlIgnore] public ItemChoiceType1 ItemElementName { get; set; }
    }

    public enum ItemChoiceType2 { ClosingCreditBalance, ClosingDebitBalance }
    public enum Item1ChoiceType2 { OpeningCreditBalance, OpeningDebitBalance }

    public class AuditFileMasterFilesSupplier
    {
        public string RegistrationNumber { get; set; }
        public string Name { get; set; }
        [XmlElement("Address")] public AddressStructure[] Address { get; set; }
        public string SupplierID { get; set; }

        [XmlElement("OpeningCreditBalance", typeof(decimal)), XmlElement("OpeningDebitBalance", typeof(decimal)), XmlChoiceIdentifier("Item1ElementName")]
        public decimal Item1 { get; set; }
        [XmlIgnore] public Item1ChoiceType2 Item1ElementName { get; set; }

        [XmlElement("ClosingCreditBalance", typeof(decimal)), XmlElement("ClosingDebitBalance", typeof(decimal)), XmlChoiceIdentifier("ItemElementName")]
        public decimal Item { get; set; }
        [XmlIgnore] public ItemChoiceType2 ItemElementName { get; set; }
    }

    public class AuditFileMasterFilesTaxTableEntry
    {
        public string TaxType { get; set; }
        public string Description { get; set; }
        [XmlElement("TaxCodeDetails")] public AuditFileMasterFilesTaxTableEntryTaxCodeDetails[] TaxCodeDetails { get; set; }
    }

    public class AuditFileMasterFilesTaxTableEntryTaxCodeDetails
    {
        public string TaxCode { get; set; }
        public DateTime EffectiveDate { get; set; }
        [XmlIgnore] public bool EffectiveDateSpecified { get; set; }
        public DateTime ExpirationDate { get; set; }
        [XmlIgnore] public bool ExpirationDateSpecified { get; set; }
        public string Description { get; set; }
        public decimal Item { get; set; }
        public string Country { get; set; }
    }

    public class AuditFileMasterFilesUOMTableEntry
    {
        public string UnitOfMeasure { get; set; }
        public string Description { get; set; }
    }

    public class AuditFileMasterFilesProduct
    {
        public string ProductCode { get; set; }
        public string Description { get; set; }
        public string ProductNumberCode { get; set; }
        public string UOMBase { get; set; }
        public string UOMStandard { get; set; }
        public decimal UOMToUOMBaseConversionFactor { get; set; }
    }

    #endregion

    #region GeneralLedgerEntries

    public class AuditFileGeneralLedgerEntries
    {
        public string NumberOfEntries { get; set; }
        public decimal TotalDebit { get; set; }
        public decimal TotalCredit { get; set; }
        [XmlElement("Journal")] public AuditFileGeneralLedgerEntriesJournal[] Journal { get; set; }
    }

    public class AuditFileGeneralLedgerEntriesJournal
    {
        public string JournalID { get; set; }
        public string Description { get; set; }
        public string Type { get; set; }
        [XmlElement("Transaction")] public AuditFileGeneralLedgerEntriesJournalTransaction[] Transaction { get; set; }
    }

    public class AuditFileGeneralLedgerEntriesJournalTransaction
    {
        public string TransactionID { get; set; }
        public string Period { get; set; }
        public string PeriodYear { get; set; }
        public DateTime TransactionDate { get; set; }
        public string Description { get; set; }
        public DateTime SystemEntryDate { get; set; }
        public DateTime GLPostingDate { get; set; }
        public string CustomerID { get; set; }
        public string SupplierID { get; set; }
        [XmlElement("Line")] public AuditFileGeneralLedgerEntriesJournalTransactionLine[] Line { get; set; }
    }

    public enum ItemChoiceType4 { CreditAmount, DebitAmount }

    public class AuditFileGeneralLedgerEntriesJournalTransactionLine
    {
        public string RecordID { get; set; }
        public string AccountID { get; set; }
        public string CustomerID { get; set; }
        public string SupplierID { get; set; }
        public string Description { get; set; }
        public string SourceDocumentID { get; set; }

        [XmlElement("CreditAmount", typeof(AmountStructure)), XmlElement("DebitAmount", typeof(AmountStructure)), XmlChoiceIdentifier("ItemElementName")]
        public AmountStructure Item { get; set; }
        [XmlIgnore] public ItemChoiceType4 ItemElementName { get; set; }

        [XmlElement("TaxInformation")] public TaxInformationStructure[] TaxInformation { get; set; }
    }

    #endregion

    #region SourceDocuments

    public class AuditFileSourceDocuments
    {
        public AuditFileSourceDocumentsSalesInvoices SalesInvoices { get; set; }
        public AuditFileSourceDocumentsPurchaseInvoices PurchaseInvoices { get; set; }
    }

    public class AuditFileSourceDocumentsSalesInvoices
    {
        public string NumberOfEntries { get; set; }
        public decimal TotalDebit { get; set; }
        public decimal TotalCredit { get; set; }
        [XmlElement("Invoice")] public InvoiceStructure[] Invoice { get; set; }
    }

    public class AuditFileSourceDocumentsPurchaseInvoices
    {
        public string NumberOfEntries { get; set; }
        public decimal TotalDebit { get; set; }
        public decimal TotalCredit { get; set; }
        [XmlElement("Invoice")] public InvoiceStructure[] Invoice { get; set; }
    }

    public class InvoiceStructure
    {
        public string InvoiceNo { get; set; }

        [XmlElement("CustomerInfo", typeof(InvoiceStructureCustomerInfo)), XmlElement("SupplierInfo", typeof(InvoiceStructureSupplierInfo))]
        public object Item { get; set; }

        public string BranchStoreNumber { get; set; }
        public DateTime InvoiceDate { get; set; }
        public string SystemID { get; set; }
        public string TransactionID { get; set; }
        [XmlElement("Line")] public InvoiceStructureLine[] Line { get; set; }
        public InvoiceStructureDocumentTotals DocumentTotals { get; set; }
    }

    public enum ItemChoiceType5 { CustomerID }

    public class InvoiceStructureCustomerInfo
    {
        [XmlElement("CustomerID"), XmlChoiceIdentifier("ItemElementName")]
        public string Item { get; set; }
        [XmlIgnore] public ItemChoiceType5 ItemElementName { get; set; }
        public AddressStructure BillingAddress { get; set; }
    }

    public enum ItemChoiceType6 { SupplierID }

    public class InvoiceStructureSupplierInfo
    {
        [XmlElement("SupplierID"), XmlChoiceIdentifier("ItemElementName")]
        public string Item { get; set; }
        [XmlIgnore] public ItemChoiceType6 ItemElementName { get; set; }
        public AddressStructure BillingAddress { get; set; }
    }

    public enum InvoiceStructureLineDebitCreditIndicator { D, C }

    public class InvoiceStructureLine
    {
        public string LineNumber { get; set; }
        public string ProductCode { get; set; }
        public string ProductDescription { get; set; }
        public decimal Quantity { get; set; }
        [XmlIgnore] public bool QuantitySpecified { get; set; }
        public decimal UnitPrice { get; set; }
        public DateTime TaxPointDate { get; set; }
        public string Description { get; set; }
        public AmountStructure InvoiceLineAmount { get; set; }
        public InvoiceStructureLineDebitCreditIndicator DebitCreditIndicator { get; set; }
    }

    public class InvoiceStructureDocumentTotals
    {
        [XmlElement("TaxInformationTotals")] public TaxInformationStructure[] TaxInformationTotals { get; set; }
        public decimal NetTotal { get; set; }
        public decimal GrossTotal { get; set; }
    }

    #endregion
}

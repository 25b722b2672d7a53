using System;
using System.Data;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;

using System.Data.SqlClient;


using MercatorApi;
using RennoRio.Wait;
using RennoRio.Sig;
using RennoRio._Dialogs;

using Dialogs2;


namespace RennoRio.Forms.Accounting.AccountingProcedures
{
    public static partial class Procedures
    {
        public static void ExportLuFaia()
        {
            // Validar Mercators < 8.30
            if ( Globals.MercatorVersion < 830 )
                return ;

            if ( !_Divers.EnsureDirectory( Globals.RepDataValue + StringPool.GetString( 361041 ) ) )
                return ;
            
            // parametros de sigs necessários para gerar o FAIA
            if ( !Globals.ParamIdentifMap.ContainsKey( "INF_Nome" )
            || !Globals.ParamIdentifMap.ContainsKey( "INF_Apelido" )
            || Globals.ParamIdentifMap[ "INF_Nome" ] == ""
            || Globals.ParamIdentifMap[ "INF_Apelido" ] == "" )
            {
                Dialogs.Stop
                (
                    _Divers.Iif_langue
                    (
                        Globals.Langue
                        ,  "Necessário definir o SIG parametro INF_Nome" 
                        ,  "The sig parameter INF_Nome need to be set my MercatorCL/MercatorCloud User"
                        ,  StringPool.GetString( 361224 )
                    )

                    + "\r\n\r\n" 
                    
                    + _Divers.Iif_langue
                    (
                        Globals.Langue
                        , "Necessário definir o SIG parametro INF_Apelido" 
                        , "The sig parameter INF_Apelido need to be set my MercatorCL/MercatorCloud User"
                        , "Necessário definir o SIG parametro INF_Apelido" 
                    )
                    +  StringPool.GetString( 16911 )
                );
                return ;
            }

            //nome do ano
            DialogAskComboRet ret = Dialogs.AskExercice
            ( 
                _Divers.Iif_langue
                ( 
                    Globals.Langue
                    , "Ano:"
                    , "Year:"
                    , StringPool.GetString( 357550 )
                )
            );
            if ( ret == null ) return ;

            //data fim do ano
            DataRow[] selest_exe = Globals.CptaExercicesTable.Select( StringPool.GetString( 357601 ) + ret.NumericId );
            if ( selest_exe.Length == 0 ) 
            {
                Dialogs.Stop( "Ano selecionado nao existe" );            
                return ;
            }

            DateTime selected_ExeFim = Convert.ToDateTime( selest_exe[0]["EXE_DatFim"] );

            if ( !MercatorController.xFunctions.xLookUpBool( "Ano Bloqueado?","AUXYLibre",ret.NumericId, "ParAnoLib="))
            {
                if ( !Dialogs.AnswerYesNo(
                string.Format(
                    _Divers.Iif_langue
                    ( 
                        Globals.Langue
                        ,"Ano {0} ainda nao bloqueado. Prefere exportar mesmo assim?", 
"Year {0} not blocked. Do you prefer export anyway?"
,"Ano {0} ainda nao bloqueado. Do you prefer export anyway?"
) , "\"" + ret.Lib + "\"") + StringPool.GetString( 5503 ) +  
_Divers.Iif_langue( Globals.Langue ,"Nota: Vai bloquear durante o teste?","Note: Block year during test?", StringPool.GetString( 31342 ) )) )
                    return ;
            }

            string fileFullName = StringPool.GetString( 361041 )
                                        + selected_ExeFim.ToString( "yyyyMMdd" , System.Globalization.DateTimeFormatInfo.InvariantInfo ) 
                                        + "_" + DateTime.Now.ToString( "HHmmss" , System.Globalization.DateTimeFormatInfo.InvariantInfo ) + ".xml";
            fileFullName = Globals.RepDataValue + StringPool.GetString( 361280 ) + fileFullName;

            FaiaFull.AuditFile auditFile = new FaiaFull.AuditFile();

            #region Header

            #region HEADER
            auditFile.Header = new FaiaFull.AuditFileHeader();
            auditFile.Header.AuditFileVersion = "1.0.1";
            auditFile.Header.AuditFileCountry = "PT";
            auditFile.Header.AuditFileDateCreated = DateTime.Today;
            auditFile.Header.SoftwareCompanyName = "Sample Soft,LDA";            
            auditFile.Header.SoftwareID = "CLI/MCLOUD+Mercator";
            if ( !string.IsNullOrEmpty( Globals.PathOnCValue ) )
            {
                auditFile.Header.SoftwareVersion = FileVersionInfo.GetVersionInfo(Globals.PathOnCValue + @"\RennoRio.exe").FileVersion;
            }
            else
            {
                auditFile.Header.SoftwareVersion = FileVersionInfo.GetVersionInfo(Globals.MainDirectory + @"\RennoRio.exe").FileVersion;
            }

            #region Header/Company
            auditFile.Header.Company = new FaiaFull.CompanyHeaderStructure();
            auditFile.Header.Company.Name = Globals.ParamIdentifMap[ StringPool.GetString( 138531 ) ];

            auditFile.Header.Company.RegistrationNumber = Globals.ParamIdentifMap["COM_NIF"].Replace( " ", "" ).Replace( StringPool.GetString( 100433 ), "" ).Replace( StringPool.GetString( 4744 ), "" );


            FaiaFull.AddressStructure cAddress1 = new FaiaFull.AddressStructure();
            cAddress1.Country = "PT";
            cAddress1.AddressType = FaiaFull.AddressStructureAddressType.billing_address;
            cAddress1.Number = Globals.ParamIdentifMap["COM_NumPolicia"];

            cAddress1.StreetName = Globals.ParamIdentifMap["COM_Morada"];
            cAddress1.PostalCode = Globals.ParamIdentifMap["COM_CodPost"];
            cAddress1.City = Globals.ParamIdentifMap["COM_Localidade"];
            auditFile.Header.Company.Address = new FaiaFull.AddressStructure[] { cAddress1 };

            #endregion

            #region Header/*
            auditFile.Header.DefaultCurrencyCode = "EUR";
            auditFile.Header.TaxAccountingBasis = "I";
            #endregion

            #region Header/Company/Contact;
            
            FaiaFull.ContactHeaderStructure cCont = new FaiaFull.ContactHeaderStructure();
            cCont.ContactPerson = new FaiaFull.PersonNameStructure();
            cCont.ContactPerson.FirstName = Globals.ParamIdentifMap["INF_Nome"];
            cCont.ContactPerson.LastName = Globals.ParamIdentifMap["INF_Apelido"];
            
            cCont.Telephone = Globals.ParamIdentifMap["COM_Telefone"];
            ((FaiaFull.CompanyHeaderStructure)(auditFile.Header.Company)).Contact = new FaiaFull.ContactInformationStructure[] { cCont };
            
            #endregion

            #endregion

            #endregion


            #region MasterFiles

            auditFile.MasterFiles = new FaiaFull.AuditFileMasterFiles();


            #region Account List

            string sqlExec = StringPool.GetString( 361491 );

            WaitStatic.WaitWindow(_Divers.Iif_langue( Globals.Langue, "Aguarde...", "Wait...", StringPool.GetString( 360211 ) ) + "A exportar Plano de Contas");

            DataSet di = MercatorApi.Api.Zselect(
                    Globals.RepDataValue
                    , sqlExec
                    , new MercatorSqlParam("AnoNome", (object)ret.NumericId, SqlDbType.TinyInt )
                );
            if ( di == null ) { WaitStatic.WaitClear(); return; }

            MercatorApi.Api.TrimEndDataSet(di);
            DataSet dContas = new DataSet();

            using ( System.IO.Stream xsdFaia = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("Mercator2006.Xsd.FAIA.xsd") )
            {
                try
                {
                    dContas.ReadXml(xsdFaia);
                }
                catch ( Exception ex )
                {
                    WaitStatic.WaitClear();
                    Dialogs.Stop( ex.Message );
                    return ;
                }
            }

            dContas.Tables[ 0 ].Columns.Remove( "index" );
            dContas.Tables[ 0 ].Columns.Remove( "SDQ_CtaMer" );


            #region apagar contas padrao que tem subcontas
            { 
                List<DataRow> removeRows = new List<DataRow>();
                foreach ( DataRow row in dContas.Tables[ 0 ].Rows ) 
                {
                    if( row[ StringPool.GetString( 362669 ) ].ToString().Length <= 2 || row[ StringPool.GetString( 362669 ) ].ToString() == "PC")
                    {
                        removeRows.Add( row );
                    }
                }
                for ( int _index = 6; _index >= 3; _index--)
                {
                    foreach ( DataRow row in dContas.Tables[ 0 ].Rows ) 
                    {
                        if( row[ StringPool.GetString( 362669 ) ].ToString().Length == _index )
                        {
                            foreach ( DataRow rowToDelere in dContas.Tables[ 0 ].Select( string.Format( StringPool.GetString( 362689 ), row[ StringPool.GetString( 362669 ) ].ToString().Substring( 0, row[ StringPool.GetString( 362669 ) ].ToString().Length - 1 )) ) )
                            {
                                if( rowToDelere[ StringPool.GetString( 362669 ) ].ToString().Length < _index )
                                {
                                    if ( !removeRows.Contains(rowToDelere) )
                                    {
                                        removeRows.Add( rowToDelere );
                                    }
                                }
                            }
                        }
                    }
                }

                foreach ( DataRow removeRow in removeRows )
                {
                    dContas.Tables[ 0 ].Rows.Remove( removeRow );
                }
            }
            #endregion

            StringBuilder sbErrors = new StringBuilder();
            //descarrega dados para objeto
            List<FaiaFull.AuditFileMasterFilesAccount> masterAccounts = new List<FaiaFull.AuditFileMasterFilesAccount>();
            foreach ( DataRow rowM in di.Tables[ 0 ].Rows)
            {
                FaiaFull.AuditFileMasterFilesAccount talliedAccount = new FaiaFull.AuditFileMasterFilesAccount();

                talliedAccount.AccountID = rowM[ StringPool.GetString( 71954 ) ].ToString();
                talliedAccount.AccountDescription = rowM[ "AccountDescription" ].ToString();

                string standardAccountID = FindBestPrefixMatch( dContas, rowM[ StringPool.GetString( 71954 ) ].ToString() );

                if( string.IsNullOrEmpty( standardAccountID ) )
                {
                    sbErrors.Append((sbErrors.Length > 0  ? "," : "" ) + rowM[ StringPool.GetString( 71954 ) ].ToString());
                    continue;
                }

                talliedAccount.StandardAccountID = standardAccountID;


                talliedAccount.AccountType = rowM[ "AccountType" ].ToString();
                talliedAccount.AccountCreationDate = Convert.ToDateTime(rowM["AccountCreationDate"]);


                decimal balance = Math.Round( Convert.ToDecimal( rowM[ "Item" ] ), 2 );
                if ( balance >= 0 ) 
                    talliedAccount.ItemElementName = FaiaFull.ItemChoiceType.CustomerCreditBalance;
                else 
                    talliedAccount.ItemElementName = FaiaFull.ItemChoiceType.CustomerDebitBalance;
                talliedAccount.Item = Math.Abs( balance );

                decimal openingBal = Math.Round(Convert.ToDecimal(rowM["Item1"]), 2);
                if (openingBal >= 0)
                    talliedAccount.Item1ElementName = FaiaFull.Item1ChoiceType.OpeningCreditBalance;
                else
                    talliedAccount.Item1ElementName = FaiaFull.Item1ChoiceType.OpeningDebitBalance;
                talliedAccount.Item1 = Math.Abs(openingBal);

                masterAccounts.Add( talliedAccount );
            }
            auditFile.MasterFiles.GeneralLedgerAccounts = masterAccounts.ToArray();

            if ( sbErrors.Length > 0 )
            {
                WaitStatic.WaitClear();

                Dialogs.Stop( _Divers.Iif_langue( Globals.Langue, StringPool.GetString( 362773 ), StringPool.GetString( 362888 ), StringPool.GetString( 363011 ) ) + sbErrors.ToString() + StringPool.GetString( 4744 ) );
                return;
            }
            #endregion


            using ( SqlCommand c = new SqlCommand( StringPool.GetString( 363130 ) ) )
            {
                MercatorApi.Api.SqlExec( Globals.RepDataValue, c );
            }

            #region TaxTable
            sqlExec = StringPool.GetString( 363257 );

            WaitStatic.WaitWindow(_Divers.Iif_langue( Globals.Langue, "Aguarde...", "Wait...", StringPool.GetString( 360211 ) ) + StringPool.GetString( 363737 ) );

            di = MercatorApi.Api.Zselect(
                    Globals.RepDataValue
                    , sqlExec
                    , new MercatorSqlParam("AnoNome", (object)ret.NumericId, SqlDbType.TinyInt )
                );
            if ( di == null ) { WaitStatic.WaitClear(); return; }
            MercatorApi.Api.TrimEndDataSet(di);

            List<FaiaFull.AuditFileMasterFilesTaxTableEntryTaxCodeDetails> taxCodes = new List<FaiaFull.AuditFileMasterFilesTaxTableEntryTaxCodeDetails>();
            foreach ( DataRow rowM in di.Tables[ 0 ].Rows )
            {
                FaiaFull.AuditFileMasterFilesTaxTableEntryTaxCodeDetails taxCode = new FaiaFull.AuditFileMasterFilesTaxTableEntryTaxCodeDetails();
                taxCode.TaxCode = rowM[ StringPool.GetString( 102271 ) ].ToString();
                taxCode.Country = rowM[ StringPool.GetString( 363796 ) ].ToString();
                taxCode.Description = ( rowM[ StringPool.GetString( 360823 ) ].ToString() == "" ) ? rowM[ StringPool.GetString( 363813 ) ].ToString() : rowM[ StringPool.GetString( 360823 ) ].ToString();
                taxCode.Item = Math.Round( Convert.ToDecimal( rowM[ StringPool.GetString( 72325 ) ] ) );
                if ( Convert.ToDateTime( rowM[ StringPool.GetString( 70221 ) ] ) != new DateTime( 1900, 1, 1 ) )
                {
                    taxCode.EffectiveDate = Convert.ToDateTime( rowM[ StringPool.GetString( 70221 ) ] );
                    taxCode.EffectiveDateSpecified = true;
                }
                if ( Convert.ToDateTime( rowM[ "EXE_DatFim" ] ) != new DateTime( 2099, 12, 31 ) )
                {
                    taxCode.ExpirationDate = Convert.ToDateTime( rowM[ "EXE_DatFim" ] );
                    taxCode.ExpirationDateSpecified = true;
                }
                taxCodes.Add( taxCode );
            }
            if ( taxCodes.Count > 0 )
            {
                FaiaFull.AuditFileMasterFilesTaxTableEntry taxEntry = new FaiaFull.AuditFileMasterFilesTaxTableEntry();
                taxEntry.Description = StringPool.GetString( 363826 );
                taxEntry.TaxType = "IVA";
                taxEntry.TaxCodeDetails = taxCodes.ToArray();
                auditFile.MasterFiles.TaxTable = new FaiaFull.AuditFileMasterFilesTaxTableEntry[] { taxEntry };
            }
            #endregion


            #region Customers
            SigBase customerSig = _SigsStatic.SigByModule( _SigEnum.CLI );
            bool customerHasCountryField = customerSig.FieldList.ContainsKey( StringPool.GetString( 363879 ) );
            sqlExec = string.Format( StringPool.GetString( 363898 ), customerHasCountryField ? StringPool.GetString( 364722 ) : "" );

            WaitStatic.WaitWindow(_Divers.Iif_langue( Globals.Langue, "Aguarde...", "Wait...", StringPool.GetString( 360211 ) ) + StringPool.GetString( 364743 ) );

            di = MercatorApi.Api.Zselect(
                    Globals.RepDataValue
                    , sqlExec
                    , new MercatorSqlParam("AnoNome", (object)ret.NumericId, SqlDbType.TinyInt )
                );
            if ( di == null ) { WaitStatic.WaitClear(); return; }
            MercatorApi.Api.TrimEndDataSet(di);

            List<FaiaFull.AuditFileMasterFilesCustomer> masterCustomers = new List<FaiaFull.AuditFileMasterFilesCustomer>();
            foreach ( DataRow rowM in di.Tables[ 0 ].Rows )
            {
                string vatNumber = rowM[ StringPool.GetString( 364804 ) ].ToString();

                FaiaFull.AuditFileMasterFilesCustomer customer = new FaiaFull.AuditFileMasterFilesCustomer();
                customer.CustomerID = rowM[ StringPool.GetString( 136201 ) ].ToString();
                customer.Name = rowM[ StringPool.GetString( 151688 ) ].ToString();
                customer.RegistrationNumber = vatNumber;

                decimal balance = Math.Round( Convert.ToDecimal( rowM[ "Item" ] ), 2 );
                if ( balance >= 0 )
                    customer.ItemElementName = FaiaFull.ItemChoiceType1.ClosingCreditBalance;
                else
                    customer.ItemElementName = FaiaFull.ItemChoiceType1.ClosingDebitBalance;
                customer.Item = Math.Abs( balance );

                decimal openingBal = Math.Round( Convert.ToDecimal( rowM[ "Item1" ] ), 2 );
                if ( openingBal >= 0 )
                    customer.Item1ElementName = FaiaFull.Item1ChoiceType1.OpeningCreditBalance;
                else
                    customer.Item1ElementName = FaiaFull.Item1ChoiceType1.OpeningDebitBalance;
                customer.Item1 = Math.Abs( openingBal );

                FaiaFull.AddressStructure customerAddress = new FaiaFull.AddressStructure();
                customerAddress.StreetName = rowM[ "StreetName" ].ToString();
                customerAddress.City = rowM[ "City" ].ToString();
                if ( customerHasCountryField )
                {
                    customerAddress.Country = rowM[ "Country" ].ToString() == "" ? Globals.ParamsMap[ "COM_Pais" ] : rowM[ "Country" ].ToString();
                }
                else
                {
                    customerAddress.Country = ( vatNumber.Length > 2 && !MercatorApi.Api.IsNumeric( vatNumber.Substring( 0, 1 ) ) && !MercatorApi.Api.IsNumeric( vatNumber.Substring( 1, 1 ) ) )
                        ? vatNumber.Substring( 0, 2 )
                        : Globals.ParamsMap[ "COM_Pais" ];
                }
                customerAddress.PostalCode = rowM[ "PostalCode" ].ToString();
                customer.Address = new FaiaFull.AddressStructure[] { customerAddress };

                masterCustomers.Add( customer );
            }
            auditFile.MasterFiles.Customers = masterCustomers.ToArray();
            #endregion


            #region Suppliers
            SigBase supplierSig = _SigsStatic.SigByModule( _SigEnum.FOU );
            bool supplierHasCountryField = supplierSig.FieldList.ContainsKey( StringPool.GetString( 364891 ) );
            sqlExec = string.Format( StringPool.GetString( 364910 ), supplierHasCountryField ? StringPool.GetString( 365734 ) : "" );

            WaitStatic.WaitWindow(_Divers.Iif_langue( Globals.Langue, "Aguarde...", "Wait...", StringPool.GetString( 360211 ) ) + StringPool.GetString( 365755 ) );

            di = MercatorApi.Api.Zselect(
                    Globals.RepDataValue
                    , sqlExec
                    , new MercatorSqlParam("AnoNome", (object)ret.NumericId, SqlDbType.TinyInt )
                );
            if ( di == null ) { WaitStatic.WaitClear(); return; }
            MercatorApi.Api.TrimEndDataSet(di);

            List<FaiaFull.AuditFileMasterFilesSupplier> masterSuppliers = new List<FaiaFull.AuditFileMasterFilesSupplier>();
            foreach ( DataRow rowM in di.Tables[ 0 ].Rows )
            {
                string vatNumber = rowM[ StringPool.GetString( 365816 ) ].ToString();

                FaiaFull.AuditFileMasterFilesSupplier supplier = new FaiaFull.AuditFileMasterFilesSupplier();
                supplier.SupplierID = rowM[ StringPool.GetString( 151718 ) ].ToString();
                supplier.Name = rowM[ StringPool.GetString( 136190 ) ].ToString();
                supplier.RegistrationNumber = vatNumber;

                decimal balance = Math.Round( Convert.ToDecimal( rowM[ "Item" ] ), 2 );
                if ( balance >= 0 )
                    supplier.ItemElementName = FaiaFull.ItemChoiceType2.ClosingCreditBalance;
                else
                    supplier.ItemElementName = FaiaFull.ItemChoiceType2.ClosingDebitBalance;
                supplier.Item = Math.Abs( balance );

                decimal openingBal = Math.Round( Convert.ToDecimal( rowM[ "Item1" ] ), 2 );
                if ( openingBal >= 0 )
                    supplier.Item1ElementName = FaiaFull.Item1ChoiceType2.OpeningCreditBalance;
                else
                    supplier.Item1ElementName = FaiaFull.Item1ChoiceType2.OpeningDebitBalance;
                supplier.Item1 = Math.Abs( openingBal );

                FaiaFull.AddressStructure supplierAddress = new FaiaFull.AddressStructure();
                supplierAddress.StreetName = rowM[ StringPool.GetString( 365835 ) ].ToString();
                supplierAddress.City = rowM[ StringPool.GetString( 365854 ) ].ToString();
                if ( supplierHasCountryField )
                {
                    supplierAddress.Country = rowM[ StringPool.GetString( 365869 ) ].ToString() == "" ? Globals.ParamsMap[ "COM_Pais" ] : rowM[ StringPool.GetString( 365869 ) ].ToString();
                }
                else
                {
                    supplierAddress.Country = ( vatNumber.Length > 2 && !MercatorApi.Api.IsNumeric( vatNumber.Substring( 0, 1 ) ) && !MercatorApi.Api.IsNumeric( vatNumber.Substring( 1, 1 ) ) )
                        ? vatNumber.Substring( 0, 2 )
                        : Globals.ParamsMap[ "COM_Pais" ];
                }
                supplierAddress.PostalCode = rowM[ StringPool.GetString( 365888 ) ].ToString();
                supplier.Address = new FaiaFull.AddressStructure[] { supplierAddress };

                masterSuppliers.Add( supplier );
            }
            auditFile.MasterFiles.Suppliers = masterSuppliers.ToArray();
            #endregion

            #endregion


            #region GeneralLedgerEntries
            sqlExec = StringPool.GetString( 365903 );

            WaitStatic.WaitWindow(_Divers.Iif_langue( Globals.Langue, "Aguarde...", "Wait...", StringPool.GetString( 360211 ) ) + StringPool.GetString( 367737 ) );

            di = MercatorApi.Api.Zselect(
                    Globals.RepDataValue
                    , sqlExec
                    , new MercatorSqlParam("AnoNome", (object)ret.NumericId, SqlDbType.TinyInt )
                );
            if ( di == null ) { WaitStatic.WaitClear(); return; }
            MercatorApi.Api.TrimEndDataSet(di, false, true);

            decimal journalTotalDebit = 0;
            decimal journalTotalCredit = 0;
            long journalTransactionsCount = 0;

            List<FaiaFull.AuditFileGeneralLedgerEntriesJournal> masterJournals = new List<FaiaFull.AuditFileGeneralLedgerEntriesJournal>();
            foreach ( DataRow rowJ in di.Tables[ 0 ].Rows )
            {
                FaiaFull.AuditFileGeneralLedgerEntriesJournal journal = new FaiaFull.AuditFileGeneralLedgerEntriesJournal();
                journal.JournalID = rowJ[ StringPool.GetString( 23601 ) ].ToString();
                journal.Description = ( rowJ[ StringPool.GetString( 360823 ) ].ToString() == "" ) ? rowJ[ StringPool.GetString( 23601 ) ].ToString() : rowJ[ StringPool.GetString( 360823 ) ].ToString();
                journal.Type = rowJ[ "AccountType" ].ToString();
                masterJournals.Add( journal );

                List<FaiaFull.AuditFileGeneralLedgerEntriesJournalTransaction> transactions = new List<FaiaFull.AuditFileGeneralLedgerEntriesJournalTransaction>();
                FaiaFull.AuditFileGeneralLedgerEntriesJournalTransaction currentTransaction = null;
                List<FaiaFull.AuditFileGeneralLedgerEntriesJournalTransactionLine> transactionLines = null;
                long previousNumDoc = -999999999L;

                foreach ( DataRow rowT in di.Tables[ 1 ].Select( string.Format( StringPool.GetString( 367798 ), MercatorApi.Api.UnquoteSql( rowJ[ StringPool.GetString( 23601 ) ].ToString() ) ), StringPool.GetString( 367825 ) ) )
                {
                    if ( previousNumDoc != Convert.ToInt64( rowT[ "NumDoc" ] ) )
                    {
                        if ( transactionLines != null ) currentTransaction.Line = transactionLines.ToArray();

                        currentTransaction = new FaiaFull.AuditFileGeneralLedgerEntriesJournalTransaction();
                        transactionLines = new List<FaiaFull.AuditFileGeneralLedgerEntriesJournalTransactionLine>();

                        if ( rowT[ "CustId" ] != DBNull.Value )
                            currentTransaction.CustomerID = rowT[ "CustId" ].ToString();
                        else if ( rowT[ "SuppId" ] != DBNull.Value )
                            currentTransaction.SupplierID = rowT[ "SuppId" ].ToString();

                        currentTransaction.GLPostingDate = Convert.ToDateTime( rowT[ StringPool.GetString( 33195 ) ] );
                        currentTransaction.Period = MercatorApi.Api.Right( rowT[ StringPool.GetString( 70151 ) ].ToString(), 3 ).TrimStart();
                        currentTransaction.PeriodYear = selected_ExeFim.Year.ToString();
                        currentTransaction.SystemEntryDate = currentTransaction.GLPostingDate;
                        currentTransaction.TransactionDate = currentTransaction.GLPostingDate;
                        currentTransaction.TransactionID = rowT[ StringPool.GetString( 23601 ) ].ToString() + " " + rowT[ "NumDoc" ].ToString();
                        currentTransaction.Description = ( rowT[ StringPool.GetString( 30407 ) ].ToString() == "" ) ? currentTransaction.TransactionID : rowT[ StringPool.GetString( 30407 ) ].ToString();

                        transactions.Add( currentTransaction );
                        journalTransactionsCount ++;
                        previousNumDoc = Convert.ToInt64( rowT[ "NumDoc" ] );
                    }

                    FaiaFull.AuditFileGeneralLedgerEntriesJournalTransactionLine transactionLine = new FaiaFull.AuditFileGeneralLedgerEntriesJournalTransactionLine();
                    transactionLine.RecordID = rowT[ StringPool.GetString( 27911 ) ].ToString();
                    transactionLine.AccountID = rowT[ StringPool.GetString( 83515 ) ].ToString();
                    if ( rowT[ "CustId" ] != DBNull.Value )
                        transactionLine.CustomerID = rowT[ "CustId" ].ToString();
                    else if ( rowT[ "SuppId" ] != DBNull.Value )
                        transactionLine.SupplierID = rowT[ "SuppId" ].ToString();

                    if ( Globals.ApplicationKind != MercatorAppl.MCPTA )
                    {
                        if ( rowT[ StringPool.GetString( 45518 ) ].ToString() != "" )
                            transactionLine.SourceDocumentID = rowT[ StringPool.GetString( 45518 ) ].ToString();
                    }

                    transactionLine.Description = ( rowT[ StringPool.GetString( 30386 ) ].ToString() != "" )
                        ? rowT[ StringPool.GetString( 30386 ) ].ToString()
                        : rowT[ StringPool.GetString( 23601 ) ].ToString() + StringPool.GetString( 10948 ) + rowT[ "NumDoc" ].ToString() + StringPool.GetString( 10948 ) + rowT[ StringPool.GetString( 102271 ) ].ToString();

                    decimal lineAmount = Math.Round( Convert.ToDecimal( rowT[ StringPool.GetString( 60299 ) ] ), 2 );
                    decimal lineCurrencyAmount = Math.Round( Convert.ToDecimal( rowT[ StringPool.GetString( 60286 ) ] ), Convert.ToInt32( rowT[ "DecPrv" ] ) );

                    transactionLine.Item = new FaiaFull.AmountStructure();
                    transactionLine.Item.Amount = Math.Abs( lineAmount );
                    transactionLine.Item.CurrencyAmount = Math.Abs( lineCurrencyAmount );
                    transactionLine.Item.CurrencyCode = rowT[ "Currency" ].ToString();

                    if ( lineAmount >= 0 )
                    {
                        transactionLine.ItemElementName = FaiaFull.ItemChoiceType4.CreditAmount;
                        journalTotalCredit += lineAmount;
                    }
                    else
                    {
                        transactionLine.ItemElementName = FaiaFull.ItemChoiceType4.DebitAmount;
                        journalTotalDebit -= lineAmount;
                    }

                    if ( rowT[ StringPool.GetString( 102271 ) ] != DBNull.Value )
                    {
                        FaiaFull.TaxInformationStructure lineTax = new FaiaFull.TaxInformationStructure();
                        lineTax.TaxAmount = new FaiaFull.AmountStructure();
                        lineTax.TaxAmount.Amount = Math.Abs( Math.Round( Convert.ToDecimal( rowT[ StringPool.GetString( 72176 ) ] ), 2 ) );
                        lineTax.TaxAmount.CurrencyAmount = Math.Abs( Math.Round( Convert.ToDecimal( rowT[ StringPool.GetString( 60733 ) ] ), Convert.ToInt32( rowT[ "DecPrv" ] ) ) );
                        lineTax.TaxAmount.CurrencyCode = rowT[ "Currency" ].ToString();
                        lineTax.TaxCode = rowT[ StringPool.GetString( 102271 ) ].ToString();
                        lineTax.TaxType = "IVA";
                        transactionLine.TaxInformation = new FaiaFull.TaxInformationStructure[] { lineTax };
                    }

                    transactionLines.Add( transactionLine );
                }
                if ( transactionLines != null ) currentTransaction.Line = transactionLines.ToArray();

                journal.Transaction = transactions.ToArray();
            }

            auditFile.GeneralLedgerEntries = new FaiaFull.AuditFileGeneralLedgerEntries();
            auditFile.GeneralLedgerEntries.Journal = masterJournals.ToArray();
            auditFile.GeneralLedgerEntries.NumberOfEntries = journalTransactionsCount.ToString();
            auditFile.GeneralLedgerEntries.TotalCredit = journalTotalCredit;
            auditFile.GeneralLedgerEntries.TotalDebit = journalTotalDebit;
            #endregion


            if ( Globals.ApplicationKind != MercatorAppl.MCPTA )
            {
                #region UOM_Table / Products
                string productsSqlFormat = StringPool.GetString( 367848 );
                string productFilter;
                if ( Globals.ParamsMap[ StringPool.GetString( 368444 ) ] == StringPool.GetString( 81429 )
                || Globals.ParamsMap[ StringPool.GetString( 368444 ) ] == StringPool.GetString( 10191 )
                || Globals.ParamsMap[ StringPool.GetString( 368444 ) ] == StringPool.GetString( 2627 ) )
                {
                    productFilter = StringPool.GetString( 368468 ) + Globals.ParamsMap[ StringPool.GetString( 368444 ) ];
                }
                else
                {
                    productFilter = StringPool.GetString( 368463 );
                }
                sqlExec = string.Format( productsSqlFormat, productFilter );
                if ( Globals.ApplicationKind == MercatorAppl.MFACT || Globals.ApplicationKind == MercatorAppl.MFD )
                    sqlExec += StringPool.GetString( 368479 );
                sqlExec += StringPool.GetString( 368837 );

                WaitStatic.WaitWindow(_Divers.Iif_langue( Globals.Langue, "Aguarde...", "Wait...", StringPool.GetString( 360211 ) ) + StringPool.GetString( 369117 ) );

                di = MercatorApi.Api.Zselect(
                        Globals.RepDataValue
                        , sqlExec
                        , new MercatorSqlParam("AnoNome", (object)ret.NumericId, SqlDbType.TinyInt )
                    );
                if ( di == null ) { WaitStatic.WaitClear(); return; }
                MercatorApi.Api.TrimEndDataSet(di, false, true);


                List<FaiaFull.AuditFileMasterFilesUOMTableEntry> masterUoms = new List<FaiaFull.AuditFileMasterFilesUOMTableEntry>();

                foreach ( DataRow rowM in di.Tables[ 0 ].Rows ) 
                {
                    FaiaFull.AuditFileMasterFilesUOMTableEntry uoms = new FaiaFull.AuditFileMasterFilesUOMTableEntry();

                    uoms.Description = rowM[ StringPool.GetString( 369176 ) ].ToString();
                    uoms.UnitOfMeasure = rowM[ StringPool.GetString( 369176 ) ].ToString();

                    masterUoms.Add( uoms );
                }
                if ( masterUoms.Count > 0 ) 
                    auditFile.MasterFiles.UOMTable = masterUoms.ToArray();


                List<FaiaFull.AuditFileMasterFilesProduct> masterProducts = new List<FaiaFull.AuditFileMasterFilesProduct>();

                foreach ( DataRow rowM in di.Tables[ 1 ].Rows ) 
                {
                    FaiaFull.AuditFileMasterFilesProduct products = new FaiaFull.AuditFileMasterFilesProduct();

                    products.ProductCode = rowM[ StringPool.GetString( 4670 ) ].ToString();
                    products.Description = rowM[ StringPool.GetString( 287954 ) ].ToString();
                    if ( rowM[ "NumeroSerie" ].ToString() != "" ) products.ProductNumberCode = rowM[ "NumeroSerie" ].ToString();
                    products.UOMBase = ( rowM[ StringPool.GetString( 369176 ) ].ToString() ==  "" ) ? "Numero" : MercatorApi.Api.Left( rowM[ StringPool.GetString( 369176 ) ].ToString(), 9 );
                    products.UOMStandard = products.UOMBase;
                    products.UOMToUOMBaseConversionFactor = 1;

                    masterProducts.Add( products );

                }
                if ( masterProducts.Count > 0 ) 
                    auditFile.MasterFiles.Products = masterProducts.ToArray();

                #endregion


                #region SalesInvoices
                sqlExec = StringPool.GetString( 369207 ) + ( customerHasCountryField ? StringPool.GetString( 369911 ) : "" ) + StringPool.GetString( 369932 );

                WaitStatic.WaitWindow(_Divers.Iif_langue( Globals.Langue, "Aguarde...", "Wait...", StringPool.GetString( 360211 ) ) + "A exporter les factures de vente");

                di = MercatorApi.Api.Zselect(
                        Globals.RepDataValue
                        , sqlExec
                        , new MercatorSqlParam("AnoNome", (object)ret.NumericId, SqlDbType.TinyInt )
                    );
                if ( di == null ) { WaitStatic.WaitClear(); return; }

                MercatorApi.Api.TrimEndDataSet(di, false, true);

                long numberSaleInvoices = 0;
                decimal salesTotalDebit = 0;
                decimal salesTotalCredit = 0;

                string previousID = null;

                List<FaiaFull.InvoiceStructure> masterInvoice = new List<FaiaFull.InvoiceStructure>();
                List<FaiaFull.InvoiceStructureLine> masterInvoiceLines = null;

                FaiaFull.InvoiceStructure currentInvoice = null;
                foreach ( DataRow rowI in di.Tables[ 0 ].Rows) 
                {
                    string cSystemID = rowI[ StringPool.GetString( 23601 ) ].ToString().PadRight( 5 ) + rowI[ "NumDoc" ].ToString().PadLeft( 10 );

                    if ( previousID != cSystemID ) 
                    {
                        previousID = cSystemID;
                        if ( currentInvoice != null ) currentInvoice.Line = masterInvoiceLines.ToArray();

                        currentInvoice = new FaiaFull.InvoiceStructure();


                        currentInvoice.SystemID = cSystemID;

                        if ( rowI[ "TransactionID" ].ToString() != "" )
                            currentInvoice.TransactionID = rowI[ "TransactionID" ].ToString() + " " + rowI[ "NumDoc" ].ToString();

                        currentInvoice.InvoiceNo = rowI[ StringPool.GetString( 23601 ) ].ToString() + " " + rowI[ "NumDoc" ].ToString();
                        currentInvoice.InvoiceDate = Convert.ToDateTime( rowI[ StringPool.GetString( 33195 ) ] );
                        currentInvoice.BranchStoreNumber = rowI[ "Serie" ].ToString();

                        FaiaFull.InvoiceStructureCustomerInfo invCustomer = new FaiaFull.InvoiceStructureCustomerInfo();
                        invCustomer.ItemElementName = FaiaFull.ItemChoiceType5.CustomerID;
                        invCustomer.Item = rowI[ "CustId" ].ToString();

                        invCustomer.BillingAddress = new FaiaFull.AddressStructure();

                        string customerCountryCode = rowI[ StringPool.GetString( 364804 ) ].ToString();

                        invCustomer.BillingAddress.StreetName = rowI[ "StreetName" ].ToString();
                        invCustomer.BillingAddress.PostalCode = rowI[ "PostalCode" ].ToString();
                        invCustomer.BillingAddress.City = rowI[ "City" ].ToString();
                        if ( customerHasCountryField )
                        {
                            invCustomer.BillingAddress.Country = rowI[ "Country" ].ToString() == "" ? Globals.ParamsMap[ "COM_Pais" ] : rowI[ "Country" ].ToString();
                        }
                        else
                        {
                            invCustomer.BillingAddress.Country = ( customerCountryCode.Length > 2 && (MercatorApi.Api.IsNumeric(customerCountryCode.Substring(0,1)) == false && MercatorApi.Api.IsNumeric(customerCountryCode.Substring(1,1)) == false)) 
                                ? customerCountryCode.Substring(0,2)
                                : Globals.ParamsMap[ "COM_Pais" ];
                        }
                        currentInvoice.Item = invCustomer;

                        
                        currentInvoice.DocumentTotals = new FaiaFull.InvoiceStructureDocumentTotals();
                        currentInvoice.DocumentTotals.GrossTotal = Math.Round( Convert.ToDecimal( rowI["GrossTotalMerc"] ), 2 );
                        currentInvoice.DocumentTotals.NetTotal = Math.Round( Convert.ToDecimal( rowI["NetTotalMerc"] ), 2);

                        List<FaiaFull.TaxInformationStructure> taxInformation = new List<FaiaFull.TaxInformationStructure>();
                        for (Int32 j = 1; j <= 9; j++)
                        {
                            if (Math.Round(Convert.ToDouble(rowI["aTExAc" + j]), 2) != 0)
                            {    
                                FaiaFull.TaxInformationStructure invoiceTaxes = new FaiaFull.TaxInformationStructure();
                                invoiceTaxes.TaxType = "IVA";
                                invoiceTaxes.TaxBaseSpecified = true;
                                invoiceTaxes.TaxPercentageSpecified = true;
                                invoiceTaxes.TaxPercentage = Convert.ToDecimal(rowI["TgIva" + j]);
                                invoiceTaxes.TaxBase = Math.Round(Convert.ToDecimal(rowI["aTExAc" + j]) * Convert.ToDecimal(rowI["faiaExchangeToEur"]), 2);

                                invoiceTaxes.TaxAmount = new FaiaFull.AmountStructure();
                                invoiceTaxes.TaxAmount.Amount = Math.Round(Convert.ToDecimal(rowI["aTCalc" + j]) * Convert.ToDecimal(rowI["faiaExchangeToEur"]), 2);
                                invoiceTaxes.TaxAmount.CurrencyAmount = Math.Round(Convert.ToDecimal(rowI["aTCalc" + j]), Convert.ToInt32(rowI["DecPrv"]));
                                invoiceTaxes.TaxAmount.CurrencyCode = rowI["Currency"].ToString();

                                taxInformation.Add(invoiceTaxes);
                            }
                        }
                        if (taxInformation.Count > 0)
                        {
                            currentInvoice.DocumentTotals.TaxInformationTotals = taxInformation.ToArray();
                        }

                        numberSaleInvoices ++;
                        masterInvoice.Add(currentInvoice);

                        masterInvoiceLines = new List<FaiaFull.InvoiceStructureLine>();
                    }


                    FaiaFull.InvoiceStructureLine currentLine = new FaiaFull.InvoiceStructureLine();

                    currentLine.ProductCode = rowI[ StringPool.GetString( 4525 ) ].ToString();
                    currentLine.ProductDescription = rowI[ "ProductDescription" ].ToString();

                    currentLine.LineNumber = Convert.ToString(masterInvoiceLines.Count + 1);
                    currentLine.Quantity = Math.Round(Convert.ToDecimal(rowI["Quantity"]), Globals.N_DEC_Q);
                    currentLine.QuantitySpecified = true;
                    currentLine.UnitPrice = Math.Round( Convert.ToDecimal( rowI["UnitPrice"] ) * Convert.ToDecimal( rowI["faiaExchangeToEur"] ), 2 );
                    currentLine.TaxPointDate = Convert.ToDateTime(rowI[ StringPool.GetString( 33195 ) ]);
                    currentLine.Description = rowI[ StringPool.GetString( 23601 ) ].ToString() + StringPool.GetString( 10948 ) + rowI[ "NumDoc" ].ToString() + StringPool.GetString( 10948 ) + Convert.ToString(masterInvoiceLines.Count + 1);


                    currentLine.InvoiceLineAmount = new FaiaFull.AmountStructure();
                    currentLine.InvoiceLineAmount.Amount = Math.Abs(Math.Round(Convert.ToDecimal(rowI["Amount"]) * Convert.ToDecimal(rowI["faiaExchangeToEur"]), 2));
                    currentLine.InvoiceLineAmount.CurrencyAmount = Math.Abs(Math.Round(Convert.ToDecimal(rowI["Amount"]), Convert.ToInt32(rowI["DecPrv"])));
                    currentLine.InvoiceLineAmount.CurrencyCode = rowI["Currency"].ToString();

                    if ( Convert.ToDecimal( rowI["Amount"] ) >= 0 )
                    {
                        currentLine.DebitCreditIndicator = FaiaFull.InvoiceStructureLineDebitCreditIndicator.C;
                        salesTotalCredit += Math.Round(Convert.ToDecimal(rowI["Amount"]) * Convert.ToDecimal(rowI["faiaExchangeToEur"]), 2);
                    }
                    else
                    {
                        currentLine.DebitCreditIndicator = FaiaFull.InvoiceStructureLineDebitCreditIndicator.D;
                        salesTotalDebit -= Math.Round(Convert.ToDecimal(rowI["Amount"]) * Convert.ToDecimal(rowI["faiaExchangeToEur"]), 2);
                    }

                    masterInvoiceLines.Add(currentLine);
                }


                if ( currentInvoice != null ) currentInvoice.Line = masterInvoiceLines.ToArray();

                if (numberSaleInvoices > 0)
                {
                    auditFile.SourceDocuments = new FaiaFull.AuditFileSourceDocuments();
                    auditFile.SourceDocuments.SalesInvoices = new FaiaFull.AuditFileSourceDocumentsSalesInvoices();
                    auditFile.SourceDocuments.SalesInvoices.Invoice = masterInvoice.ToArray();

                    auditFile.SourceDocuments.SalesInvoices.NumberOfEntries = numberSaleInvoices.ToString();
                    auditFile.SourceDocuments.SalesInvoices.TotalCredit = salesTotalCredit;
                    auditFile.SourceDocuments.SalesInvoices.TotalDebit = salesTotalDebit;
                }
                #endregion


                #region PurchaseInvoices

                if ( Globals.ApplicationKind == MercatorAppl.MFACT || Globals.ApplicationKind == MercatorAppl.MFD ) 
                {
                    sqlExec = StringPool.GetString( 372110 ) + ( supplierHasCountryField ? StringPool.GetString( 372814 ) : "" ) + StringPool.GetString( 372835 );

                    WaitStatic.WaitWindow(
                        _Divers.Iif_langue(Globals.Langue, "Aguarde...", "Wait...", StringPool.GetString( 360211 ))
                        + "A exportar Faturas de compra"
                    );
                    di = MercatorApi.Api.Zselect(
                            Globals.RepDataValue
                            , sqlExec
                            , new MercatorSqlParam("AnoNome", (object)ret.NumericId, SqlDbType.TinyInt )
                        );
                    if ( di == null ) { WaitStatic.WaitClear(); return; }

                    MercatorApi.Api.TrimEndDataSet(di, false, true);


                    long supplierPaysCount = 0; //numero de faturas de compra recebidas              
                    decimal supplierPaysTotalCredit = 0; //soma do credito 
                    decimal supplierPaysTotalDebit = 0; //soma do debito

                    previousID = null;

                    List<FaiaFull.InvoiceStructure> masterPurchaseInvoice = new List<FaiaFull.InvoiceStructure>();
                    List<FaiaFull.InvoiceStructureLine> masterPurchaseInvoiceLines = null;

                    FaiaFull.InvoiceStructure currentPurchaseInvoice = null;


                    foreach ( DataRow rowI in di.Tables[ 0 ].Rows) 
                    {
                        string x_sytemID = rowI[ StringPool.GetString( 23601 ) ].ToString().PadRight( 5 ) + rowI[ "NumDoc" ].ToString().PadLeft( 10 );

                        if ( previousID != x_sytemID ) 
                        {
                            previousID = x_sytemID;
                            if ( currentPurchaseInvoice != null ) currentPurchaseInvoice.Line = masterPurchaseInvoiceLines.ToArray();

                            currentPurchaseInvoice = new FaiaFull.InvoiceStructure();

                            currentPurchaseInvoice.SystemID = x_sytemID;

                            if ( rowI[ "TransactionID" ].ToString() != "" )
                                currentPurchaseInvoice.TransactionID = rowI[ "TransactionID" ].ToString() + " " + rowI[ "NumDoc" ].ToString();
                            currentPurchaseInvoice.InvoiceNo = rowI[ StringPool.GetString( 23601 ) ].ToString() + " " + rowI[ "NumDoc" ].ToString();
                            currentPurchaseInvoice.InvoiceDate = Convert.ToDateTime( rowI[ StringPool.GetString( 33195 ) ] );
                            currentPurchaseInvoice.BranchStoreNumber =  rowI[ "Serie" ].ToString();

                            FaiaFull.InvoiceStructureSupplierInfo invSupplier = new FaiaFull.InvoiceStructureSupplierInfo();
                            invSupplier.ItemElementName = FaiaFull.ItemChoiceType6.SupplierID;
                            invSupplier.Item = rowI[ "SuppId" ].ToString();

                            invSupplier.BillingAddress = new FaiaFull.AddressStructure();

                            string supplierCountryCode = rowI[ StringPool.GetString( 365816 ) ].ToString();

                            invSupplier.BillingAddress.StreetName = rowI[ StringPool.GetString( 365835 ) ].ToString();
                            invSupplier.BillingAddress.PostalCode = rowI[ StringPool.GetString( 365888 ) ].ToString();
                            invSupplier.BillingAddress.City = rowI[ StringPool.GetString( 365854 ) ].ToString();
                            if ( supplierHasCountryField )
                            {
                                invSupplier.BillingAddress.Country = rowI[ StringPool.GetString( 365869 ) ].ToString() == "" ? Globals.ParamsMap[ "COM_Pais" ] : rowI[ StringPool.GetString( 365869 ) ].ToString();
                            }
                            else
                            {
                                invSupplier.BillingAddress.Country = ( supplierCountryCode.Length > 2 && (MercatorApi.Api.IsNumeric(supplierCountryCode.Substring(0,1)) == false && MercatorApi.Api.IsNumeric(supplierCountryCode.Substring(1,1)) == false)) 
                                    ? supplierCountryCode.Substring(0,2) 
                                    : Globals.ParamsMap[ "COM_Pais" ];
                            }

                            currentPurchaseInvoice.Item = invSupplier;

                            currentPurchaseInvoice.DocumentTotals = new FaiaFull.InvoiceStructureDocumentTotals();
                            currentPurchaseInvoice.DocumentTotals.GrossTotal = Math.Round( Convert.ToDecimal( rowI["GrossTotalMerc"] ), 2 ); 
                            currentPurchaseInvoice.DocumentTotals.NetTotal = Math.Round( Convert.ToDecimal( rowI["NetTotalMerc"] ), 2 );

                            List<FaiaFull.TaxInformationStructure> taxInformationPurchase = new List<FaiaFull.TaxInformationStructure>();
                            for (Int32 j = 1; j <= 9; j++)
                            {
                                if (Math.Round(Convert.ToDouble(rowI["aTExAc" + j]), 2) != 0)
                                {
                                    FaiaFull.TaxInformationStructure invoiceTaxes = new FaiaFull.TaxInformationStructure();
                                    invoiceTaxes.TaxType = "IVA";
                                    invoiceTaxes.TaxBaseSpecified = true;
                                    invoiceTaxes.TaxPercentageSpecified = true;
                                    invoiceTaxes.TaxPercentage = Convert.ToDecimal(rowI["TgIva" + j]);
                                    invoiceTaxes.TaxBase = Math.Round(Convert.ToDecimal(rowI["aTExAc" + j]) * Convert.ToDecimal(rowI["faiaExchangeToEur"]), 2);

                                    invoiceTaxes.TaxAmount = new FaiaFull.AmountStructure();
                                    invoiceTaxes.TaxAmount.Amount = Math.Round(Convert.ToDecimal(rowI["aTCalc" + j]) * Convert.ToDecimal(rowI["faiaExchangeToEur"]), 2);
                                    invoiceTaxes.TaxAmount.CurrencyAmount = Math.Round(Convert.ToDecimal(rowI["aTCalc" + j]), Convert.ToInt32(rowI["DecPrv"]));
                                    invoiceTaxes.TaxAmount.CurrencyCode = rowI["Currency"].ToString();

                                    taxInformationPurchase.Add(invoiceTaxes);
                                }
                            }
                            if (taxInformationPurchase.Count > 0)
                            {
                                currentPurchaseInvoice.DocumentTotals.TaxInformationTotals = taxInformationPurchase.ToArray();
                            }


                            supplierPaysCount ++;
                            masterPurchaseInvoice.Add( currentPurchaseInvoice );

                            masterPurchaseInvoiceLines = new List<FaiaFull.InvoiceStructureLine>();
                        }

                        FaiaFull.InvoiceStructureLine currentLine = new FaiaFull.InvoiceStructureLine();


                        currentLine.ProductCode = rowI[ StringPool.GetString( 4525 ) ].ToString();
                        currentLine.ProductDescription = rowI[ "ProductDescription" ].ToString();
                        currentLine.LineNumber = Convert.ToString(masterPurchaseInvoiceLines.Count + 1);
                        currentLine.Quantity = Math.Round(Convert.ToDecimal(rowI["Quantity"]), Globals.N_DEC_Q);
                        currentLine.QuantitySpecified = true;
                        currentLine.UnitPrice = Math.Round( Convert.ToDecimal( rowI["UnitPrice"] ) * Convert.ToDecimal( rowI["faiaExchangeToEur"] ), 2 );
                        currentLine.TaxPointDate = Convert.ToDateTime(rowI[ StringPool.GetString( 33195 ) ]);
                        currentLine.Description = rowI[ StringPool.GetString( 23601 ) ].ToString() + StringPool.GetString( 10948 ) + rowI[ "NumDoc" ].ToString() + StringPool.GetString( 10948 ) + Convert.ToString(masterPurchaseInvoiceLines.Count + 1);


                        currentLine.InvoiceLineAmount = new FaiaFull.AmountStructure();
                        currentLine.InvoiceLineAmount.Amount = Math.Abs(Math.Round(Convert.ToDecimal(rowI["Amount"]) * Convert.ToDecimal(rowI["faiaExchangeToEur"]), 2));
                        currentLine.InvoiceLineAmount.CurrencyAmount = Math.Abs(Math.Round(Convert.ToDecimal(rowI["Amount"]), Convert.ToInt32(rowI["DecPrv"])));
                        currentLine.InvoiceLineAmount.CurrencyCode = rowI["Currency"].ToString();

                        if (Convert.ToDecimal(rowI["Amount"]) >= 0)
                        {
                            currentLine.DebitCreditIndicator = FaiaFull.InvoiceStructureLineDebitCreditIndicator.D;
                            supplierPaysTotalDebit += Math.Round(Convert.ToDecimal(rowI["Amount"]) * Convert.ToDecimal(rowI["faiaExchangeToEur"]), 2);
                        }
                        else
                        {
                            currentLine.DebitCreditIndicator = FaiaFull.InvoiceStructureLineDebitCreditIndicator.C;
                            supplierPaysTotalCredit -= Math.Round(Convert.ToDecimal(rowI["Amount"]) * Convert.ToDecimal(rowI["faiaExchangeToEur"]), 2);
                        }

                        masterPurchaseInvoiceLines.Add(currentLine);
                    }


                    if ( currentPurchaseInvoice != null ) currentPurchaseInvoice.Line = masterPurchaseInvoiceLines.ToArray();

                    if (supplierPaysCount > 0)
                    {
                        if (auditFile.SourceDocuments == null) {
                            auditFile.SourceDocuments = new FaiaFull.AuditFileSourceDocuments(); 
                        }
                        auditFile.SourceDocuments.PurchaseInvoices = new FaiaFull.AuditFileSourceDocumentsPurchaseInvoices();
                        auditFile.SourceDocuments.PurchaseInvoices.Invoice = masterPurchaseInvoice.ToArray();

                        auditFile.SourceDocuments.PurchaseInvoices.NumberOfEntries = supplierPaysCount.ToString();
                        auditFile.SourceDocuments.PurchaseInvoices.TotalCredit = supplierPaysTotalCredit;
                        auditFile.SourceDocuments.PurchaseInvoices.TotalDebit = supplierPaysTotalDebit;
                    }
                }

                #endregion
            }


            if ( faiaCreatingHandler != null )
            {
                FaiaCreatingEventArgs creatingArgs = new FaiaCreatingEventArgs( fileFullName, auditFile );
                faiaCreatingHandler( creatingArgs );
                fileFullName = creatingArgs.FileName;
            }

            #region export file
            WaitStatic.WaitWindow( _Divers.Iif_langue
                ( 
                    Globals.Langue
                    , StringPool.GetString( 375000 ), StringPool.GetString( 375041 ), StringPool.GetString( 375098 ) 
                ) );
            try
            {
                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer( typeof( FaiaFull.AuditFile ) );

                using ( System.IO.StreamWriter file = new System.IO.StreamWriter(fileFullName) )
                {
                    serializer.Serialize(file, auditFile);    
                }
            }
            catch ( Exception ex ) 
            {
                WaitStatic.WaitClear();

                string msg = string.Format( _Divers.Iif_langue
                    ( 
                        Globals.Langue
                        , "Erro ao gerar o ficheiro FAIA:\r\n[{0}]\r\n\r\n"
                        , "Error generating FAIA file:\r\n[{0}]\r\n\r\n"
                        , StringPool.GetString( 11116 )
                    )
                    , fileFullName 
                );
                string msgOut = ex.Message;
                string msgInner = ( ex.InnerException != null && ex.Message != ex.InnerException.Message )
                    ? StringPool.GetString( 5503 ) + ex.InnerException.Message
                    : "";

                Dialogs.Stop( msg + StringPool.GetString( 5503 ) + msgOut + msgInner );
                return;
            }

            // Validar o XML
            MercatorApi.Api.XmlValidateRet valEx = MercatorApi.Api.XmlValidate(fileFullName, MercatorApi.Api.XsdEnum.Faia);

            WaitStatic.WaitClear();

            if ( valEx.ListExceptions.Count == 0 )
            {
                Dialogs.Stop( string.Format
                ( 
                    _Divers.Iif_langue( Globals.Langue, "Ficheiro gerado com sucesso!\n{0}" , 
"Documento {0} gerado com sucesso!",
StringPool.GetString( 139760 )
), fileFullName ) );
                return;
            }

            StringBuilder msgB = new StringBuilder();

            msgB.AppendLine( fileFullName );
            msgB.AppendLine( _Divers.Iif_langue( Globals.Langue, "Explicação das excepções:", "Exceptions (Explanation):", StringPool.GetString( 375273 ) ) );
            msgB.AppendLine();

            foreach ( MercatorApi.Api.XmlValidateError exs in valEx.ListExceptions )
            {
                msgB.AppendLine
                (
                    _Divers.Iif_langue( Globals.Langue, "Linha:","Line:", StringPool.GetString( 375358 ) ) + " " + exs.LineNumber
                );

                msgB.AppendLine
                (
                    StringPool.GetString( 375369 ) + MercatorApi.Api.ReadLine( fileFullName, exs.LineNumber )
                );

                msgB.AppendLine( exs.Message );
                msgB.AppendLine();
            }

            _Divers.OpenTextAsFile( msgB );

            Dialogs.Stop( 
                string.Format
                (
                    _Divers.Iif_langue( Globals.Langue, 
                        StringPool.GetString( 375374 ),
                        StringPool.GetString( 375495 ),
                        StringPool.GetString( 375620 )
                    ), fileFullName
                )
            );

            #endregion
        }
    }
}

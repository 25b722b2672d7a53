/*
 * Builds a new BillingEngine for a sale or a purchase, for a given docType and thirdPartyId.
 * CreateEngine first rejects unsupported combinations of rights, document type, application kind
 * and site settings. It then builds one SQL batch, runs it or reuses a cached result, and renames
 * or drops the result tables by position before storing the DataSet as WorkingData. Next it checks
 * the account row, the user's level and allowed values, the cash drawer and an optional external
 * reference. Finally it fills the first header row, adds empty string columns to LIGNES and calls
 * GenerateDocument. Every path returns the engine, and failures are reported through
 * SetStopMessage or lastError.
 */
using System;
using System.Data;
using System.Text;
using MercatorApi;
using MercatorController;



namespace RennoRio.Engine.Gescom
{
	public partial class BillingEngine  : IEngineGescom, RennoRio.Interfaces.IEngine, System.IDisposable, MercatorController.IBillingEngine
	{
		
		/// <summary>
		/// Factory for the engine. Callers always get an instance back, never null, so they must
		/// check the stop message, lastError or WorkingData before using it.
		/// </summary>
		static internal BillingEngine	CreateEngine	(Billing.TypeVAEnum	typeVA	,
			int	docType	,
			string	thirdPartyId	,
			BillingEngine.ContextEnum	context	
		)
		{

			BillingEngine	_self;
			_self = new BillingEngine(typeVA,true,context);

			// The engine cannot save a document without both insert statements, so a missing
			// billing object or a missing InsertPiedsSql or InsertLignesSql stops here, before any
			// query runs.
			if ((_self.billing== null)
				|| ((_self.billing.InsertPiedsSql== null) || (_self.billing.InsertLignesSql== null)))
			{
				_self.SetStopMessage( Resources2.StringTable.GetString(171305) );
				return _self;
			}
			bool	extendedTypeAllowed;
			// Type 7 is accepted only when the version number is at least 850, option 23985 is
			// absent and the site name differs from resource 23992.
			if ((Globals.VersionNumber >= 850) && (!Globals.OptionsValue.Contains( Resources2.StringTable.GetString(23985) )) && (Globals.NomSiteValue!=	Resources2.StringTable.GetString(23992)))
			{
				extendedTypeAllowed	= true;
			}
			else
			{
				extendedTypeAllowed	= false;
			}
			// Because && binds tighter than ||, this reads: docType below 1, or docType above the
			// limit and not an allowed 7. The limit is 6 when option 23975 is set, otherwise 5. So
			// 0 is always refused, 6 needs the option, and 7 needs extendedTypeAllowed.
			if ((docType<1) || (docType>(Globals.OptionsValue.Contains( Resources2.StringTable.GetString(23975) )?6:5)) && (!((docType==7) && (extendedTypeAllowed))))
			{
				_self.SetStopMessage( Resources2.StringTable.GetString(33551) );
				return _self;
			}
			// Each direction needs its own right on the current user. A false value in the
			// matching column blocks creation.
			if (((typeVA == Billing.TypeVAEnum.Sale) && Convert.ToBoolean(Globals.CurrentUser[ Resources2.StringTable.GetString(265686) ])==false)
				|| ((typeVA== Billing.TypeVAEnum.Purchase) && (Convert.ToBoolean(Globals.CurrentUser[ Resources2.StringTable.GetString(265701) ])==false)))
			{
				_self.SetStopMessage( Resources2.StringTable.GetString(62280) );
				return _self;
			}
			// Purchases are refused unless the application kind is MFACT or MFD.
			if ((typeVA== Billing.TypeVAEnum.Purchase) && (Globals.ApplicationKind!=	MercatorAppl.MFACT) && (Globals.ApplicationKind!=MercatorAppl.MFD))
			{
				_self.SetStopMessage( Resources2.StringTable.GetString(171446) );
				return _self;
			}
			// On the site named by resource 23992 without option 171545, only types 1, 4 and 5 are
			// allowed. The next check widens this to 1, 4, 5 and 6 when the option is present.
			if (((Globals.NomSiteValue ==	Resources2.StringTable.GetString(23992)) && (!Globals.OptionsValue.Contains( Resources2.StringTable.GetString(171545) ))) &&(docType!=1) && (docType!=4)
				&& (docType!=5) )
			{
				_self.SetStopMessage( Resources2.StringTable.GetString(33551) );
				return _self;
			}
			if (((Globals.NomSiteValue == Resources2.StringTable.GetString(23992)) && (Globals.OptionsValue.Contains( Resources2.StringTable.GetString(171545) ))) &&(docType!=1) && (docType!=4)
				&& (docType!=5) && (docType!=6))
			{
				_self.SetStopMessage( Resources2.StringTable.GetString(33551) );
				return _self;
			}
			// The batch produces the tables that are read below by index 0 to 12. The order of the
			// appended parts and the index-based renaming after the query must therefore stay in
			// step.
			System.Text.StringBuilder	sql = new StringBuilder();
			sql.AppendFormat(	Resources2.StringTable.GetString(265716) ,typeVA);
			sql.AppendFormat(	Resources2.StringTable.GetString(265868),typeVA);
			// Option 3193 picks between two variants of this part. The same option picks again at
			// the later branch, so both places change together.
			if (!Globals.OptionsValue.Contains( Resources2.StringTable.GetString(3193) ))
			{
				sql.AppendLine(Resources2.StringTable.GetString(34756)
					+ Globals.HelperInstance[ Resources2.StringTable.GetString(26678) ]
					+   Resources2.StringTable.GetString(174230));
			}
			else
			{
				sql.AppendLine(Resources2.StringTable.GetString(34756)
					+ Globals.HelperInstance[ Resources2.StringTable.GetString(26678) ]
					+   Resources2.StringTable.GetString(175366));
			}
			sql.AppendLine(	 Resources2.StringTable.GetString(266006));
			sql.AppendLine(	 Resources2.StringTable.GetString(266063));
			sql.AppendLine(	 Resources2.StringTable.GetString(266201));
			// The second format argument is an extra fragment only when option 177122 is set and
			// the engine is not hosted in Vfp; otherwise it is an empty string.
			sql.AppendFormat(	 Resources2.StringTable.GetString(176854),Globals.Langue,(Globals.OptionsValue.Contains( Resources2.StringTable.GetString(177122) ) && (!Globals.HostedInVfpFlag)?Resources2.StringTable.GetString(177135):""));
			// A compta-specific part is used only when compta is available and the billing field
			// list for the matching direction has key 142654. Otherwise a fallback line keeps the
			// part present.
			if (((typeVA == Billing.TypeVAEnum.Sale) && (Globals.MercatorComptaAvailable)) && (Globals.EngineBillingVInstance.FieldListLignes. ContainsKey(	Resources2.StringTable.GetString(142654))))
			{
				sql.AppendFormat(	Resources2.StringTable.GetString(177150),Globals.Langue);
			}
			else if (((typeVA == Billing.TypeVAEnum.Purchase) && (Globals.MercatorComptaAvailable)) && (Globals.EngineBillingAInstance.FieldListLignes. ContainsKey(	Resources2.StringTable.GetString(142654))))
			{
				sql.AppendFormat(	Resources2.StringTable.GetString(177408),Globals.Langue);
			}
			else
			{
				sql.AppendLine(Resources2.StringTable.GetString(177666));
			}
			sql.AppendLine(	 Resources2.StringTable.GetString(266349));
			sql.AppendLine(	 Resources2.StringTable.GetString(266404));
			sql.AppendLine(	 Resources2.StringTable.GetString(266550));
			// The signature field list is joined into the format string itself, and the two format
			// arguments are chosen by sale or purchase.
			sql.AppendFormat(	Resources2.StringTable.GetString(266585) 
				+ RennoRio.Sig._SigsStatic.SigByModule(typeVA == Billing.TypeVAEnum.Sale ? RennoRio.Sig._SigEnum.CLI : RennoRio.Sig._SigEnum.FOU).FieldsListForSelectRtrimNoBytes 
				+  Resources2.StringTable.GetString(266606) ,
				(typeVA == Billing.TypeVAEnum.Sale ? Resources2.StringTable.GetString(26582) : Resources2.StringTable.GetString(26589)),
				(typeVA == Billing.TypeVAEnum.Sale ? Resources2.StringTable.GetString(266700) : Resources2.StringTable.GetString(266697)) );
			sql.AppendLine(	 Resources2.StringTable.GetString(45122));
			sql.AppendLine(	 Resources2.StringTable.GetString(266703));
			if (_self.billing.FieldListLignes. ContainsKey(	Resources2.StringTable.GetString(138604)))
			{
				sql.AppendLine(Resources2.StringTable.GetString(177895));
			}
			else
			{
				sql.AppendLine(Resources2.StringTable.GetString(178012));
			}
			if ((typeVA == Billing.TypeVAEnum.Sale))
			{
				sql.AppendLine(	 Resources2.StringTable.GetString(178107));
			}
			else
			{
				sql.AppendLine(	 Resources2.StringTable.GetString(178237));
			}
			if (Globals.OptionsValue.Contains( Resources2.StringTable.GetString(3193) ))
			{
				sql.AppendLine(	 Resources2.StringTable.GetString(178320));
			}
			else
			{
				sql.AppendLine(	 Resources2.StringTable.GetString(178381));
			}
			// These helpers add more parts to the same builder, so they must run before the SQL
			// text is used for the cache key and the query.
			_self.AppendComptaSummary(	 sql,	 thirdPartyId);
			// Provisional value: true only for docType 5 or 3 and below, and only when
			// Globals.CashAccessControl is true. For example, docType 4 gives false. It is set
			// before AppendCashAccessStatus runs.
			_self.cashAccessControl	 = (docType==5 || docType<=3) && Globals.CashAccessControl;
			_self.AppendCashAccessStatus( sql);
			_self.AppendVatRegimeInfo( sql, typeVA);
			_self.AppendTypeVaSection( sql);
			DataSet	resultData	 = null;
			// The cache is consulted only in the automatic-procedure context. Elsewhere, or on a
			// cache miss (null), the query runs.
			if ( _self.IsContextAutomaticProcedure())
			{
				resultData = GetCachedDataSet(sql,docType,thirdPartyId,typeVA);
			}
			if (resultData== null)
			{
				// The three parameters are docType as int, thirdPartyId as char, and 1 for a sale
				// or 2 for a purchase.
				resultData = Api.Zselect( Globals.RepData, sql.ToString(), new MercatorSqlParam(Resources2.StringTable.GetString(1439),
					docType,SqlDbType.Int), new MercatorSqlParam(Resources2.StringTable.GetString(58946),
					thirdPartyId,SqlDbType.Char), new MercatorSqlParam(Resources2.StringTable.GetString(115690), 
					typeVA == Billing.TypeVAEnum.Sale ? 1 : 2,SqlDbType.Int ));
				// A null result means the query failed. The API's last error is kept and
				// WorkingData stays unset.
				if (	resultData== null)
				{
					_self.lastError	 = Api.GetLastError();
					return _self;
				}
				// Tables 12 and 11 are named before any lower table is removed. The removals below
				// shift their positions, so they are later found by name.
				resultData.Tables[12].TableName	 = Resources2.StringTable.GetString(266786);
				// Row 0 of table 12 is read without a row-count check, so the batch must return at
				// least one row there.
				_self.IsInitialized	 = Convert.ToBoolean(resultData.Tables[12].Rows[0][	 Resources2.StringTable.GetString(180138)]);
				resultData.Tables[11].TableName	 = Resources2.StringTable.GetString(266825);
				Api.TrimEndDataSet(resultData);
				resultData.Tables[0].TableName	 = Resources2.StringTable.GetString(122198)+typeVA.ToString();
				resultData.Tables[1].TableName	 = Resources2.StringTable.GetString(122413)+typeVA.ToString();
				resultData.Tables[2].TableName	 = Resources2.StringTable.GetString(26678);
				resultData.Tables[3].TableName	 = Resources2.StringTable.GetString(266860);
				resultData.Tables[4].TableName	 = Resources2.StringTable.GetString(142669);
				// Tables 10 down to 5 are handled in descending order. Removing one then cannot
				// shift the index of a table still to be checked. Each table that carries its
				// marker column is dropped; otherwise it gets its working name.
				if ((resultData.Tables[10].Columns.Contains(	Resources2.StringTable.GetString(180171))))
				{
					resultData.Tables.RemoveAt(10);
				}
				else
				{
					resultData.Tables[10].TableName	 = Resources2.StringTable.GetString(142872);
				}
				if ((resultData.Tables[9].Columns.Contains(		Resources2.StringTable.GetString(180192))))
				{
					resultData.Tables.RemoveAt(9);
				}
				else
				{
					resultData.Tables[9].TableName	 = Resources2.StringTable.GetString(150100);
				}
				if ((resultData.Tables[8].Columns.Contains(	Resources2.StringTable.GetString(180211))))
				{
					resultData.Tables.RemoveAt(8);
				}
				else
				{
					resultData.Tables[8].TableName	 = Resources2.StringTable.GetString(142697);
				}
				if ((resultData.Tables[7].Columns.Contains(	Resources2.StringTable.GetString(180240))))
				{
					resultData.Tables.RemoveAt(7);
				}
				else
				{
					resultData.Tables[7].TableName	 = Resources2.StringTable.GetString(142680);
				}
				// Table 6 is also dropped when it has no rows. The later Tables.Contains check on
				// its name then skips copying values from it.
				if (resultData.Tables[6].Columns.Contains(	Resources2.StringTable.GetString(266879))
					|| resultData.Tables[6].Rows.Count==0)
				{
					resultData.Tables.RemoveAt(6);
				}
				else
				{
				resultData.Tables[6].TableName	 = (typeVA == Billing.TypeVAEnum.Sale ? Resources2.StringTable.GetString(26582) : Resources2.StringTable.GetString(26589));
				}
				if ((resultData.Tables[5].Columns.Contains(	Resources2.StringTable.GetString(180302))))
				{
					resultData.Tables.RemoveAt(5);
				}
				else
				{
					resultData.Tables[5].TableName	 = Resources2.StringTable.GetString(142654);
				}
				if ( _self.IsContextAutomaticProcedure())
				{
					// A Copy is cached so that later edits to WorkingData do not change the cached
					// result reused by the next automatic call.
					SetCachedDataSet(sql,docType,thirdPartyId,typeVA,resultData.Copy());
				}
			}
			_self.WorkingData	 = resultData;
			// This replaces the cashAccessControl value set before the Append calls. From here on,
			// the cash drawer check depends on the first row of this result set, not on the
			// document type.
			_self.cashAccessControl	 = Convert.ToBoolean(resultData.Tables[Resources2.StringTable.GetString(266825)].Rows[0][0]);
			// No row for thirdPartyId in the table named 26678 (originally Tables[2]) stops
			// creation, with the id in the message. Every later Rows[0] read on this table depends
			// on this check.
			if (resultData.Tables[Resources2.StringTable.GetString(26678)].Rows.Count==0)
			{
				_self.SetStopMessage( Resources2.StringTable.GetString(58976) + thirdPartyId+ Resources2.StringTable.GetString(17223) );
				return _self;
			}
			// Login is attempted only on desktop, outside automatic procedures, and when the row
			// flag is true, the site is not 23992 and option 23985 is absent. Short-circuiting
			// means Login is not called otherwise. A failed login clears WorkingData.
			if (!Api.IsWeb && (! _self.IsContextAutomaticProcedure()) && Convert.ToBoolean(resultData.Tables[Resources2.StringTable.GetString(26678)].Rows[0][	 Resources2.StringTable.GetString(266904)])
				&& (Globals.NomSiteValue != Resources2.StringTable.GetString(23992)) && (!Globals.OptionsValue.Contains( Resources2.StringTable.GetString(23985) )) && (!Globals.Main.Login( ((typeVA == Billing.TypeVAEnum.Sale ? LoginModeEnum.RestrictGescom
				: LoginModeEnum.RestrictGescomPurchase)))))
			{
				_self.lastError	 = Resources2.StringTable.GetString(69720); 

				_self.WorkingData	 = null;
				return _self;
			}
			// The user's level must be at least both level columns of the row. For example, user
			// level 2 against row values 1 and 3 fails on the second comparison.
			if ((Convert.ToInt32(Globals.CurrentUser[	 Resources2.StringTable.GetString(24437) ] )< Convert.ToInt32(resultData.Tables[	 Resources2.StringTable.GetString(26678)].Rows[0][	 Resources2.StringTable.GetString(24437) ]))
				|| (Convert.ToInt32(Globals.CurrentUser[	 Resources2.StringTable.GetString(24437) ] )< Convert.ToInt32(resultData.Tables[	 Resources2.StringTable.GetString(26678)].Rows[0][	 Resources2.StringTable.GetString(68565) ])))
			{
				_self.lastError	 = Resources2.StringTable.GetString(59980) ; 
				return _self;
			}
			// An empty user value means no restriction. Otherwise Contains is a substring test on
			// the string form of the row's column 1892.
			if (Globals.CurrentUser[	 Resources2.StringTable.GetString(24301) ].ToString()!="")
			{
				if (!Globals.CurrentUser[	 Resources2.StringTable.GetString(24301) ].ToString().Contains(resultData.Tables[	 Resources2.StringTable.GetString(26678)].Rows[0][	 Resources2.StringTable.GetString(1892) ].ToString()))
				{
					_self.SetStopMessage( _Divers.Iif_langue(Globals.Langue,
						Resources2.StringTable.GetString(60041) ,
						Resources2.StringTable.GetString(60106),
						Resources2.StringTable.GetString(60171))+
						Resources2.StringTable.GetString(5503) +resultData.Tables[	 Resources2.StringTable.GetString(26678)].Rows[0][	 Resources2.StringTable.GetString(60248) ].ToString() );
					return _self;
				}
			}
			DateTime		docDate	;
			string		docTime	;
			
			// A fixed moment, when set (not MinValue), replaces the clock for both date and time.
			// The time is two-digit hour, separator, two-digit minute, so 9:05 gives "09", the
			// separator, then "05".
			if ((Globals.MomentFixedValue != DateTime.MinValue)) 
			{
				docDate	 = Globals.MomentFixedValue.Date;
				docTime	 = Globals.MomentFixedValue.Hour.ToString().PadLeft(2, '0')+Resources2.StringTable.GetString(70254)+
					Globals.MomentFixedValue.Minute.ToString().PadLeft(2, '0');
			}
			else
			{
				docDate	 = DateTime.Today;
				docTime	 = DateTime.Now.Hour.ToString().PadLeft(2, '0')+Resources2.StringTable.GetString(70254)+DateTime.Now.Minute.ToString().PadLeft(2, '0');
			}
			// Deliveries invoicing skips the cash drawer check even when cashAccessControl is true.
			if (_self.cashAccessControl  && (context!=BillingEngine.ContextEnum.DeliveriesInvoicing))
			{
				// The drawer state is looked up for the document date, not the current date, so a
				// fixed moment also fixes which day is checked.
				MercatorController.xFunctions.CashDrawerStateEnum		cashDrawerState	 	= xFunctions.xCashDrawerState(Globals.CashDrawerValue, docDate);
				// An undefined state fails without a dialog. A closed state shows a dialog on
				// desktop only, with one of two messages depending on whether CashDrawerValue is
				// 0, and then fails too.
				if (cashDrawerState== xFunctions.CashDrawerStateEnum.Undefined)
				{
					_self.lastError	 = Resources2.StringTable.GetString(181347);
					_self.WorkingData	 = null;
					return _self;
				}
				if (cashDrawerState== xFunctions.CashDrawerStateEnum.Closed)
				{
					if(( !Api.IsWeb) &&  Globals.CashDrawerValue==0)
					{
						Dialogs.Stop (string.Format (_Divers.Iif_langue (Globals.Langue,Resources2.StringTable.GetString(146820),
							Resources2.StringTable.GetString(146897),Resources2.StringTable.GetString(146976)),
							docDate.ToShortDateString()));
					}
					if(( !Api.IsWeb) && Globals.CashDrawerValue!=0)
					{ 
						Dialogs.Stop( string.Format (_Divers.Iif_langue (Globals.Langue,
							Resources2.StringTable.GetString(147065),
							Resources2.StringTable.GetString(147150),
							Resources2.StringTable.GetString(147243)),Globals.CashDrawerValue,
							docDate.ToShortDateString()));
					}
					_self.lastError	 = Resources2.StringTable.GetString(266919);
					_self.WorkingData	 = null;
					return _self;
				}
			}
			// Stays empty when no reference is asked for. This empty value is what gets written to
			// the header row.
			string	externalRef = "";
			if ((!Api.IsWeb) && ((! _self.IsContextAutomaticProcedure()))
				&& Convert.ToBoolean(resultData.Tables[	 Resources2.StringTable.GetString(26678)].Rows[0][	 Resources2.StringTable.GetString(69735)]))
			{
				// The maximum input length comes from the length of the target header column, so
				// the entered text fits that column.
				externalRef	 = Dialogs.AskString(
					_Divers.Iif_langue(Globals.Langue,
						Resources2.StringTable.GetString(69840),
						Resources2.StringTable.GetString(69863),
						Resources2.StringTable.GetString(69888)) ,
					"" ,
					false ,
					_self.billing.FieldListPieds[
						Resources2.StringTable.GetString(69911) ].Length ,
					true );
				// A null answer means the prompt was dismissed, and it is treated like a refused
				// login.
				if (!Api.IsWeb && (externalRef== null))
				{
					_self.lastError	 = Resources2.StringTable.GetString(69720); 
					_self.WorkingData	 = null;
					return _self;
				}
				// When the row's flag 69930 is true, the entered value is looked up in column
				// 69911 of the header table. Any non-blank result blocks creation.
				if (Convert.ToBoolean(resultData.Tables[	 Resources2.StringTable.GetString(26678)].Rows[0][	 Resources2.StringTable.GetString(69930)])
					&& (xFunctions.xLookUpString(Resources2.StringTable.GetString(122198)+typeVA.ToString(),
						Resources2.StringTable.GetString(69911),externalRef,
						Resources2.StringTable.GetString(33219) ).TrimEnd(new char[0])!=""))
				{
					Dialogs.Stop(	_Divers.Iif_langue(Globals.Langue,
						Resources2.StringTable.GetString(69951) ,
						Resources2.StringTable.GetString(70014),
						Resources2.StringTable.GetString(70061)));
					_self.lastError	 = Resources2.StringTable.GetString(69720) ; 
					_self.WorkingData	 = null;
					return _self;
				}
			}
			// Rows[0] is the row just added only if the query returned this table empty.
			// DataRowResetContent then clears it before the fields are set.
			resultData.Tables[	 Resources2.StringTable.GetString(122198) +typeVA.ToString()].Rows.Add(resultData.Tables[	 Resources2.StringTable.GetString(122198) +typeVA.ToString()].NewRow());
			DataRow	piedsRow = resultData.Tables[Resources2.StringTable.GetString(122198) +typeVA.ToString()].Rows[0];
			Api.DataRowResetContent(piedsRow);
			piedsRow[	 Resources2.StringTable.GetString(9782) ] = docType;
			piedsRow[	 Resources2.StringTable.GetString(23601) ] = thirdPartyId;
			piedsRow[	 Resources2.StringTable.GetString(1892) ] = _self.SEQUENC[	 Resources2.StringTable.GetString(1892) ];
			piedsRow[	 Resources2.StringTable.GetString(70291) ] = Globals.UserIdValue;
			piedsRow[	 Resources2.StringTable.GetString(151914) ] = true;
			piedsRow[	 Resources2.StringTable.GetString(142609) ] = Globals.CashDrawerValue;
			piedsRow[	 Resources2.StringTable.GetString(30407) ] = externalRef;
			piedsRow[	 Resources2.StringTable.GetString(4610) ] = Api.Ident();
			piedsRow[	 Resources2.StringTable.GetString(26779) ] = 1;
			// These values come from Tables[3], which is removed by name a few lines below, so
			// they must be read first. Its index is still 3 because the removals above only
			// touched indexes 5 and up.
			piedsRow[	 Resources2.StringTable.GetString(33167) ] = resultData.Tables[3].Rows[0][	 Resources2.StringTable.GetString(33167) ];
			_self.currencyLabel	 = Globals.ParamsMap[Resources2.StringTable.GetString(182119)];
			piedsRow[	 Resources2.StringTable.GetString(26571) ] = resultData.Tables[3].Rows[0][	 Resources2.StringTable.GetString(70284) ];
			piedsRow[	 Resources2.StringTable.GetString(142592) ] = resultData.Tables[3].Rows[0][	 Resources2.StringTable.GetString(266976) ];
			piedsRow[	 Resources2.StringTable.GetString(60604) ] = DateTime.MinValue;
			piedsRow[	 Resources2.StringTable.GetString(33195) ] = docDate;
			piedsRow[	 Resources2.StringTable.GetString(70131) ] = docTime;
			// Type 6 gets extra fixed fields. Two of them are a resource prefix followed by the
			// document year as text.
			if (docType==6) 
			{ 
				piedsRow[	 Resources2.StringTable.GetString(266989) ] = 5;
				piedsRow[	 Resources2.StringTable.GetString(267010) ] = 1;
				piedsRow[	 Resources2.StringTable.GetString(267027) ] = Resources2.StringTable.GetString(267046)+docDate.Year.ToString();
				piedsRow[	 Resources2.StringTable.GetString(267053) ] = Resources2.StringTable.GetString(267068)+docDate.Year.ToString();
			}
			_self.AddUniqueConstraint();
			resultData.Tables.Remove(resultData.Tables[Resources2.StringTable.GetString(266860)]);
			_self.signature= (typeVA == Billing.TypeVAEnum.Sale) ? RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.CLI): RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.FOU);

			// Runs only if the direction's table from Tables[6] survived the pruning above. One
			// value from it is copied into the header row, and the row is passed to
			// ApplyCustomerSupplier3.
			if(resultData.Tables.Contains(((typeVA == Billing.TypeVAEnum.Sale) ? Resources2.StringTable.GetString(26582) : Resources2.StringTable.GetString(26589))))
			{
				piedsRow[ (typeVA == Billing.TypeVAEnum.Sale ? Resources2.StringTable.GetString(78909) : Resources2.StringTable.GetString(78922))] =
					resultData.Tables[((typeVA == Billing.TypeVAEnum.Sale) ? Resources2.StringTable.GetString(26582) : Resources2.StringTable.GetString(26589))].Rows[0][(typeVA == Billing.TypeVAEnum.Sale ? Resources2.StringTable.GetString(31964) : Resources2.StringTable.GetString(31955) )];
				bool applied= _self.ApplyCustomerSupplier3(null, resultData.Tables[((typeVA == Billing.TypeVAEnum.Sale) ? Resources2.StringTable.GetString(26582) : Resources2.StringTable.GetString(26589))].Rows[0], null,false);
			}
			// Each of these blocks adds an empty string column to LIGNES when its option and
			// source column are present, and sets the column to "" on every existing row.
			// DataColumnCollection.Add throws if the name already exists, so the new names must
			// not already be in LIGNES.
			if (Globals.OptionsValue.Contains(Resources2.StringTable.GetString( 58306 )))
			{
				if (_self.LIGNES.Columns.Contains(Resources2.StringTable.GetString( 58315 )))
				{
					DataColumn	column = _self.LIGNES.Columns.Add(Resources2.StringTable.GetString(70350),typeof(string));
					foreach (DataRow row in _self.LIGNES.Rows)
					{
						row[Resources2.StringTable.GetString(70350)]= "";
					}
				}
			}
			if (Globals.OptionsValue.Contains(Resources2.StringTable.GetString( 58649 )))
			{
				if (_self.LIGNES.Columns.Contains(Resources2.StringTable.GetString( 58658 )))
				{
					DataColumn	column = _self.LIGNES.Columns.Add(Resources2.StringTable.GetString(70367),typeof(string));
					foreach (DataRow row in _self.LIGNES.Rows)
					{
						row[Resources2.StringTable.GetString(70367)]= "";
					}
				}
			}
			if (((typeVA == Billing.TypeVAEnum.Sale)) && Globals.OptionsValue.Contains(	Resources2.StringTable.GetString(179126) )
				&& _self.LIGNES.Columns.Contains(	Resources2.StringTable.GetString(179137) ))
			{
				DataColumn	column = _self.LIGNES.Columns.Add( Resources2.StringTable.GetString(267075) ,typeof(string));
				foreach (DataRow row in _self.LIGNES.Rows)
				{
					row[ Resources2.StringTable.GetString(267075)]= "";
				}
			}
			if (((typeVA == Billing.TypeVAEnum.Sale))
				&& _self.LIGNES.Columns.Contains(	Resources2.StringTable.GetString(131735) ))
			{
				DataColumn	column = _self.LIGNES.Columns.Add( Resources2.StringTable.GetString(267094) ,typeof(string));
				foreach (DataRow row in _self.LIGNES.Rows)
				{
					row[ Resources2.StringTable.GetString(267094)]= "";
				}
			}
			// This column is added when compta is available or an external generic table is set.
			// Its name carries the typeVA suffix, like the source column it depends on.
			if (Globals.MercatorComptaAvailable || (Globals.ExternalGenTable != null))
			{
				if(_self.LIGNES.Columns.Contains(	Resources2.StringTable.GetString(27813)+typeVA.ToString() )
				)
				{
					DataColumn	column = _self.LIGNES.Columns.Add(Resources2.StringTable.GetString(267117)+typeVA.ToString(),typeof(string));
					foreach (DataRow row in _self.LIGNES.Rows)
					{
						row[Resources2.StringTable.GetString(267117)+typeVA.ToString()]= "";
					}
				}
			}
			// The user name is stored before GenerateDocument runs. This is the only path that
			// reaches document generation; every earlier exit returns the engine without it.
			_self.userName	 = Globals.CurrentUser[	 Resources2.StringTable.GetString(17453)].ToString();
			_self.GenerateDocument(true);
			return _self;
		}
		
		
	}
}

/*
 * Declares the events through which outside code can veto a record delete or duplicate, rewrite a
 * filter's WHERE clause, add export fields or react to a rebuilt menu, plus a method that runs a
 * matching update over a transaction. Each event's add and remove accessors forward to a handler
 * field, and the two raise methods call that field only when a handler is attached. SigAnalysis is
 * the SigBase for the ANA module. It supplies captions, icon, shortcut, delete-check SQL and table
 * DDL, and enables or disables some controls by whether the record's category is a group.
 */
using System;
using System.Data;
using System.Drawing;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Collections.Generic;
using MercatorApi;
using RennoRio.Forms.Sig;
using RennoRio.Forms.Sig.SigClasses;
using RennoRio._BaseClasses;

namespace RennoRio.Sig
{
    public abstract partial class SigBase
    {
		/// <summary>
		/// Handlers receive the affected row and form through BeforeRecordDeleteEventArgs, whose
		/// public Cancel field they can set.
		/// </summary>
		public delegate void BeforeRecordDeleteEventHandler(object sender, SigBase.BeforeRecordDeleteEventArgs e);

		public delegate void BeforeRecordDuplicateEventHandler(object sender, SigBase.BeforeRecordDuplicateEventArgs e);

		public delegate void AfterRecordDuplicateEventHandler(object sender, SigBase.AfterRecordDuplicateEventArgs e);

		public delegate void FilteringEventHandler(object sender, SigBase.FilteringEventArgs e);

		public delegate void FilteredEventHandler(object sender, SigBase.FilteredEventArgs e);

		public delegate void ExportingFieldsEventHandler(object sender, SigBase.ExportingFieldsEventArgs e);

		public delegate void MenuUpdatedEventHandler(object sender, SigBase.MenuUpdatedEventArgs e);

		/// <summary>
		/// Reaches Filtering handlers through FilteringEventArgs.Mode; the explicit values keep
		/// each member's number fixed.
		/// </summary>
		public enum FilteringEventMode
		{
			Interactive = 0,
			OnExpressionManual = 1,
			OnExpressionProgrammatic = 2
		}

		/// <summary>
		/// Record and SigForm are set once in the constructor and exposed read-only; only Cancel is
		/// writable by handlers.
		/// </summary>
		public class BeforeRecordDeleteEventArgs : EventArgs
		{
			private DataRow dataRecord;
			public DataRow Record { get { return this.dataRecord; } }

			private SigForm sigForm;
			public SigForm SigForm { get { return this.sigForm; } }

			/// <summary>
			/// Starts as false, so cancellation has to be requested explicitly by a handler setting
			/// it to true.
			/// </summary>
			public bool Cancel;

			public BeforeRecordDeleteEventArgs(DataRow record, SigForm sigForm)
			{
				this.dataRecord = record;
				this.sigForm = sigForm;
			}
		}

		public class BeforeRecordDuplicateEventArgs : EventArgs
		{
			private DataRow dataRecord;
			public DataRow Record { get { return this.dataRecord; } }

			private SigForm sigForm;
			public SigForm SigForm { get { return this.sigForm; } }

			public bool Cancel;

			public BeforeRecordDuplicateEventArgs(DataRow record, SigForm sigForm)
			{
				this.dataRecord = record;
				this.sigForm = sigForm;
			}
		}
		
		/// <summary>
		/// Unlike the two Before argument classes it has no Cancel field, so handlers can only
		/// inspect the row and the form.
		/// </summary>
		public class AfterRecordDuplicateEventArgs : EventArgs
		{
			private DataRow dataRecord;
			public DataRow Record { get { return this.dataRecord; } }

			private SigForm sigForm;
			public SigForm SigForm { get { return this.sigForm; } }

			public AfterRecordDuplicateEventArgs(DataRow record, SigForm sigForm)
			{
				this.dataRecord = record;
				this.sigForm = sigForm;
			}
		}

		public class FilteringEventArgs : EventArgs
		{
			private string whereClauseValue;
			public string WhereClause
			{
				get { return this.whereClauseValue; }
				set
				{
					// Assigning the value already held leaves whereClauseChanged untouched. The
					// comparison is ordinal string equality: with "a=1" held, setting "a=1" keeps
					// the flag false, while setting "a=2" sets it to true.
					if (value != this.whereClauseValue)
					{
						this.whereClauseValue = value;
						this.whereClauseChanged = true;
					}
				}
			}
			/// <summary>
			/// Set only by the WhereClause setter and never reset here; the constructor writes the
			/// backing field directly, so the initial clause does not count as a change.
			/// </summary>
			internal bool whereClauseChanged;

			private FilteringEventMode eventMode;
			public FilteringEventMode Mode { get { return this.eventMode; } }

			private SigForm sigForm;
			public SigForm SigForm { get { return this.sigForm; } }


			public FilteringEventArgs(string whereClause, FilteringEventMode mode, SigForm sigForm)
			{
				this.whereClauseValue = whereClause;
				this.eventMode = mode;
				this.sigForm = sigForm;
			}
		}

		public class FilteredEventArgs : EventArgs
		{
			private SigForm sigForm;
			public SigForm SigForm { get { return this.sigForm; } }

			public FilteredEventArgs(SigForm sigForm)
			{
				this.sigForm = sigForm;
			}
		}

		public class ExportingFieldsEventArgs : EventArgs
		{
			/// <summary>
			/// Created with the args so handlers can add nodes without a null check; the property
			/// hands out this same list, which the raiser reads after the handlers have run.
			/// </summary>
			private List<ExportFieldNode> nodesToAdd = new List<ExportFieldNode>();
			public List<ExportFieldNode> NodesToAdd { get { return this.nodesToAdd; } }

			/// <summary>
			/// Internal, so only this assembly builds these args before raising ExportingFields.
			/// </summary>
			internal ExportingFieldsEventArgs()
			{
			}
		}

		public class MenuUpdatedEventArgs : EventArgs
		{
			private MenuElement parentMenu;
			public MenuElement ParentMenu { get { return this.parentMenu; } }

			internal MenuUpdatedEventArgs(MenuElement parentMenu)
			{
				this.parentMenu = parentMenu;
			}
		}

        /// <summary>
        /// Builds one SQL statement by text substitution on a template, then runs it in a
        /// transaction on a fresh connection. It commits and shows a message on success, and rolls
        /// back on failure.
        /// </summary>
        public void MatchingAuto(SigForm sigForm)
        {
            // Only CLI, FOU and GEN modules are handled. The check reads sigForm.Sig.moduleKind,
            // while the substitutions further down read this.moduleKind.
            if (sigForm.Sig.moduleKind != _SigEnum.CLI && sigForm.Sig.moduleKind != _SigEnum.FOU && sigForm.Sig.moduleKind != _SigEnum.GEN)
                return;

            // Nothing runs unless every open BookingForm can be closed first.
            if (!_Divers.CloseAllFormsByType(typeof(Forms.Booking.BookingForm)))
                return;

            // The warning is chosen by language from the French, German and English texts, each
            // embedding the module caption in that language, lowercased.
            string sParam = _Divers.Iif_langue(Globals.Langue,
                "Toutes les " + sigForm.Sig.Caption[ApiLangues.F].ToLower() + " existantes vont être mises à jour.",
                "Alle existierenden " + sigForm.Sig.Caption[ApiLangues.D].ToLower() + " werden aktualisiert.",
                "All existing " + sigForm.Sig.Caption[ApiLangues.E].ToLower() + " will be updated.");

            // The dialog's answer picks the path: 3 returns without doing anything, 2 selects the
            // test template, and any other value selects the full pr_Matching call.
            int iAns = Dialogs.Answer3Buttons(sParam,
                _Divers.Iif_langue(Globals.Langue, "Ok", "Ok", "Ok"),
                _Divers.Iif_langue(Globals.Langue, "Tester", "Testen", "Try"),
                Api.Iif_langue(Globals.Langue, 1));

            if (iAns == 3)
                return;


            string sUpdateEx1;

            // The @where, @forLanguage, @nbLevel and @emulHistCount replacements below find
            // nothing to match in the test template.
            if (iAns == 2)
                sUpdateEx1 = "SELECT CD";
            else
                sUpdateEx1 = "EXEC pr_Matching @forLanguage=1, @where=NULL, @nbLevel='4', @emulHistCount=0, @set=";

            // Each quote in the filter is quadrupled because the criteria sits in a literal nested
            // inside the @where literal. For example, O'B becomes O''''B.
            if (sigForm.FilterCriteria != "")
                sUpdateEx1 = sUpdateEx1.Replace("@where=NULL", "@where='accessKey=N''" + sigForm.FilterCriteria.Replace("'", "''''") + "'''");

            // For CLI and FOU, " @where=NULL" is removed, @forLanguage=1 becomes the lowercased
            // module kind (CLI gives cli), and @nbLevel='4' becomes Letter1 lowercased plus 1'.
            // The removal matches nothing if a filter already replaced @where.
            if (moduleKind != _SigEnum.GEN)
                sUpdateEx1 = sUpdateEx1.Replace(" @where=NULL", "").Replace("@forLanguage=1", moduleKind.ToString().ToLower()).Replace("@nbLevel='4'", this.Letter1.ToLower() + "1'");

            // Each Replace works on the previous result, so the order of these substitutions
            // decides the final text.
            sUpdateEx1 = sUpdateEx1.Replace("@emulHistCount=0", Globals.DatabaseNameValue + StringPool.GetString(1936722)).Replace(Api.Space(4), StringPool.GetString(113282)).Replace(StringPool.GetString(1936767), StringPool.GetString(5503));

            using (MercatorSqlConnection oConn = new MercatorSqlConnection(Globals.RepDataValue, true))
            {
                // When the wrapper exposes no connection, the method returns without a message.
                if (oConn.Connection == null)
                    return;

                using (SqlTransaction oTransaction = oConn.Connection.BeginTransaction())
                {
                    // The temporary parameter setup runs inside the same transaction; if it fails,
                    // the transaction is rolled back before any update runs.
                    if (!Api.CreateSqlTmpParam(oConn.Connection, oTransaction))
                    {
                        Api.SafeRollback(oTransaction);
                        return;
                    }

                    using (SqlCommand oCmd = new SqlCommand(sUpdateEx1, oConn.Connection, oTransaction))
                    {
                        // SqlExec reports success as a bool. Failure rolls back, and only success
                        // commits and then shows message 14.
                        if (!Api.SqlExec(oCmd))
                            Api.SafeRollback(oTransaction);
                        else
                        {
                            oTransaction.Commit();
                            Dialogs.Stop(Api.Iif_langue(Globals.Langue, 14));
                        }
                    }
                }
            }
        }

		/// <summary>
		/// Each accessor combines or removes delegates on a handler field, so several subscribers
		/// can attach and each can detach independently.
		/// </summary>
		public event BeforeRecordDeleteEventHandler BeforeRecordDelete { add { beforeRecordDeleteHandler += value; } remove { beforeRecordDeleteHandler -= value; } }
		public event BeforeRecordDuplicateEventHandler BeforeRecordDuplicate { add { beforeRecordDuplicateHandler += value; } remove { beforeRecordDuplicateHandler -= value; } }
		public event AfterRecordDuplicateEventHandler AfterRecordDuplicate { add { afterRecordDuplicateHandler += value; } remove { afterRecordDuplicateHandler -= value; } }
		
		public event FilteringEventHandler Filtering { add { filteringHandler += value; } remove { filteringHandler -= value; } }
		public event FilteredEventHandler Filtered { add { filteredHandler += value; } remove { filteredHandler -= value; } }

		public event ExportingFieldsEventHandler ExportingFields { add { exportingFieldsHandler += value; } remove { exportingFieldsHandler -= value; } }
		/// <summary>
		/// The caller supplies the args, so after the call it can read NodesToAdd as filled by
		/// every handler; with no subscriber the list stays as it was.
		/// </summary>
		internal void RaiseExportingFields(ExportingFieldsEventArgs e)
		{
			if (this.exportingFieldsHandler != null)
				this.exportingFieldsHandler(this, e);
		}

		public event MenuUpdatedEventHandler MenuUpdated { add { menuUpdatedHandler += value; } remove { menuUpdatedHandler -= value; } }
		/// <summary>
		/// A new MenuUpdatedEventArgs is built on each call, and only when a handler is attached.
		/// </summary>
		public void OnMenuUpdated(MenuElement parentMenu)
		{
			if (this.menuUpdatedHandler != null)
				this.menuUpdatedHandler(this, new MenuUpdatedEventArgs(parentMenu));
		}
	}

    public class SigAnalysis : SigBase
    {
		private DevComponents.DotNetBar.eShortcut _ShortCutKey;

		/// <summary>
		/// Fixes the module kind to ANA and passes the connection and control table on to SigBase.
		/// </summary>
		public SigAnalysis(MercatorSqlConnection oConn, DataTable dt_ctl) : base(_SigEnum.ANA, oConn, dt_ctl)
        {
		}

		/// <summary>
		/// A new dictionary is built on every read, so callers can change the result without
		/// affecting other reads. A customizer implementing ISigCaptionsChanger gets it by ref and
		/// may edit or replace it.
		/// </summary>
		public override Dictionary<ApiLangues, string> Caption
		{
			get
			{
				Dictionary<ApiLangues, string> oOut = new Dictionary<ApiLangues, string>();
				oOut.Add(ApiLangues.E, "analytic");
				oOut.Add(ApiLangues.D, "analytischen");
				oOut.Add(ApiLangues.F, "analytique");
				oOut.Add(ApiLangues.I, "analitico");

				if (this.customizer != null)
				{
					if (this.customizer is RennoRio.ICustomizers.ISigCaptionsChanger)
					{
						((RennoRio.ICustomizers.ISigCaptionsChanger)this.customizer).ChangeCaptions(ref oOut);
					}
				}
				return oOut;
			}
		}

		public override Image Image16
		{
			get { return Resources2.AnalysisIcon; }
		}

		/// <summary>
		/// An empty string means searches for this module get no default filter.
		/// </summary>
		public override string SearchDefaultWhereClause
		{
			get
			{
				return "";
			}
		}

		public override DevComponents.DotNetBar.eShortcut ShortCutKey
		{
			get
			{
				return this._ShortCutKey;
			}
			set
			{
				this._ShortCutKey = value;
			}
		}

		public override string RecordDeleteReqSql()
		{
            string delsql = "";
            string tmpHead = @"
                    IF OBJECT_ID('tempdb..#TMP_OK') IS NOT NULL DROP TABLE #TMP_OK
                    CREATE TABLE #TMP_OK (ID INT IDENTITY,  
                    sigType VARCHAR(5) COLLATE database_default NULL,
                    sigSerial BIGINT NULL)

                    INSERT INTO #TMP_OK (sigType, sigSerial)";
            // Option flags are matched as substrings with their surrounding plus signs.
            if (Globals.MercatorOptions.IndexOf("+NIN+") > -1)
                delsql += tmpHead + @"
                    SELECT 'ins', insSerial FROM dbo.INS WHERE insAnalSerial =  AND insStockSerial IS NOT NULL
                    UNION ALL
                    SELECT 'exx', exxSerial FROM dbo.EXX WHERE exxAnalSerial =  AND exxStockSerial IS NOT NULL
                ";
            if (Globals.MercatorOptions.IndexOf("+TAG+") > -1)
                delsql += (delsql == "" ? tmpHead : @"
                    UNION ALL") + @"
                    SELECT 'art', artSerial FROM dbo.ART WHERE artAnalSerial =  AND artStockSerial IS NOT NULL
                ";
            if (Globals.MercatorOptions.IndexOf("+NCK+") > -1)
                delsql += (delsql == "" ? tmpHead : @"
                    UNION ALL") + @"
                    SELECT 'oft', oftSerial FROM dbo.OFT WHERE oftExaCaiSerial =  AND oftStockSerial IS NOT NULL
                ";
            // The count-and-jump block is appended whichever options are set.
            delsql += @"
                    SELECT @nbOfLocatedRows=COUNT(*) FROM #TMP_OK

                    IF @nbOfLocatedRows>0
                        BEGIN
                        SET @KO='JS36'
                        GOTO JUMP_KO
                        END";
			return delsql;
		}

		internal override void ApplyToForm(SigForm sigForm)
		{
			// Nothing is changed while the filter button is visible.
			if (sigForm.FilterButton.Visible) return;
			string _cateSerial = sigForm.DataSourceRow["anaCateSerial"].ToString();
			List<Control> _objectsToManage = sigForm.FindMovableControlsBySource("sys_mvbControlsClaAnalytic");
			if (_objectsToManage.Count > 0)
			{
				bool _enableIt = true;
				// The controls stay enabled when the category serial is empty, the query returns
				// null, or it does not return exactly one row. A single row with cateGroup true
				// disables them.
				if (_cateSerial != "")
				{
					// The serial is passed as a SQL parameter, while the database name is
					// concatenated into the query text.
					DataSet _ds = Api.Zselect(Globals.RepData, @"SELECT cateGroup FROM " + Globals.DatabaseName + ".dbo.CATE WHERE cateSerial=@cateSerial",
							new MercatorSqlParam("cateSerial", _cateSerial));
					if (_ds != null)
					{
						if (_ds.Tables[0].Rows.Count == 1)
							_enableIt = !Convert.ToBoolean(_ds.Tables[0].Rows[0]["cateGroup"]);
					}
				}
				foreach (Control _oc in _objectsToManage)
					_oc.Enabled = _enableIt;
			}
		}

		/// <summary>
		/// Left empty on purpose, so leaving a control triggers no extra work for this module.
		/// </summary>
		public override void AfterLeaveControl(SigForm sigForm, Control control)
		{
		}

		#region ICustomization
		internal override LocalStrings.SigEnumDictionary CreateSigDictionary()
		{
			LocalStrings.SigEnumDictionary _customtzr = base.CreateSigDictionary();
			// The extra canvas menu item is added only from version 860 onward; older versions
			// keep the base dictionary.
			if (Globals.VersionNumber >= 860)
			{
                _customtzr.Add("catCanvasMenuSaas", new LocalStrings.SigEnumItem("catCanvasMenuSaas", "Fonctionnalités.png", "N", "luxueuses"));
            }
			return _customtzr;
		}
		#endregion
		/// <summary>
		/// Returns the DDL for dbo.ANA, with an identity key starting at 1000000 and a clustered
		/// primary key on anaSerial. Pooled-string substitutions are applied to the text before it
		/// is returned.
		/// </summary>
		public override string CreateTableQuery
		{
			get
			{
				return @"CREATE TABLE [dbo].[ANA](
	[anaSerial] [bigint] IDENTITY(1000000,1) NOT NULL,
	[anaCateSerial] [char](2) NOT NULL,
	[anaNumber] [char](10) NOT NULL,

	[anaDesL1] [nvarchar](100) NULL,
	[anaDesL2] [nvarchar](100) NULL,
	[anaDesL3] [nvarchar](100) NULL,
	[anaDesL4] [nvarchar](100) NULL,

	[anaDfCodeLangue1] [char](1) NULL,
	[anaDftREfSERial] [char](6) NULL,
	[anaDftVatCod] [char](6) NULL,
	[anaDfTLicensePlate] [char](1) NULL,

	[anaDflAdrCodeLangue1] [char](1) NULL,
	[anaDflAdrCts] [char](1) NULL,
	[anaDflExpTable1] [smallint] NULL,
	[anaDflPackNumber] [float] NULL,
	[anaDflPackType] [char](6) NULL,
	[anaDflParcNumber] [int] NULL,

	[anaLocked] [bit] NOT NULL CONSTRAINT [DF_ANA_anaLocked]  DEFAULT ((0)),

	[anaAdrZipCode] [char](10) NULL,
	[anaAdrCity] [char](20) NULL,
	[anaAdrCountry] [char](3) NULL,
	[anaAdrAddress] [text] NULL,
    [anaAdrHasGps] [bit] NULL, [anaAdrLat] [float] NULL, [anaAdrLon] [float] NULL,

	[anaCpPhone] [char](20) NULL,
	[anaCpMobile] [char](20) NULL,
	[anaCpEmail] [char](75) NULL,
	[anaCpFax] [char](20) NULL,
	[anaCpWeb] [char](75) NULL,
	[anaCpNetwork] [char](20) NULL,
	[anaCpPager] [char](20) NULL,

	[anaLongProfil1] [nvarchar](max) NULL,
	[anaLongProfil2] [nvarchar](max) NULL,

	[anaCodeDivers1] [char](20) NULL,
	[anaCodeDivers2] [char](20) NULL,
	[anaCodeDivers3] [char](20) NULL,
	[anaCodeDivers4] [char](20) NULL,
	[anaCodeDivers5] [char](20) NULL,

	[anaCustomer] [bit] NOT NULL CONSTRAINT [DF_ANA_anaCustomer]  DEFAULT ((0)),
	[anaLastStatus] [int] NULL,
	[anaVat] [char](6) NULL,
    [anaIsDefaultForBeo] BIT NOT NULL CONSTRAINT [DF_ana_anaIsDefaultForBeo] DEFAULT ((0)),

	[anaRefSerial] [char](6) NULL,
	[anaPayLevelSerial] [char](6) NULL,
	[anaCurSerial] [char](6) NULL,
	[anaPriceLevelSerial] [char](6) NULL,
	[anaCommissionLevelSerial] [char](6) NULL,
	[anaServices] [bit] NOT NULL CONSTRAINT [DF_ANA_anaServices]  DEFAULT ((0)),

    [anaDiscount] [float] NULL,
    [anaDflUnit] [char](6) NULL,
    [anaDflUnitPrice] [float] NULL,
    [anaDflUnitPriceType] [int] NULL,
    [anaDflVatPercent] [float] NULL, [anaDflVatCod] [char](6) NULL,

	[anaAccessKey] [char](10) NULL,

	[anaCreator] [bit] NOT NULL CONSTRAINT [DF_ANA_anaCreator]  DEFAULT ((0)),
	[anaCreDate] [datetime] NULL,

	[anaLocationUpdateMode] [char](1) NULL,
	[anaLocationDate] [datetime] NULL,
	[anaLocationUser] [char](10) NULL,
	[anaLongitude] [float] NULL,
	[anaLatitude] [float] NULL,

    [anaCanvas] [xml] NULL,

 CONSTRAINT [PK_ANA] PRIMARY KEY CLUSTERED 
(
	[anaSerial] ASC
)WITH (PAD_INDEX  = OFF, IGNORE_DUP_KEY = OFF) ON [PRIMARY]
) ON [PRIMARY]".Replace(StringPool.GetString(113273), StringPool.GetString(113282)).Replace(StringPool.GetString(5503) + Api.Replicate(StringPool.GetString(113282), 6), StringPool.GetString(5503));
			}
		}
	}
}

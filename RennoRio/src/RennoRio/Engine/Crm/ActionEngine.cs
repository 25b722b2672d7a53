/*
 * Manages one CRM action record: it loads or creates it, lets callers mark it done, saves it,
 * prints it and releases its lock. All data sits in one DataSet with an ACTIONS table, an ACTTEMPL
 * table and, when a module is given, a SIG table; row 0 of each is the working row. The static
 * loaders LoadExisting and CreateFromTemplate query the database, rename the result tables, try to
 * take a row lock or mark the engine new, then call InitializeEngine, which attaches a customizer
 * found by reflection and raises Initialized. Save wraps AfterBeforeSave in a transaction, which
 * refreshes locks, inserts one ACTIONS row per recurrence date, removes locks, writes form
 * controls and can print or create a follow-up action. Close releases the lock and notifies
 * listeners; Dispose calls it if needed. Failures in the public operations mostly return false or
 * an engine with a null DataSet, and put their message in LastErrorText.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

using MercatorApi;
using MercatorConverter;
using MercatorController;
using MercatorHtml;
using MercatorOutlook;
using MercatorTunnel;
using RennoRio;
using RennoRio.Engine.Gescom;
using RennoRio.Forms.Action;
using RennoRio.ICustomizers;
using RennoRio.Interfaces;
using RennoRio.MovableControls;
using RennoRio.MovableControls.Interfaces;
using RennoRio.Reporting;
using RennoRio.Sig;

namespace RennoRio.Engine.Crm
{
	/// <summary>
	/// Constructors are internal, so code outside this assembly gets instances only from
	/// InitExisting or InitNew. Those return an engine even on failure; check DataSet for null and
	/// read LastError.
	/// </summary>
	public class ActionEngine: IEngine, IDisposable
	{
		/// <summary>
		/// Set as the last step of Close. Once true, Close returns at once, and PrintPrev,
		/// MarkAsDone and Save fail with "Engine is closed."
		/// </summary>
		private bool _Closed = false;
		/// <summary>
		/// Set once LoadExisting has run its lock command, whatever the result, or once a
		/// forSaveOnly save has inserted a lock. AfterBeforeSave checks it so that a lock is
		/// inserted after saving only when none was taken yet.
		/// </summary>
		private bool _LockAcquired = false;
		/// <summary>
		/// Null after a successful operation. PrintPrev, Close, MarkAsDone and Save reset it to
		/// null before doing anything else.
		/// </summary>
		internal string LastErrorText = null;
		internal bool ShowLastErrorInInterface = false;
		/// <summary>
		/// Built from ACTTEMPL.custom_prg in InitializeEngine. Its optional interfaces are tested
		/// at run time: IActionEngineCreated, IActionEngineClosed, IPrintPrevCustomizer and
		/// ISqlCommandUpdater.
		/// </summary>
		internal object CustomizerInstance = null;
		/// <summary>
		/// The form editing this engine, or null when the engine is driven from code. When null,
		/// MarkAsDone records SaveAfterMarkAsDone and the save prints on its own. Close sets it
		/// back to null.
		/// </summary>
		internal ActionForm OpenForm = null;
		/// <summary>
		/// Backing value only; assign through ReadOnlyState so the DataSet columns are made
		/// read-only together with the flag.
		/// </summary>
		internal bool ReadOnlyFlag = false;
		/// <summary>
		/// Set by LoadExisting only when the lock insert fails with one specific error text. Any
		/// other lock failure just makes the engine read-only.
		/// </summary>
		internal bool IsMultiUserLocked = false;
		
		/// <summary>
		/// True for engines built by CreateFromTemplate. Close skips releasing the lock while it is
		/// true. A forSaveOnly save clears it.
		/// </summary>
		internal bool IsNewRecord = false;
		/// <summary>
		/// Null means loading failed or Initialized was cancelled. The ACTIONS, ACTTEMPL and SIG
		/// accessors read row 0 of their tables and return null when a table is missing or empty.
		/// </summary>
		internal DataSet DataContent = null;
		internal BillingEngine EnclosedEngine = null;
		
		/// <summary>
		/// Tag for every kind of user purpose.
		/// </summary>
		private object _Tag = null;
		/// <summary>
		/// Only the ContextEnum constructor sets this. Engines built from a source string keep
		/// UserInterface.
		/// </summary>
		private ContextEnum _Context = ContextEnum.UserInterface;
		
		private string _TagString = null;
		private DateTime _TagDateTime = DateTime.MinValue;
		
		/// <summary>
		/// Identifier of date group when ChangeAllOccurences <> Unchecked.
		/// </summary>
		internal string CurrentPeriodId = "";
		
		/// <summary>
		/// Contains original IdPeriod read on loading.
		/// </summary>
		internal string OriginalPeriodId = "";
		
		/// <summary>
		/// Read by AfterBeforeSave. Any value other than Unchecked allows the recurrence to be
		/// expanded into several rows. Only Checked also runs the series command keyed on
		/// OriginalPeriodId before the rows are inserted.
		/// </summary>
		internal System.Windows.Forms.CheckState ChangeAllState = System.Windows.Forms.CheckState.Indeterminate;
		
		/// <summary>
		/// Set only when a module other than _none is given. Letter1 is the column prefix used to
		/// read SIG fields, for example "&lt;Letter1&gt;_image".
		/// </summary>
		internal RennoRio.Sig.SigBase SigInfo = null;
		/// <summary>
		/// Keyed by upper-case ACTIONS column name. Built only by CreateFromTemplate, so engines
		/// from LoadExisting keep it null and ResolvePlaceholders returns at once.
		/// </summary>
		internal Dictionary<string, ActionEngine.PlaceholderDelimiters> Placeholders = null;
		
		internal string PeriodSource = null;
		internal string PeriodCode = null;
		
		internal ActionEngine(ContextEnum context)
		{
			_Context = context;
		}
		
		/// <summary>
		/// Compares the text that StrExtract finds between two pooled delimiters in source with a
		/// pooled marker; equal text makes the engine new. DataContent stays null, and the context
		/// keeps its default UserInterface.
		/// </summary>
		internal ActionEngine(string source)
		{
			IsNewRecord = Api.StrExtract(source, StringTable.StringPool.GetString(114370), StringTable.StringPool.GetString(114385)) == StringTable.StringPool.GetString(81429);
		}
		
		#region Events
		public delegate void InitializedEventHandler (object sender, InitializedEventArgs e);
		/// <summary>
		/// Raised at the end of InitializeEngine. A handler that sets Cancel makes the engine close
		/// itself and drop its DataSet, so the loader returns an engine whose DataSet is null.
		/// </summary>
		public event InitializedEventHandler Initialized;
		
		public delegate void BeforeMarkAsDoneEventHandler (object sender, BeforeMarkAsDoneEventArgs e);
		/// <summary>
		/// Raised after MarkAsDone's checks and before duDone changes. Setting CancelMarkAsDone
		/// leaves the row untouched and makes MarkAsDone return false.
		/// </summary>
		public event BeforeMarkAsDoneEventHandler BeforeMarkAsDone;
		
		public event System.EventHandler AfterMarkAsDone;
		
		public delegate void BeforeSaveEventHandler(object sender, BeforeSaveEventArgs e);
		/// <summary>
		/// Raised after Save's state checks and before any database work. Setting CancelSave makes
		/// Save return false with LastErrorText still null.
		/// </summary>
		public event BeforeSaveEventHandler BeforeSave;
		
		/// <summary>
		/// Raised after a commit, or after AfterBeforeSave succeeds on a caller's transaction.
		/// Exceptions from handlers are shown in a dialog and do not change Save's result.
		/// </summary>
		public event System.EventHandler AfterSave;
		
		public event System.EventHandler BeforeClose;
		public event System.EventHandler AfterClose;
		
		public delegate void BeforeDoneEventHandler(object sender, BeforeDoneEventArgs e);
		/// <summary>
		/// Raised only through OnBeforeDone; this engine never reads CancelDone itself.
		/// </summary>
		public event BeforeDoneEventHandler BeforeDone;
		
		// called when engine is destroyed
		public event System.EventHandler Disposed;
		
		public event System.EventHandler ActionFormLoaded;
		#endregion Events
		
		#region External API
		public string LastError
		{
			get {return LastErrorText;}
		}
		
		public bool IsLastErrorToBeShownInInterface
		{
			get {return ShowLastErrorInInterface;}
		}
		
		public object Customizer
		{
			get {return CustomizerInstance;}
		}
		
		public ActionForm ActionForm
		{
			get {return OpenForm;}
		}
		
		/// <summary>
		/// The setter pushes the state into every table of DataContent through Api.DataReadOnly
		/// before it stores the flag. A DataSet must therefore already be loaded when it is set.
		/// </summary>
		internal bool ReadOnlyState
		{
			get {return ReadOnlyFlag;}
			set
			{
				Api.DataReadOnly(DataContent, value);
				ReadOnlyFlag = value;
			}
		}

        public bool ReadOnly
        {
            get { return ReadOnlyFlag; }
        }

        public bool MultiUserLocked
		{
			get {return IsMultiUserLocked;}
		}
		
		public bool IsNew
		{
			get {return this.IsNewRecord;}
		}
		
		public System.Data.DataSet DataSet
		{
			get {return DataContent;}
		}
		
		public BillingEngine EnclosedBillingEngine
		{
			get {return EnclosedEngine;}
		}
		
		public string IdPeriod
		{
			get {return CurrentPeriodId;}
		}
		
		public string IdPeriodOri
		{
			get {return OriginalPeriodId;}
		}
		
		public CheckState ChangeAllOccurences
		{
			get {return ChangeAllState;}
		}
		
		public ContextEnum Context
		{
			get {return this._Context;}
		}
		
		public object Tag
		{
			get {return _Tag;}
			set	{_Tag = value;}
		}
		
		public string TagString
		{
			get {return _TagString;}
			set	{_TagString = value;}
		}
		
		public DateTime TagDateTime
		{
			get {return _TagDateTime;}
			set	{_TagDateTime = value;}
		}
		
		/// <summary>
		/// Gives the caption of the open form, or the fixed-width lock key when no form is open.
		/// </summary>
		public string Text
		{
			get
			{
				if (OpenForm != null) return OpenForm.Text;
				return this.DocLockIdent;
			}
		}
		
		public string DocLockIdent
		{
			get
			{
				DataRow dtr = this.ACTIONS;
				if (dtr == null) return "";
				
				string result = dtr["id"].ToString().PadRight(10);
				result += Api.Left(dtr["module"].ToString(), 5).PadRight(5);
				result += dtr["id_sig"].ToString().PadRight(10);
				
				return result;
			}
		}
		
		/// <summary>
		/// Determines if the identifier must be generated automatically on new insert.
		/// </summary>
		public bool GenAuto
		{
			get
			{
				if (ACTIONS == null) return false;
				return (ACTIONS["id_sig"] == System.DBNull.Value);
			}
		}

        /// <summary>
        /// Determines if engine has been modified (compatible with Save/Close options).
        /// </summary>
        public bool IsModified
        {
            // Looks only at the ACTIONS row. InitializeEngine calls AcceptChanges, so even a newly
            // created action reads as unmodified until a field is edited.
            get
            {
                if (ACTIONS == null) return false;
                if (ACTIONS.RowState == DataRowState.Added || ACTIONS.RowState == DataRowState.Modified) return true;
                return false;
            }
        }

        /// <summary>
        /// The engine handles a single action, so only row 0 is used. Returns null before loading
        /// and after a failed or cancelled load.
        /// </summary>
        public DataRow ACTIONS
		{
			get
			{
				if (DataContent == null || !DataContent.Tables.Contains("ACTIONS") || DataContent.Tables["ACTIONS"].Rows.Count == 0) return null;
				return DataContent.Tables["ACTIONS"].Rows[0];
			}
		}
		
		public DataRow ACTTEMPL
		{
			get
			{
				if (DataContent == null || !DataContent.Tables.Contains("ACTTEMPL") || DataContent.Tables["ACTTEMPL"].Rows.Count == 0) return null;
				return DataContent.Tables["ACTTEMPL"].Rows[0];
			}
		}
		
		public DataRow SIG
		{
			get
			{
				if (DataContent == null || !DataContent.Tables.Contains("SIG") || DataContent.Tables["SIG"].Rows.Count == 0) return null;
				return DataContent.Tables["SIG"].Rows[0];
			}
		}
		
		public string Id
		{
			get
			{
				if (ACTIONS == null) return "";
				return ACTIONS["id"].ToString();
			}
		}
		
		/// <summary>
		/// An empty module maps to _none. Any other text is parsed case-sensitively as a _SigEnum
		/// name, and Enum.Parse throws ArgumentException when no name matches.
		/// </summary>
		public _SigEnum Module
		{
			get
			{
				if (ACTIONS == null) return _SigEnum._none;
				if (ACTIONS["module"].ToString() == "") return _SigEnum._none;
				return (_SigEnum)Enum.Parse(typeof(_SigEnum), ACTIONS["module"].ToString());
			}
		}
		
		public string IdSig
		{
			get
			{
				if (ACTIONS == null) return "";
				return ACTIONS["id_sig"].ToString();
			}
		}
		
		public RennoRio.Sig.SigBase Sig
		{
			get {return SigInfo;}
		}
		#endregion External API
		
		/// <summary>
		/// Closes first, if not already closed, so Disposed handlers see a closed engine. Then it
		/// disposes Tag when Tag implements IDisposable.
		/// </summary>
		public void Dispose()
		{
			if (!_Closed) Close();
			if (Disposed != null) Disposed(this, new System.EventArgs());
			if (this.Tag != null)
			{
				if (this.Tag is System.IDisposable) ((System.IDisposable)this.Tag).Dispose();
			}
		}
		
		/// <summary>
		/// Needs DataContent with ACTIONS and ACTTEMPL rows. It stores the engine under the
		/// "ActionEngine" extended property so code holding only the DataSet can reach it.
		/// AcceptChanges makes the loaded or newly built values the baseline for IsModified.
		/// </summary>
		internal void InitializeEngine()
		{
			if (!DataContent.ExtendedProperties.ContainsKey("ActionEngine")) DataContent.ExtendedProperties.Add("ActionEngine", this);
			else DataContent.ExtendedProperties["ActionEngine"] = this;
			DataContent.AcceptChanges();
			string customizerTypeName = ACTTEMPL["custom_prg"].ToString();
			if (customizerTypeName != "")
			{
				// A template value of "Sales.DLL" becomes "Sales"; the test is case-insensitive
				// because of ToUpper.
				if (customizerTypeName.ToUpper().EndsWith(".DLL")) customizerTypeName = customizerTypeName.Substring(0, customizerTypeName.Length - 4);
				this.CustomizerInstance = _Divers.InstanciateObjectWithReflection(customizerTypeName, "Task Customizer", "ACTIONS" + customizerTypeName);
				if (this.CustomizerInstance != null)
				{
					if (this.CustomizerInstance is IActionEngineCreated)
					{
						IActionEngineCreated cst = (IActionEngineCreated)(this.CustomizerInstance);
						cst.ActionEngineCreated(this);
					}
				}
			}
			
			// Remembers the period id as loaded. AfterBeforeSave clears CurrentPeriodId, but still
			// needs the old id to reuse the series and to pass to the series command.
			if (this.ACTIONS.Table.Columns.Contains("id_period")) this.OriginalPeriodId = this.ACTIONS["id_period"].ToString();
			
			// calling Initialized event
			if (this.Initialized != null)
			{
				var xargs = new InitializedEventArgs();
				this.Initialized(this, xargs);
				if (xargs.Cancel)
				{
					// Close runs first, while DataContent is still set, so the lock release can
					// build DocLockIdent; only then is the DataSet dropped.
					this.Close();
					this.DataContent = null;
				}
			}
		}
		
		/// <summary>
		/// Clearing DataContent is how callers learn that loading failed. The message box is shown
		/// only outside web mode.
		/// </summary>
		private void StopOnLoaderError(string lastError)
		{
			LastErrorText = lastError;
			DataContent = null;
			if (!MercatorApi.Api.IsWeb) Dialogs.Stop(lastError);
		}
		
		/// <summary>
		/// Copies defaults from the linked record. Each ACTIONS column not in the exclusion list
		/// takes the value of the source column named Letter1 + "_" + column name; with Letter1
		/// "C", column CITY reads C_CITY. Assignments that throw, such as type mismatches, are
		/// skipped silently.
		/// </summary>
		internal void CopyFromTemplateRow(DataRow sourceSig)
		{
			foreach (System.Data.DataColumn c in this.ACTIONS.Table.Columns)
			{
				string columnName = c.ColumnName.ToUpper();
				if (columnName == "DUNAME"
					|| columnName == "ID"
					|| columnName == "ID_PERIOD"
					|| columnName == StringTable.StringPool.GetString(115143)
					|| columnName == StringTable.StringPool.GetString(115158)
					|| columnName == StringTable.StringPool.GetString(115179)
					|| columnName == StringTable.StringPool.GetString(115194)
					|| columnName == StringTable.StringPool.GetString(115209)
					|| columnName == StringTable.StringPool.GetString(115228)
					|| columnName == StringTable.StringPool.GetString(115245)
					|| columnName == StringTable.StringPool.GetString(94200)
					|| columnName == "DSTART"
					|| columnName == "DEND"
					|| columnName == StringTable.StringPool.GetString(115290)
					|| columnName == StringTable.StringPool.GetString(115299)
					|| columnName == StringTable.StringPool.GetString(115316))
				{
					// Identity, period, start and end columns, and the pooled names here, are
					// never taken from the linked record.
					continue;
				}
				if (sourceSig.Table.Columns.Contains(this.SigInfo.Letter1 + "_" + columnName))
				{
					try
					{
						this.ACTIONS[columnName] = sourceSig[this.SigInfo.Letter1 + "_" + columnName];
					}
					catch {}
				}
			}
		}
		
		/// <summary>
		/// Replaces tokens in columns that have delimiters. i is the token position: a token that
		/// names an ACTIONS column is replaced and i stays put, while an unknown token is skipped
		/// by incrementing i. With delimiters "[" and "]" and value "Call [NAME] re [X]", where
		/// NAME is "Smith" and X is no column, position 1 gives "Call Smith re [X]". Position 1
		/// then finds X, i becomes 2, nothing is found there, and the loop ends.
		/// </summary>
		internal void ResolvePlaceholders()
		{
			if (Placeholders == null) return;
			
			// scan parameters to convert
			foreach (System.Data.DataColumn dtcol in this.ACTIONS.Table.Columns)
			{
				if (Placeholders.ContainsKey(dtcol.ColumnName.ToUpper()))
				{
					PlaceholderDelimiters pri = Placeholders[dtcol.ColumnName.ToUpper()];
					int i = 1;
					string searchForParamName = Api.StrExtract(this.ACTIONS[dtcol].ToString(), pri.StartDelimiter, pri.EndDelimiter);
					while (searchForParamName != "")
					{
						if (this.ACTIONS.Table.Columns.Contains(searchForParamName)) this.ACTIONS[dtcol] = this.ACTIONS[dtcol].ToString().Replace(pri.StartDelimiter + searchForParamName + pri.EndDelimiter, this.ACTIONS[searchForParamName].ToString());
						else i++;
						searchForParamName = Api.StrExtract(this.ACTIONS[dtcol].ToString(), pri.StartDelimiter, pri.EndDelimiter, i);
					}
				}
			}
		}

        /// <summary>
        /// Gives "[RO]" and/or "[New]", or an empty string for a writable, existing engine.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            if (ReadOnlyFlag == true) sb.Append("[RO]");
            if (IsNewRecord == true) sb.Append("[New]");
            return sb.ToString();
        }

		/// <summary>
		/// Overwrites fileName with the whole DataSet plus its schema, using the system default
		/// code page.
		/// </summary>
		public void DataSetToXmlFile(string fileName)
		{
			StreamWriter sw = new StreamWriter(fileName, false, Encoding.Default);
			this.DataContent.WriteXml(sw, XmlWriteMode.WriteSchema);
			sw.Close();
			sw.Dispose();
		}
		
		/// <summary>
		/// The customizer can take over printing entirely; when it returns true nothing else runs.
		/// With an enclosed billing form and no template report, printing goes to the billing side.
		/// Otherwise the template report runs prevnb times. The result is true only if at least one
		/// run happened and every RunReport call succeeded, so prevnb 0 outside the menu returns
		/// false.
		/// </summary>
		public bool PrintPrev(PrintPrevEnum printMode, bool fromMenu)
		{
			LastErrorText = null;
			if (DataContent == null || !DataContent.Tables.Contains("ACTIONS") || !DataContent.Tables.Contains("ACTTEMPL"))
			{
				LastErrorText = "Empty action engine.";
				return false;
			}
			if (_Closed)
			{
				LastErrorText = "Engine is closed.";
				return false;
			}
			
			RennoRio.ICustomizers.IPrintPrevCustomizer cst;
			if (this.Customizer != null)
			{
				if (this.Customizer is IPrintPrevCustomizer)
				{
					cst = (IPrintPrevCustomizer)this.Customizer;
					if (cst.PrintPrevCustomize(this.OpenForm, printMode)) return true;
				}
			}
			if (this.OpenForm != null)
			{
				if (this.OpenForm.EnclosedBilling != null)
				{
					if (this.ACTTEMPL["rep_name"].ToString() == "")
					{
						this.OpenForm.EnclosedBilling.PrintPrev(printMode);
						return true;
					}
				}
			}
			if (this.ACTTEMPL["rep_name"].ToString() == "") return false;
			
			int nbcopy = System.Convert.ToInt32(this.ACTTEMPL["prevmode"]);
			int multiNb = System.Convert.ToInt32(this.ACTTEMPL["prevnb"]);
			// A menu request always prints at least once, even when the template says zero copies.
			if (fromMenu && (multiNb == 0)) multiNb = 1;
			
			List<string> lccc = null;
			if (this.EnclosedEngine != null) lccc = new List<string>();
			
			bool allIsWell = true;
			bool fonctionRetour = false;
			
			// run print multiple times if needed
			for (int nmuliNbCounter = 1; nmuliNbCounter <= multiNb; nmuliNbCounter++)
			{
				// specifying output
				var output = new List<OutputDescriptor>();
				// prevmode picks how direct prints (those not from the menu) behave: 3 forces the
				// printer dialog and 2 suppresses it. A mode that is not Preview, Print or Send
				// skips the run, leaving the result false.
				if (printMode == PrintPrevEnum.Preview) output.Add(new OutputDescriptorPreview());
				else if (printMode == PrintPrevEnum.Print && !fromMenu && nbcopy == 3) output.Add(new OutputDescriptorPrint(RennoRio.Reporting.ShowDialogEnum.ForcedTrue));
				else if (printMode == PrintPrevEnum.Print && !fromMenu && nbcopy == 2) output.Add(new OutputDescriptorPrint(RennoRio.Reporting.ShowDialogEnum.ForcedFalse));
				else if (printMode == PrintPrevEnum.Print) output.Add(new OutputDescriptorPrint());
				else if (printMode == PrintPrevEnum.Send)
				{
					var ode = new OutputDescriptorExport(ExportReportEnum.PDF, true);
					// Send exports a PDF and attaches a mail descriptor built from the report name
					// column for the current language.
					ode.SendMailDescriptor = new SendMailDescriptor(ACTTEMPL["rep_name" + Globals.Langue.ToString()].ToString(), "", "", "");
					output.Add(ode);
				}
				else continue;
				// Marks the 1-based run number on the descriptor, so prevnb 3 gives copies 1, 2
				// and 3.
				output[output.Count - 1].CopyNo = nmuliNbCounter;
				
				// A fresh copy is built for each run, so anything the billing engine's
				// OnPrintPrevPrepared adds to one copy does not carry into the next.
				System.Data.DataSet dsToPrint = prepareDataSetForPrint();
				Dictionary<string, object> reportParameters = BuildPrintParameters();
				if (this.EnclosedEngine != null)
				{
					this.EnclosedEngine.OnPrintPrevPrepared(dsToPrint, reportParameters, ACTTEMPL["rep_name"].ToString());
				}
				
				// printing or else
				allIsWell &= RennoRio.Reporting.ReportingStatic.MainReportingInstance.RunReport(_Divers.Iif_langue(Globals.Langue, "ACTIONS", "ACTIONS", "ACTIONS") + "_" + ACTTEMPL["rep_name" + Globals.Langue.ToString()].ToString(), ACTTEMPL["rep_name"].ToString(), dsToPrint, output, reportParameters);
				
				// add document reference to list for Pre-printing customizer of billing engine
				if (this.EnclosedEngine != null) lccc.Add(ACTTEMPL["rep_name"].ToString());
				
				fonctionRetour = true;
			}
			
			// The billing engine receives one report name per completed run, in run order.
			if (this.EnclosedEngine != null) this.EnclosedEngine.OnPrintPrevDone(lccc, printMode);
			
			if (allIsWell) return fonctionRetour;
			else return false;
		}
		
		/// <summary>
		/// Tables from the enclosed billing print set are added only when their name is not already
		/// used, so the action's own tables win. The fill key drops the first three characters of
		/// the template id: "ACT017" gives "ACTIONS017". A template id shorter than three
		/// characters makes Substring throw.
		/// </summary>
		public DataSet prepareDataSetForPrint()
		{
			System.Data.DataSet dsToPrint = this.DataContent.Copy();
			if (this.OpenForm != null)
			{
				if (this.OpenForm.EnclosedBilling != null)
				{
					foreach (System.Data.DataTable item in this.OpenForm.EnclosedBilling.BillingEngine.BuildPrintDataSet(true).Tables)
					{
						if (!dsToPrint.Tables.Contains(item.TableName)) dsToPrint.Tables.Add(item.Copy());
					}
				}
			}
			
			RennoRio.Reporting.ReportingStatic.FillDataset(dsToPrint, "ACTIONS" + this.ACTTEMPL["id"].ToString().Substring(3));
			return dsToPrint;
		}
		
		/// <summary>
		/// Holds only billing parameters, and only when a form with an enclosed billing is open;
		/// otherwise it is empty. For a duplicate key the first value is kept.
		/// </summary>
		internal System.Collections.Generic.Dictionary<string, object> BuildPrintParameters()
		{
			var result = new System.Collections.Generic.Dictionary<string, object>();
			if (this.OpenForm != null && this.OpenForm.EnclosedBilling != null)
			{
				foreach (var parameter in this.OpenForm.EnclosedBilling.BillingEngine.PrepareParametersForPrint())
				{
					if (!result.ContainsKey(parameter.Key)) result.Add(parameter.Key, parameter.Value);
				}
			}
			return result;
		}
		
		/// <summary>
		/// Reads the first cell of the first row as a boolean. Returns false only when the query
		/// itself fails; an empty result set throws.
		/// </summary>
		public bool CtlContainsSqlFileView()
		{
			string sql = StringTable.StringPool.GetString(115334) + _Divers.GetDeviceStatus(this.ACTTEMPL["id"].ToString(), false) + StringTable.StringPool.GetString(115532);

			System.Data.DataSet ds = MercatorApi.Api.Zselect(Globals.RepDataValue, sql, new MercatorSqlParam("@module", this.ACTTEMPL["id"], System.Data.SqlDbType.Char));
			if (ds != null)
			{
				return System.Convert.ToBoolean(ds.Tables[0].Rows[0][0]);
			}
			else return false;
		}

        /// <summary>
        /// Retrieves FileView default directory relative to current action engine.
        /// </summary>
        public string FileViewDefaultDirectory
        {
            // Uses the MERC_ALTERNATIVE_FV_PATH parameter when it is present and non-empty,
            // otherwise RepData, and ensures a trailing separator. Then comes FileView, the module
            // (or "????" with no Sig) and the trimmed, cleaned action id. For example, base
            // D:\Data, module STOCK and id "A1  " give D:\Data\FileView\STOCK\A1 when CleanRep
            // leaves "A1" unchanged. ACTIONS must be loaded.
            get
            {
                return Api.AddBS(((Globals.Params.ContainsKey("MERC_ALTERNATIVE_FV_PATH") && Globals.Params["MERC_ALTERNATIVE_FV_PATH"] != "") ? Globals.Params["MERC_ALTERNATIVE_FV_PATH"] : Globals.RepData))
                    + "FileView\\" + (this.Sig == null ? "????" : this.Sig.Module.ToString()) + "\\" + Api.CleanRep(this.ACTIONS["id"].ToString().TrimEnd());
            }
        }

        /// <summary>
        /// Retrieves SqlFileView default directory relative to current action engine.
        /// </summary>
        public string SqlFileViewDefaultDirectory
        {
            get
            {
                // Same tail as FileViewDefaultDirectory, but rooted at a pooled prefix plus the
                // name of the ApplicationInit root.
                return StringTable.StringPool.GetString(24846) + Api.SqlFilePathRoots.ApplicationInit.ToString() + "FileView\\" + (this.Sig == null ? "????" : this.Sig.Module.ToString()) + "\\" + Api.CleanRep(this.ACTIONS["id"].ToString().TrimEnd());
            }
        }

        /// <summary>
        /// Releases the lock on a connection of its own, outside any transaction.
        /// </summary>
        public void Close()
		{
            this.Close(null, null);
		}

        /// <summary>
        /// Closing action engine.
        /// </summary>
		public void Close(MercatorSqlConnection connectionToUse, System.Data.SqlClient.SqlTransaction transacToUse)
		{
			ShowLastErrorInInterface = false;
			if (_Closed) return;
			LastErrorText = null;
			if (DataContent == null || !DataContent.Tables.Contains("ACTIONS") || !DataContent.Tables.Contains("ACTTEMPL"))
			{
				LastErrorText = "Empty action engine.";
			}
			RaiseBeforeClose();
			if (IsNewRecord == false)
			{
				if (ReadOnlyState == false)
				{
					using (SqlCommand cmd = new SqlCommand(String.Format(StringTable.StringPool.GetString(115783), Globals.DatabaseNameValue + "ACTLOCKS")))
					{
						if (transacToUse != null) cmd.Transaction = transacToUse;
						if (IsNewRecord == false && ReadOnlyFlag == false)
						{
							cmd.Parameters.AddWithValue("@user_locked", this.DocLockIdent).SqlDbType = SqlDbType.Char;
							cmd.Parameters.AddWithValue("@idc", Globals.SpIdValue);
						}
						if (connectionToUse == null)
						{
							Api.SqlExec(Globals.RepDataValue, cmd);
						}
						else
						{
							Api.SqlExec(connectionToUse, cmd);
						}
					}
				}
			}
			// calling terminating events
			RaiseAfterClose();
			
			// With the form reference gone, Text falls back to DocLockIdent.
			OpenForm = null;
			if (CustomizerInstance != null)
			{
				if (CustomizerInstance is IActionEngineClosed)
				{
					IActionEngineClosed xsq = (IActionEngineClosed)(CustomizerInstance);
					xsq.ActionEngineClosed(this);
				}
			}
			_Closed = true;
		}

		/// <summary>
		/// Loading action engine for update.
		/// </summary>
		public static ActionEngine InitExisting(string id, _SigEnum module, string id_sig)
		{
			// Refuses to load when the option list lacks "_ACTIONS", returning an engine whose
			// DataSet is null.
			if (!Globals.OptionsValue.Contains("_ACTIONS"))
			{
				var e = new ActionEngine(ContextEnum.UserInterface);
				e.StopOnLoaderError("Unable to load data because of missing referential tables.");
				return e;
			}
			return ActionEngine.LoadExisting(id, module, id_sig, null);
		}
		
		/// <summary>
		/// Read access is checked against a user column built from the module: CLIENT gives
		/// "clien", so the column is accessclienr. The query returns, in order, the action, its
		/// template, a one-row flag table with a result column and, when a module is given, the
		/// linked record. The code below depends on that order.
		/// </summary>
		internal static ActionEngine LoadExisting(string id, _SigEnum module, string id_sig, string idCtlBdf)
		{
			var e = new ActionEngine(ContextEnum.UserInterface);
			string moduleString;
			if (module != _SigEnum._none)
			{
				moduleString = Api.Left(module.ToString().ToLower(), 5);
				if (!System.Convert.ToBoolean(Globals.CurrentUser["access" + moduleString + "r"]))
				{
					e.StopOnLoaderError(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(115934), StringTable.StringPool.GetString(115977), StringTable.StringPool.GetString(116020)) + StringTable.StringPool.GetString(116063));
					return e;
				}
			}
			string sql = StringTable.StringPool.GetString(116080);
			sql += string.Format(StringTable.StringPool.GetString(116732), _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(115934), StringTable.StringPool.GetString(115977), StringTable.StringPool.GetString(116020)));
			sql += StringTable.StringPool.GetString(116831) + Globals.EngineCrmInstance.FieldsListActionsForSelectRtrim;
			sql += StringTable.StringPool.GetString(116884) + Globals.EngineCrmInstance.FieldsListActTemplForSelectRtrim;
			sql += StringTable.StringPool.GetString(117212);
			
			if (module == _SigEnum._none)
			{
				// Without a module no linked-record query is appended; the table at index 2 left
				// after removing the flag table is then discarded.
				sql += " ";
			}
			else
			{
				sql += string.Format(StringTable.StringPool.GetString(117683), module.ToString(), module.ToString().Substring(0, 1).ToLower(), _SigsStatic.SigByModule(module).FieldsListForSelectRtrim);
			}
	
			e.DataContent = MercatorApi.Api.Zselect(Globals.RepDataValue, sql,
				new MercatorSqlParam("id", id, SqlDbType.Char),
				new MercatorSqlParam("@module", (module == _SigEnum._none ? "" : module.ToString()), SqlDbType.Char),
				new MercatorSqlParam("@id_sig", id_sig, SqlDbType.Char),
				new MercatorSqlParam(StringTable.StringPool.GetString(117803), Globals.UserIdValue, SqlDbType.Char, 10));
			if (e.DataContent == null)
			{
				e.LastErrorText = MercatorApi.Api.GetLastError();
				return e;
			}
			// Trims trailing blanks from char columns so comparisons with "" and string
			// concatenation behave.
			MercatorApi.Api.TrimEndDataSet(e.DataContent);
			e.DataContent.Tables[0].TableName = "ACTIONS";
			e.DataContent.Tables[1].TableName = "ACTTEMPL";
			
			// stop if records no found
			if (e.DataContent.Tables[0].Rows.Count == 0 || e.DataContent.Tables[1].Rows.Count == 0)
			{
				e.DataContent = null;
				e.StopOnLoaderError(MercatorApi.Api.Iif_langue(Globals.Langue, 10));
				return e;
			}
			
			// The flag is read before its table is removed, because the removal shifts the later
			// table to index 2.
			bool atLeastOneActionTemplateCreated = System.Convert.ToBoolean(e.DataContent.Tables[2].Rows[0]["result"]);
			e.DataContent.Tables.RemoveAt(2);
			
			if (module == _SigEnum._none)
			{
				e.DataContent.Tables.RemoveAt(2);
			}
			else
			{
				if (e.DataContent.Tables[2].Rows.Count == 0)
				{
					e.DataContent = null;
					e.LastErrorText = "SIG record no found.";
					return e;
				}
				e.DataContent.Tables[2].TableName = "SIG";
			}
			
			if (module != _SigEnum._none)
			{
				e.SigInfo = _SigsStatic.SigByModule(module);
			}
			// A lock is attempted only when the flag is set and, for a module, the user's
			// delete-access column is true (for CLIENT, accessclien plus "d"). In any other case
			// the engine ends up read-only.
			bool allow = atLeastOneActionTemplateCreated;
			if (atLeastOneActionTemplateCreated && module != _SigEnum._none)
			{
				string moduleStr = Api.Left(module.ToString().ToLower(), 5);
				allow = System.Convert.ToBoolean(Globals.CurrentUser["access" + moduleStr + "d"]);
			}
			
			if (allow == true)
			{
				string sql1 = string.Format(StringTable.StringPool.GetString(117889), Globals.DatabaseNameValue + "ACTLOCKS");
				SqlCommand dc = new SqlCommand(sql1);
				try
				{
					dc.Parameters.AddWithValue("@user_locked", e.DocLockIdent).SqlDbType = SqlDbType.Char;
					dc.Parameters.AddWithValue("@idc", Globals.SpIdValue);
					// Api.IsWeb is forced to true only while the lock command runs, then restored
					// to its saved value.
					bool reivsh = Api.IsWeb;
					Api.IsWeb = true;
					if (Api.SqlExec(Globals.RepDataValue, dc) == false)
					{
						allow = false;
						// A failed insert always makes the engine read-only. Only this error text
						// also flags it as locked by another user.
						if (Api.GetLastError().Contains("Cannot find type_schema")) e.IsMultiUserLocked = true;
					}
					Api.IsWeb = reivsh;
				}
				finally
				{
					if (dc != null) ((System.IDisposable)dc).Dispose();
				}
				e._LockAcquired = true;
			}
			
			// forcing readonly because of lock
			if (allow == false) e.ReadOnlyState = true;
			
			e.InitializeEngine();
			return e;
		}
		
		/// <summary>
		/// Marks engine as done.
		/// </summary>
		/// <param name="done">True if engine is to be closed.</param>
		public bool MarkAsDone(bool done)
		{
			ShowLastErrorInInterface = false;
			LastErrorText = null;
			
			if (DataContent == null || !DataContent.Tables.Contains("ACTIONS") || !DataContent.Tables.Contains("ACTTEMPL"))
			{
				LastErrorText = "Empty action engine.";
				return false;
			}
			if (_Closed)
			{
				LastErrorText = "Engine is closed.";
				return false;
			}
			if (ReadOnlyState || ACTIONS.Table.Columns["duDone"].ReadOnly)
			{
				LastErrorText = "You can't MarkAsDone a ReadOnly engine.";
				return false;
			}
			
			BeforeMarkAsDoneEventArgs xsp = new BeforeMarkAsDoneEventArgs(done);
			RaiseBeforeMarkAsDone(xsp);
			if (xsp.CancelMarkAsDone == true) return false;
			
			if (done)
			{
				if (Globals.MomentFixedValue != System.DateTime.MinValue) ACTIONS["duDone"] = Globals.MomentFixedValue;
				else ACTIONS["duDone"] = System.DateTime.Now;
			}
			else ACTIONS["duDone"] = new System.DateTime(1900, 1, 1);
			
			if (OpenForm == null)
			{
				// With no form, the row records that a save should follow the mark; that save
				// later prints the template report. The ACTIONS table must contain this column.
				ACTIONS["SaveAfterMarkAsDone"] = done;
			}
			RaiseAfterMarkAsDone();
			
			return true;
		}
		
		/// <summary>
		/// Saving action engine.
		/// </summary>
		/// <returns>True if function succeeds.</returns>
		public bool Save()
		{
            return this.Save(null, null, false, false);
		}

		/// <summary>
		/// The caller's connection and transaction are used only when both are given; the caller
		/// then commits or rolls back. Otherwise a new transaction is rolled back when
		/// AfterBeforeSave returns false. An exception disposes the transaction without a commit,
		/// which ADO.NET rolls back. ignoreRefreshAllGrids stops the open-forms refresh, as done
		/// for follow-up actions saved inside another save.
		/// </summary>
		public bool Save(MercatorSqlConnection connectionToUse, System.Data.SqlClient.SqlTransaction transacToUse, bool forSaveOnly, bool ignoreRefreshAllGrids)
		{
			ShowLastErrorInInterface = false;
			LastErrorText = null;
			if (DataContent == null || !DataContent.Tables.Contains("ACTIONS") || !DataContent.Tables.Contains("ACTTEMPL"))
			{
				LastErrorText = "Empty action engine.";
				return false;
			}
			if (_Closed)
			{
				LastErrorText = "Engine is closed.";
				return false;
			}
			if (ReadOnlyState)
			{
				LastErrorText = "Document is readonly.";
				return false;
			}
			if (OpenForm != null)
			{
				// Save refuses to continue when the open form's Saved flag is true.
				if (OpenForm.Saved)
				{
					LastErrorText = _Divers.Iif_langue(Globals.Langue, "Document has not been saved: form data saving failed.", "Le document n'a pas été enregistré car la sauvegarde de la fiche action a échouée.", "Das Dokumentt wurde nicht gespeichert, weil die Sicherung der Aktionskarte nicht erfolgreich abgeschlossen werden konnte.");
					return false;
				}
			}
			
			// calling event BeforeSave
			BeforeSaveEventArgs xsp = new BeforeSaveEventArgs();
			RaiseBeforeSave(xsp);
			if (xsp.CancelSave == true) return false;
			
            if (connectionToUse != null && transacToUse != null)
            {
                if (!AfterBeforeSave(connectionToUse, transacToUse, forSaveOnly)) return false;
            }
            else
            {
                using (var connection = new MercatorSqlConnection(Globals.RepDataValue))
                {
                    if (connection.Connection == null)
                    {
                        LastErrorText = "Database connection failed.";
                        return false;
                    }
                    var transaction = connection.Connection.BeginTransaction();

                    try
                    {
                        if (!AfterBeforeSave(connection, transaction, forSaveOnly))
                        {
                            Api.SafeRollback(transaction);
                            return false;
                        }
                        transaction.Commit();
                    }
                    finally
                    {
                        if (transaction != null) transaction.Dispose();
                    }
                }
            }

			// calling event AfterSave
			try
			{
				RaiseAfterSave();
			}
			catch (Exception ex)
			{
				Dialogs.ShowException("Error during launching AfterSave event.", ex);
			}
			
			// refresh all lists
			if (this.OpenForm != null && ignoreRefreshAllGrids == false) this.OpenForm.RefreshOpenForms();

			return true;
		}
		
		/// <summary>
		/// Stamps duLast_modif, then expands the recurrence into occurrence dates. It then
		/// refreshes the locks, runs the series command if needed, and inserts one row per date.
		/// Afterwards it removes the locks, writes the form controls, refreshes calendar or task
		/// views, and may print or create a follow-up action. Every database step uses the given
		/// transaction, and any false return leaves the rollback to the caller.
		/// </summary>
		private bool AfterBeforeSave(MercatorSqlConnection connection, System.Data.SqlClient.SqlTransaction transacToUse, bool forSaveOnly)
		{
			if (Globals.MomentFixedValue != System.DateTime.MinValue)
            {
                this.ACTIONS["duLast_modif"] = Globals.MomentFixedValue;
            }
			else
			{
                this.ACTIONS["duLast_modif"] = System.DateTime.Now;
            }
			Api.DataTableForSql(this.DataContent.Tables["ACTIONS"]);
			if (this.OpenForm != null) this.OpenForm.FillUsersInfo();
			System.Collections.Generic.List<System.DateTime> dateOccurences = new System.Collections.Generic.List<System.DateTime>();
			this.CurrentPeriodId = "";
			System.DateTime nil = new System.DateTime(1900, 1, 1);
			System.TimeSpan ts_d_started = new TimeSpan(0);
			System.TimeSpan ts_occur_duration = new TimeSpan(0);
			
			// Recurrence applies only from version 850, for actions with a linked record, when
			// ChangeAllState is not Unchecked, when REC_ORDER and id_period exist, and when
			// REC_ORDER holds a freq and d1 and d2 later than 1900-01-01.
			if (Globals.VersionNumber >= 850 && this.GenAuto == false && this.ChangeAllState != System.Windows.Forms.CheckState.Unchecked)
			{
				if (this.ACTIONS.Table.Columns.Contains("REC_ORDER"))
				{
					if (this.ACTIONS.Table.Columns.Contains("id_period"))
					{
						string recOrder = this.ACTIONS["REC_ORDER"].ToString();
						System.DateTime d1 = MercatorConverter.StringConverter.ToDate(Api.StrExtract(recOrder, "[d1:", "]"));
						System.DateTime d2 = MercatorConverter.StringConverter.ToDate(Api.StrExtract(recOrder, "[d2:", "]"));
						string freq = Api.StrExtract(recOrder, "[freq:", "]");
						if (freq != "")
						{
							if (d1 > nil)
							{
								if (d2 > nil)
								{
									// The time of day and length come from the current row. A
									// 14:30 start with a 15:30 end gives 14:30 and 1 hour, applied
									// to every occurrence date.
									ts_d_started = System.Convert.ToDateTime(ACTIONS["dStart"]).Subtract(System.Convert.ToDateTime(ACTIONS["dStart"]).Date);
									ts_occur_duration = System.Convert.ToDateTime(ACTIONS["dEnd"]).Subtract(System.Convert.ToDateTime(ACTIONS["dStart"]));
									dateOccurences.Add(d1);
									// Dates run from d1 while they stay at or before d2. If freq
									// advances by 7 days, d1 Mar 1 and d2 Mar 15 give Mar 1, 8 and
									// 15; d2 Mar 14 gives only Mar 1 and 8.
									do
									{
										d1 = MercatorController.General.CrmFreqNextDate(d1, freq);
										if (d1 <= d2) dateOccurences.Add(d1);
										else break;
									} while (true);
									
									// A range holding a single date asks the user to confirm.
									// Declining aborts the save; accepting turns it back into a
									// non-recurring action with no period id.
									if (dateOccurences.Count == 1)
									{
										if (Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "You have changed values for ", "Vous avez modifié des valeurs pour", "Sie haben die Werte für") + " " + _Divers.Iif_langue(Globals.Langue, "date occurences", "des occurences de date", "Zeitpunktoccurences geändert")) == false)
										{
											LastErrorText = _Divers.Iif_langue(Globals.Langue, "You have changed values for ", "Vous avez modifié des valeurs pour", "Sie haben die Werte für");
											return false;
										}
										dateOccurences[0] = nil;
									}
									else
									{
										// A series keeps the id it was loaded with; a new series
										// gets a fresh id, which also becomes OriginalPeriodId.
										if (string.IsNullOrEmpty(OriginalPeriodId))
										{
											OriginalPeriodId = MercatorApi.Api.NewId();
										}
										CurrentPeriodId = OriginalPeriodId;
									}
								}
							}
						}
					}
				}
			}
			
			// default occurrence for no cyclic actions
			if (dateOccurences.Count == 0) dateOccurences.Add(nil);
			
			if (ACTIONS.Table.Columns.Contains("id_period")) ACTIONS["id_period"] = CurrentPeriodId;
			string toBePrintedId = null;
			// A follow-up action is prepared only for a single occurrence that is done. The
			// template must have its dialog flag set and a report name starting with the fixed
			// prefix, print_action must be empty, and the action must have a linked record. The
			// new id is stored in print_action before the insert, so it is saved with this row.
			if (dateOccurences.Count == 1)
			{
				if (Convert.ToDateTime(this.ACTIONS["duDone"]) > nil)
				{
					if (Convert.ToBoolean(ACTTEMPL["dialog"]) == true)
					{
						if (this.ACTIONS["print_action"].ToString() == "")
						{
							if (this.ACTTEMPL["rep_name"].ToString().StartsWith("000000000l"))
							{
								if (this.ACTIONS["id_sig"] != System.DBNull.Value)
								{
									toBePrintedId = MercatorApi.Api.Ident();
									this.ACTIONS["print_action"] = toBePrintedId;
								}
							}
						}
					}
				}
			}
			
			// One command object serves every statement below; its parameters are cleared between
			// statements so names do not collide.
			var cmd = new System.Data.SqlClient.SqlCommand(StringTable.StringPool.GetString(118817), connection.Connection, transacToUse);
			try
			{
				cmd.Parameters.AddWithValue("@idc", Globals.SpIdValue);
				cmd.Parameters.AddWithValue("@user_locked", this.DocLockIdent);
                
				if (Api.SqlExec(cmd) == false)
				{
					this.LastErrorText = string.IsNullOrEmpty(Api.GetLastError()) ? "Updating locks table has failed ({0}). Document has not been saved." : Api.GetLastError();
					return false;
				}
				cmd.Parameters.Clear();
				                
				// rows in db
				if (ChangeAllState == System.Windows.Forms.CheckState.Checked)
				{
					cmd.CommandText = StringTable.StringPool.GetString(119054);
					cmd.Parameters.AddWithValue("@module", ACTIONS["module"]).SqlDbType = SqlDbType.Char;
					cmd.Parameters.AddWithValue("@id_sig", ACTIONS["id_sig"]).SqlDbType = SqlDbType.Char;
					cmd.Parameters.AddWithValue("@id_period", this.OriginalPeriodId).SqlDbType = SqlDbType.Char;
					if (Api.SqlExec(cmd) == false)
					{
						this.LastErrorText = string.IsNullOrEmpty(Api.GetLastError()) ? "Updating action occurences failed ({0})" : Api.GetLastError();
						return false;
					}
					cmd.Parameters.Clear();
				}
				
				// Parameters are named "@EWE" plus the upper-case column name and are added only
				// for columns the insert text mentions. The first occurrence keeps the row id and
				// later ones get new ids, so three dates give three rows. Start and end are
				// recomputed only when there are several occurrences.
				cmd.CommandText = Globals.EngineCrmInstance.ReqSqlInsertActions;
				int z = 0;
				
				foreach (System.DateTime dateList in dateOccurences)
				{
					z += 1;
					foreach (System.Data.DataColumn dt in this.DataContent.Tables["ACTIONS"].Columns)
					{
						string id = dt.ColumnName.ToUpper();
						if (Globals.EngineCrmInstance.ReqSqlInsertActions.Contains("@EWE" + id))
						{
                            if (id == "ID" && z > 1)
                            {
                                cmd.Parameters.AddWithValue("@EWE" + id, MercatorApi.Api.Ident()).SqlDbType = SqlDbType.Char;
                            }
							else if (id == "DSTART" && dateOccurences.Count > 1)
							{
								cmd.Parameters.AddWithValue("@EWE" + id, dateList.Add(ts_d_started));
							}
							else if (id == "DEND" && dateOccurences.Count > 1)
							{
								cmd.Parameters.AddWithValue("@EWE" + id, dateList.Add(ts_d_started + ts_occur_duration));
							}
                            else if (id.StartsWith("ID") || id == "ID_PERIOD")
                            {
                                cmd.Parameters.AddWithValue("@EWE" + id, this.ACTIONS[id]).SqlDbType = SqlDbType.Char;
                            }
							else cmd.Parameters.AddWithValue("@EWE" + id, this.ACTIONS[id]);
						}
					}
					// The customizer can change the command once per occurrence, after its
					// parameters are set and before it runs.
					if (this.CustomizerInstance != null)
					{
						if (this.CustomizerInstance is ISqlCommandUpdater)
						{
							var sqlu = (ISqlCommandUpdater)this.CustomizerInstance;
							sqlu.SqlCommandUpdate(cmd, this.OpenForm);
						}
					}
					if (Api.SqlExec(cmd) == false)
					{
						this.LastErrorText = string.IsNullOrEmpty(Api.GetLastError()) ? "Error during the storage of action ({0})." : Api.GetLastError();
						return false;
					}
					cmd.Parameters.Clear();
				}
				
				// removing locks
				cmd.CommandText = StringTable.StringPool.GetString(119413);
				cmd.Parameters.AddWithValue("@idc", Globals.SpIdValue);
				cmd.Parameters.AddWithValue("@user_locked", DocLockIdent).SqlDbType = SqlDbType.Char;
				if (Api.SqlExec(cmd) == false)
				{
					this.LastErrorText = string.IsNullOrEmpty(Api.GetLastError()) ? "Error during removal of locks ({0})." : Api.GetLastError();
					return false;
				}
				
				if (this.OpenForm != null)
				{
					bool conso_allok = true;
					// && stops calling Write after the first control that fails; the save then
					// returns false and the caller rolls everything back.
					foreach (Control c in this.OpenForm.MovableControlMap.Values)
					{
						if (c is IWritableMovableControl)
						{
							conso_allok = conso_allok && ((IWritableMovableControl)c).Write(connection.Connection, transacToUse);
						}
					}
					if (!conso_allok) return false;
				}
				if (!MercatorApi.Api.IsWeb)
				{
					// showboard 2 reloads the first open calendar when the action overlaps its
					// visible range. An action from Mar 9 16:00 to 17:00 against a Mar 3 to Mar 9
					// range starts before Mar 9 23:59:59, so the calendar reloads.
					if (Convert.ToInt32(ACTTEMPL["showboard"]) == 2)
					{
						var list_of_forms_for_action = _Divers.OpenFormsByType(typeof(CrmCalendarForm));
						if (list_of_forms_for_action.Count > 0)
						{
							var currentCalendarForm = (CrmCalendarForm)(list_of_forms_for_action[0]);
							var dttmpCrmActionRefreshed = this.ACTIONS.Table.Copy();
							dttmpCrmActionRefreshed.Columns.Add("SigLogoImage", typeof(string));
							if (SIG != null && Module == RennoRio.Sig._SigEnum.STOCK) dttmpCrmActionRefreshed.Rows[0]["SigLogoImage"] = SIG["stk_image"];
							else if (SIG != null) dttmpCrmActionRefreshed.Rows[0]["SigLogoImage"] = SIG[SigInfo.Letter1 + "_image"];
							else dttmpCrmActionRefreshed.Rows[0]["SigLogoImage"] = "";
							dttmpCrmActionRefreshed.Columns.Add("color", typeof(string));
							dttmpCrmActionRefreshed.Rows[0]["color"] = ACTTEMPL["color" + Globals.Langue.ToString()];
							if (currentCalendarForm.VisibleRange != null)
							{
								DateTime colfrom = Convert.ToDateTime(ACTIONS["DSTART"]);
								DateTime colto = Convert.ToDateTime(ACTIONS["DEND"]);
								if ((colfrom <= currentCalendarForm.VisibleRange[0] && colto >= currentCalendarForm.VisibleRange[0]) || (colfrom >= currentCalendarForm.VisibleRange[0] && colfrom <= currentCalendarForm.VisibleRange[1].AddDays(1).AddSeconds(-1)))
									currentCalendarForm.LoadAppointments();
							}
						}
					}
					else if (Convert.ToInt32(ACTTEMPL["showboard"]) == 3)
					{
						// showboard 3 re-reads the first open task list instead.
						var list_of_task_forms = _Divers.OpenFormsByType(typeof(CrmTasksForm));
						if (list_of_task_forms.Count > 0)
						{
							var currentTasksForm = (CrmTasksForm)(list_of_task_forms[0]);
							currentTasksForm.ReadTasks();
						}
					}
				}

				// The automatic print after a form-less MarkAsDone. prevmode 2 prints once with
				// the printer copy count set to prevnb, and 3 prints prevnb separate runs numbered
				// 1 upwards. prevmode below 2, or prevnb 0, prints nothing.
				if (this.OpenForm == null && !MercatorApi.Api.IsWeb)
				{
					if (Convert.ToBoolean(ACTIONS["SaveAfterMarkAsDone"]) == true)
					{
						if (Convert.ToString(this.ACTTEMPL["rep_name"]) != "")
						{
							int prtCopyMode = System.Convert.ToInt32(this.ACTTEMPL["prevmode"]);
							short prtCopyNb = System.Convert.ToInt16(this.ACTTEMPL["prevnb"]);
							int tii;
							if (prtCopyMode != 2) tii = prtCopyNb; else tii = 1;
							
							if (this.CustomizerInstance != null)
							{
								if (this.CustomizerInstance is IPrintPrevCustomizer && OpenForm != null)
								{
									var cst = (IPrintPrevCustomizer)this.CustomizerInstance;
									if (cst.PrintPrevCustomize(this.OpenForm, PrintPrevEnum.Print) == true) prtCopyNb = 0;
								}
							}

							if (prtCopyMode >= 2 && prtCopyNb >= 1)
							{
								for (int tj = 1; tj <= tii; tj++)
								{
									// specifying output
									var output = new List<OutputDescriptor>();
									var po = new OutputDescriptorPrint();
									if (prtCopyMode == 2)
									{
										po.Settings = new System.Drawing.Printing.PrinterSettings();
										po.Settings.Copies = prtCopyNb;
									}
									else po.CopyNo = tj;
									output.Add(po);

									System.Data.DataSet dsToPrint = this.DataContent.Copy();
									RennoRio.Reporting.ReportingStatic.FillDataset(dsToPrint, "ACTIONS" + this.ACTTEMPL["id"].ToString().Substring(3));

									// printing or else
									RennoRio.Reporting.ReportingStatic.MainReportingInstance.RunReport(_Divers.Iif_langue(Globals.Langue, "ACTIONS", "ACTIONS", "ACTIONS") + "_" + ACTTEMPL["rep_name" + Globals.Langue.ToString()].ToString(), ACTTEMPL["rep_name"].ToString(), dsToPrint, output);
								}
							}
						}
					}
				}
				
				// A form-less save of a record that holds no lock turns it into an existing record
				// and inserts a lock with the same command as LoadExisting. A later Close then
				// releases that lock.
				if (forSaveOnly && !this._LockAcquired)
				{
					this.IsNewRecord = false;

					cmd.CommandText = string.Format(StringTable.StringPool.GetString(117889), Globals.DatabaseNameValue + "ACTLOCKS");
					cmd.Parameters.Clear();
					cmd.Parameters.AddWithValue("@user_locked", this.DocLockIdent).SqlDbType = SqlDbType.Char;
					cmd.Parameters.AddWithValue("@idc", Globals.SpIdValue);
					if (Api.SqlExec(connection, cmd) == false)
					{
						this.LastErrorText = string.IsNullOrEmpty(Api.GetLastError()) ? "Removing locks failed ({0})." : Api.GetLastError();
						return false;
					}
					this._LockAcquired = true;
				}
				
				// custom_reivsh is read only outside web mode. When it is false, the follow-up is
				// built from this template without asking and saved inside the current
				// transaction; its failure fails this save too. When it is true, the template id
				// is not passed, so the template list is shown with this template preselected, and
				// the new action opens in a form instead of being saved.
				if (toBePrintedId != null)
				{
					bool reivsh = false;
					if (!MercatorApi.Api.IsWeb)
					{
						reivsh = System.Convert.ToBoolean(ACTTEMPL["custom_reivsh"]);
					}
					var ae = ActionEngine.CreateFromTemplate((this.SigInfo == null ? _SigEnum._none : this.SigInfo.Module), this.ACTIONS["id_sig"].ToString(), (!reivsh ? this.ACTTEMPL["id"].ToString() : null), this.ACTTEMPL["id"].ToString(), ActionEngine.ContextEnum.UserInterface);
					if (ae.DataContent != null)
					{
						ae.ACTIONS["id"] = toBePrintedId;
						ae.ACTIONS["mergesource"] = this.ACTIONS["id"];
						if (this.ACTTEMPL["roll_func"].ToString() != "")
						{
							// roll_func moves the follow-up's start from this action's start; with
							// an empty roll_func the follow-up keeps the start from its own
							// template defaults.
							ae.ACTIONS["dStart"] = MercatorController.General.CrmFreqNextDate(System.Convert.ToDateTime(this.ACTIONS["dStart"]), this.ACTTEMPL["roll_func"].ToString());
						}
						if (ae.ACTIONS["user_locked"].ToString() == "") ae.ACTIONS["user_locked"] = this.ACTIONS["user_locked"];
						if (ae.ACTIONS.Table.Columns.Contains("doc_type")) ae.ACTIONS["doc_type"] = this.ACTIONS["doc_type"];
						if (ae.ACTIONS.Table.Columns.Contains("contact_id")) ae.ACTIONS["contact_id"] = this.ACTIONS["contact_id"];
						if (ae.ACTIONS.Table.Columns.Contains("doc_no")) ae.ACTIONS["doc_no"] = this.ACTIONS["doc_no"];
						if (reivsh == true)
						{
							var ea = new RennoRio.Forms.Action.ActionForm(ae.ACTTEMPL["id"].ToString().Substring(1), RennoRio.Forms.Action.ActionClasses.ActionFormMode.Normal, ae, null);
							ea.Show(Globals.iw);
						}
						else
						{
							var res = ae.Save(connection, transacToUse, false, true);
							if (!res) Dialogs.Stop("L'enregistrement automatique des identificants imprimables a échoué: " + (MercatorApi.Api.IsNull(ae.LastErrorText, "Essayez d'utiliser les méthodes PrintPrev de l'action.")));
							ae.Close();
							ae.Dispose();
							if (!res) return false;
						}
					}
				}
			}
			finally
			{
				if (cmd != null) cmd.Dispose();
			}

			return true;
		}
		
		/// <summary>
		/// Creating action engine for insert.
		/// </summary>
		/// <remarks>In WebMercator version, this function always returns a failed result: can't be used for inserting new record data.</remarks>
		public static ActionEngine InitNew(RennoRio.Sig._SigEnum module, string id_sig)
		{
			if (MercatorApi.Api.IsWeb)
			{
				var e = new ActionEngine(ContextEnum.UserInterface);
				e.StopOnLoaderError("Unable to create new actions in WebMercator version.");
				return e;
			}
			return InitNew(module, id_sig, null);
		}
		
		/// <summary>
		/// A null or empty id_actempl lets the user pick a template outside web mode; in web mode
		/// it fails with an error.
		/// </summary>
		public static ActionEngine InitNew(RennoRio.Sig._SigEnum module, string id_sig, string id_actempl)
		{
			if (!Globals.OptionsValue.Contains("_ACTIONS"))
			{
				var e = new ActionEngine(ContextEnum.UserInterface);
				e.StopOnLoaderError("Unable to load data because of missing referential tables.");
				return e;
			}
			return ActionEngine.CreateFromTemplate(module, id_sig, id_actempl, null, ContextEnum.UserInterface);
		}
		
		/// <summary>
		/// Builds a new, unsaved action from a template. It checks the user's creation access and
		/// picks or validates the template. It then loads template, placeholder and linked-record
		/// data, fills a new ACTIONS row with defaults and initializes it as new.
		/// mustbecreatedwithThatActTempl only sets which entry the template list preselects.
		/// </summary>
		internal static ActionEngine CreateFromTemplate(RennoRio.Sig._SigEnum module, string id_sig, string id_actempl, string mustbecreatedwithThatActTempl, ContextEnum context)
		{
			var e = new ActionEngine(context);
			string module_str;
			if (module != RennoRio.Sig._SigEnum._none)
			{
				module_str = Api.Left(module.ToString().ToLower(), 5);
				if (!System.Convert.ToBoolean(Globals.CurrentUser["access" + module_str + "c"]))
				{
					e.StopOnLoaderError("You don't have creation access privileges!");
					return e;
				}
			}
			
			bool actTempl_hasBeenAsked = false;
			if (!MercatorApi.Api.IsWeb)
			{
				if (string.IsNullOrEmpty(id_actempl))
				{
					string sql2Execute0 = Globals.RepDataValue;
					string sql2Execute1 = "select rep_name" + Globals.Langue.ToString() + " act_templ_choice, desc_act, id from ACTTEMPL where isnull(cd_menu, " + Globals.Langue.ToString() + ")=" + Globals.Langue.ToString();
					DataSet xf = MercatorApi.Api.Zselect(sql2Execute0, sql2Execute1, new MercatorApi.MercatorSqlParam("@module", (module == RennoRio.Sig._SigEnum._none ? "" : module.ToString()), System.Data.SqlDbType.Char));
					if (xf == null)
					{
						e.LastErrorText = MercatorApi.Api.GetLastError();
						return e;
					}
					if (xf.Tables[0].Rows.Count == 0)
					{
						e.StopOnLoaderError(Api.Iif_langue(Globals.Langue, 7));
						return e;
					}
					MercatorApi.Api.TrimEndDataSet(xf);
					id_actempl = Dialogs.AskList(_Divers.Iif_langue(Globals.Langue, "Choose the type of action you want to create: ", "Vous devez choisir quel type d'action vous voulez créer:", "Wählen Sie die Art der Aktion, die Sie erstellen möchten: "), (mustbecreatedwithThatActTempl == null ? xf.Tables[0].Rows[0]["id"].ToString() : mustbecreatedwithThatActTempl), xf.Tables[0]);
					actTempl_hasBeenAsked = true;
				}
			}
			if (string.IsNullOrEmpty(id_actempl))
			{
				e.LastErrorText = "You must specify an action template selection.";
				return e;
			}
			
			// restrict to referential action templates table
			if (actTempl_hasBeenAsked == false)
			{
				// A template typed in by a caller must exist in the ACTTEMPL table; one picked
				// from the list is taken as valid.
				if (MercatorController.xFunctions.xLookUpString("ACTTEMPL", "id", id_actempl, "id", "id").TrimEnd() == "")
				{
                    e.StopOnLoaderError(_Divers.Iif_langue(Globals.Langue, "You cannot specify another action template than referential.", "Vous ne pouvez pas spécifier un autre modèle d'action que ceux référencés. Veuillez en créer un normalement puis tapez une requête SQL pour le modifier après sa création.", "Sie können keine andere Aktion als die Referenz Vorlage auswählen."));
					return e;
				}
			}
			
			string select = "select " + Globals.EngineCrmInstance.FieldsListActTemplForSelectRtrim + ", " + _Divers.GetDeviceStatus(id_actempl, false);
			var parameters = new List<MercatorApi.MercatorSqlParam>();
			parameters.Add(new MercatorApi.MercatorSqlParam("id", id_actempl, System.Data.SqlDbType.Char));
			if (module == RennoRio.Sig._SigEnum._none || id_sig == null)
			{
				select += " ";
			}
			else
			{
				select += string.Format(StringTable.StringPool.GetString(117683), module.ToString(), module.ToString().Substring(0, 1).ToLower(), _SigsStatic.SigByModule(module).FieldsListForSelectRtrim);
				parameters.Add(new MercatorApi.MercatorSqlParam("@id_sig", id_sig, System.Data.SqlDbType.Char));
			}
			
			e.DataContent = MercatorApi.Api.Zselect(Globals.RepDataValue, select, parameters);
			if (e.DataContent == null)
			{
				e.LastErrorText = MercatorApi.Api.GetLastError();
				return e;
			}
			MercatorApi.Api.TrimEndDataSet(e.DataContent);
			// Result set 2 lists the placeholder delimiters per column. A name defined twice keeps
			// its first definition, and it is compared in upper case.
			e.Placeholders = new Dictionary<string, ActionEngine.PlaceholderDelimiters>();
			foreach (System.Data.DataRow dtr in e.DataContent.Tables[2].Rows)
			{
				if (!e.Placeholders.ContainsKey(dtr["p_name"].ToString().ToUpper()))
				{
					e.Placeholders.Add(dtr["p_name"].ToString().ToUpper(), new PlaceholderDelimiters(dtr["p_pref"].ToString(), dtr["p_suff"].ToString()));
				}
			}
			e.DataContent.Tables.RemoveAt(2);
			e.DataContent.Tables[0].TableName = "ACTIONS";
			e.DataContent.Tables[1].TableName = "ACTTEMPL";
			
			if (module == RennoRio.Sig._SigEnum._none)
			{
				e.DataContent.Tables.RemoveAt(2);
			}
			else
			{
				if (e.DataContent.Tables[2].Rows.Count == 0)
				{
					e.DataContent = null;
					e.LastErrorText = "SIG record no found.";
					return e;
				}
				e.DataContent.Tables[2].TableName = "SIG";
			}
			
			DataRow new_ACTIONS_dataRow = e.DataContent.Tables[0].NewRow();
			MercatorApi.Api.DataRowResetContent(new_ACTIONS_dataRow);
			bool runIdent = false;
			// field_validator can hold XML for one table with one row, whose values are merged
			// into the new row as defaults. A true runIdent column in it makes the action start
			// out done. XML of any other shape is ignored.
			string field_validator = e.DataContent.Tables[1].Rows[0]["field_validator"].ToString();
			if (field_validator != "")
			{
				DataSet ds_field_validator = MercatorApi.Api.DataSetFromXmlString(field_validator);
				if (ds_field_validator != null)
				{
					if (ds_field_validator.Tables.Count == 1)
					{
						if (ds_field_validator.Tables[0].Rows.Count == 1)
						{
							MercatorApi.Api.DataRowMerge(new_ACTIONS_dataRow, ds_field_validator.Tables[0].Rows[0]);
							if (ds_field_validator.Tables[0].Columns.Contains("runIdent"))
							{
								if (Convert.ToBoolean(ds_field_validator.Tables[0].Rows[0]["runIdent"]))
								{
									runIdent = true;
								}
							}
						}
					}
				}
			}
			// The fixed fields set here override the validator defaults; the linked record then
			// overwrites any column it supplies except the excluded ones.
			new_ACTIONS_dataRow["id"] = MercatorApi.Api.Ident();
			new_ACTIONS_dataRow["module"] = (module == RennoRio.Sig._SigEnum._none ? "" : module.ToString());

			if (id_sig != null) new_ACTIONS_dataRow["id_sig"] = id_sig;
			else new_ACTIONS_dataRow["id_sig"] = System.DBNull.Value;
			new_ACTIONS_dataRow["id_from"] = Globals.UserIdValue;
			new_ACTIONS_dataRow["duCreation"] = System.DateTime.Now;
			new_ACTIONS_dataRow["doc_type"] = id_actempl;
			new_ACTIONS_dataRow["title_from"] = ("!" + Globals.UserIdValue).PadRight(30) + "1                    ";
			// rec_duration 2 takes org_code and doc_no from the template; any other value takes
			// them from the current user.
			new_ACTIONS_dataRow["org_code"] = Convert.ToInt32(e.ACTTEMPL["rec_duration"]) == 2 ? e.ACTTEMPL["org_code"] : Globals.CurrentUser["org_code"];
			new_ACTIONS_dataRow["doc_no"] = Convert.ToInt32(e.ACTTEMPL["rec_duration"]) == 2 ? e.ACTTEMPL["doc_no"] : Globals.CurrentUser["doc_no"];
			e.DataContent.Tables[0].Rows.Add(new_ACTIONS_dataRow);
			if (module != RennoRio.Sig._SigEnum._none)
			{
				e.SigInfo = _SigsStatic.SigByModule(module);
				e.CopyFromTemplateRow(e.DataContent.Tables[2].Rows[0]);
			}
			// Placeholders are resolved only when a linked record is given, after its values have
			// been copied in, so tokens can name copied columns.
			if (id_sig != null)
			{
				e.ResolvePlaceholders();
			}
			if (runIdent)
			{
				// No handlers can be attached yet, so BeforeMarkAsDone cannot cancel this. With no
				// form, SaveAfterMarkAsDone is also set, so the first save prints.
				e.MarkAsDone(true);
			}
			e.IsNewRecord = true;
			// IsNewRecord is set before InitializeEngine, so Initialized handlers see a new
			// record, and the AcceptChanges there leaves the row Unchanged.
			e.InitializeEngine();
			return e;
		}

		/// <summary>
		/// Callers raise BeforeDone through this method and read CancelDone afterwards.
		/// </summary>
		public void OnBeforeDone(BeforeDoneEventArgs e)
		{
			if (this.BeforeDone != null)
			{
				this.BeforeDone(this, e);
			}
		}
		
		internal void RaiseActionFormLoaded()
		{
			if (ActionFormLoaded != null)
			{
				ActionFormLoaded(this, new System.EventArgs());
			}
		}

		#region Private
		
		internal void RaiseBeforeMarkAsDone(BeforeMarkAsDoneEventArgs ev)
		{
			if (BeforeMarkAsDone != null) BeforeMarkAsDone(this, ev);
		}
		
		internal void RaiseAfterMarkAsDone()
		{
			if (AfterMarkAsDone != null) AfterMarkAsDone(this, new System.EventArgs());
		}
		
		internal void RaiseBeforeSave(BeforeSaveEventArgs ev)
		{
			if (BeforeSave != null) BeforeSave(this, ev);
		}

		internal void RaiseAfterSave()
		{
			if (AfterSave != null) AfterSave(this, new System.EventArgs());
		}
		
		internal void RaiseBeforeClose()
		{
			if (BeforeClose != null) BeforeClose(this, new System.EventArgs());
		}
		
		internal void RaiseAfterClose()
		{
			if (AfterClose != null) AfterClose(this, new System.EventArgs());
		}
		#endregion Private

		/// <summary>
		/// The text before and after a column name inside a placeholder token, for one ACTIONS
		/// column.
		/// </summary>
		internal class PlaceholderDelimiters
		{
			private string _prefix;
			private string _suffix;
			public PlaceholderDelimiters(string prefix, string suffix)
			{
				this._prefix = prefix;
				this._suffix = suffix;
			}
			
			internal string StartDelimiter
			{
				get {return _prefix;}
			}
			
			internal string EndDelimiter
			{
				get {return _suffix;}
			}
		}

		public class InitializedEventArgs : EventArgs
		{
			private bool _Cancel = false;
			
			public InitializedEventArgs()
			{
			}
			
			public bool Cancel
			{
				get {return _Cancel;}
				set {_Cancel = value;}
			}
		}
		
		/// <summary>
		/// Arguments used by BeforeMarkAsDone event.
		/// </summary>
		public class BeforeMarkAsDoneEventArgs : System.EventArgs
		{
			public bool CancelMarkAsDone = false;
			
			private bool _Done = false;
			
			/// <summary>
			/// Carries MarkAsDone's argument: true stamps duDone, false resets it to 1900-01-01.
			/// </summary>
			public BeforeMarkAsDoneEventArgs(bool done)
			{
				this._Done = done;
			}
			
			/// <summary>
			/// If True engine is to be closed.
			/// </summary>
			public bool Done
			{
				get {return _Done;}
			}
		}
		
		/// <summary>
		/// Arguments used by BeforeSave event.
		/// </summary>
		public class BeforeSaveEventArgs : System.EventArgs
		{
			public bool CancelSave = false;

			public BeforeSaveEventArgs()
			{
			}
		}

		public class BeforeDoneEventArgs : System.EventArgs
		{
			public bool CancelDone = false;

			public BeforeDoneEventArgs()
			{
			}
		}
		
		/// <summary>
		/// Only stored and exposed. CreateFromTemplate passes it through, and LoadExisting and the
		/// initial failure paths always use UserInterface.
		/// </summary>
		public enum ContextEnum
		{
			UserInterface = 0,
			AccountingReminders = 1,
			SendMailFromBilling = 2,
			GenerateFidu = 3,
		}
	}
}

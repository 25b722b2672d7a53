/*
 * Shows one action record as a tabbed form, or lays out its pages for design when the mode is
 * Param. A constructor sets the engine, source table and title, then runs Form_Load at once or on
 * Load. Form_Load reads the page rows and builds one page and one tab per row. It hands the form
 * to MovableStatic, which fills MovableControlMap, then wires each control by its type. Saving
 * runs from the bottom-bar items through IsModified and InternalSave into the engine; the GenAuto
 * path saves one copy per selected row inside a single transaction. Closing asks for confirmation
 * when data changed, then closes the enclosed billing form and the engine.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Dialogs2;
using MercatorApi;
using MercatorConverter;
using RennoRio.BoutonsPro;
using RennoRio.Engine.Crm;
using RennoRio.Forms.Action.ActionClasses;
using RennoRio.Forms.Action.ActionObjects;
using RennoRio.Forms.Billing;
using RennoRio.Forms.Hist;
using RennoRio.Forms.Other;
using RennoRio.Forms.Sig;
using RennoRio.GridPro;
using RennoRio.ICustomizers;
using RennoRio.Interfaces;
using RennoRio.MovableControls;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;
using RennoRio.Sig;
using RennoRio.Validators;
using RennoRio.Widgets;
using RennoRio.Widgets.Interfaces;
using RennoRio._BaseClasses;
using MercatorWM;


namespace RennoRio.Forms.Action
{

	public class ActionForm : BaseForm, IFormForMovableControls, IWin32Window, IPrintableForm
	{
		/// <summary>
		/// First table of the engine's DataContent, or the table given to the internal constructor;
		/// DataSourceRow reads only its first row.
		/// </summary>
		internal DataTable SourceTable;
		/// <summary>
		/// Detached copy of the second result table from Form_Load's query; filled only in Default
		/// mode.
		/// </summary>
		internal DataTable AssemblyTable;
		private TouchKeyboardPopup _touchKeyboardPopup;
		/// <summary>
		/// Created in Form_Load only when the mode is not Param, and handed to MovableStatic.Begin;
		/// the save, load and IsModified loops below iterate it.
		/// </summary>
		internal Dictionary<string, Control> MovableControlMap;
		internal ActionFormMode FormMode;
		/// <summary>
		/// Key for previous/next navigation; its prefix picks the lookup in NextPrev_WorkerForm,
		/// and when it is empty the updown button is hidden.
		/// </summary>
		private string _uniqueId;
		/// <summary>
		/// Set to true just before a programmatic Close so that ActionForm_FormClosing does not ask
		/// about unsaved changes.
		/// </summary>
		private bool _saved;
		/// <summary>
		/// True only while SaveAndContinue or SaveAndClose runs, so IsModified still checks the
		/// data even if valider is disabled.
		/// </summary>
		private bool _saveWithoutClosing;
		internal DevComponents.DotNetBar.Validator.Highlighter ValidatorHighlighter;
		internal ActionEngine CurrentEngine;
		private string _fileViewInitialDirectory;
		private string _sqlFileViewInitialDirectory;
		internal BillingForm EnclosedBilling;
		/// <summary>
		/// When true, the save paths skip their confirmation question.
		/// </summary>
		private bool _ignoreModifPrompt;
		/// <summary>
		/// Last Periodicity control met in Form_Load; m_DateTimePicker_ValueChanged_DTH pushes
		/// dates into it.
		/// </summary>
		private Periodicity _periodicity;
		/// <summary>
		/// Makes sure only the first matching check box gets the done handlers; any later one is
		/// disabled.
		/// </summary>
		private bool _eventSet;
		/// <summary>
		/// When set, End clicks this host's save-and-close button instead of valider.
		/// </summary>
		internal ActionButtonsForm PopupHost;
		internal DataRow InitialRow;
		/// <summary>
		/// Keeps Form_Load's body to a single run, whichever path calls it.
		/// </summary>
		private bool _loaded;
		internal System.ComponentModel.IContainer ComponentContainer;
		internal BleuPro BottomBar;
		private ButtonItemPro saveCloseItem;
		private ButtonItemPro cancelCloseItem;
		private ButtonItemPro cancelNoCloseItem;
		private ButtonItemPro saveOnlyItem;
		public ButtonXPro annuler;
		public ButtonXPro valider;
		internal DevComponents.DotNetBar.ButtonX filterButton;
		private Button printButton;
		private RennoRio._BaseClasses.TabStrip tabStrip;
		public ButtonXPro updown;
		private ButtonItemPro prevItem;
		private ButtonItemPro nextItem;
		private ButtonXPro externalFormButton;
		private ButtonXPro previousButton;
		internal ButtonXPro nextButton;
		private string _smodule = "";

		// --- the form initialization process

		public ActionForm(string id_actempl, ActionFormMode mode, ActionEngine actionEngine, string uniqueIdForNextPrev)
			: base(StringPool.GetString(1383848) + id_actempl.Substring(2))
		{
			// The module id must be at least two characters long, because the base constructor
			// call takes Substring(2) of it.
			_smodule = id_actempl;
			_uniqueId = uniqueIdForNextPrev;
			// With an engine, the form reads that engine's first table and registers itself as the
			// engine's open form.
			if (actionEngine != null)
			{
				CurrentEngine = actionEngine;
				SourceTable = actionEngine.DataContent.Tables[0];
				actionEngine.OpenForm = this;
			}
			FormMode = mode;
			// Owns the components given to each ActionTabItem in Form_Load; Dispose releases it.
			ComponentContainer = new System.ComponentModel.Container();
			InitializeComponent();

			if (!Globals.DesignModeFlag)
			{
				// The minimum size is skipped in design mode so the designer can show the form at
				// any size.
				MinimumSize = new Size(800, 560);
			}

			// The title is a language-dependent prefix plus the template caption, taken from the
			// engine or else looked up by module id. A sig caption and a GenAuto suffix are added
			// when they apply.
			Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(114961), StringPool.GetString(114974), StringPool.GetString(114961)) + StringPool.GetString(5243);

			if (actionEngine != null) Text = Text + actionEngine.ACTTEMPL[StringPool.GetString(114952) + Globals.Langue.ToString()];
			else Text = Text + MercatorController.xFunctions.xLookUpString(StringPool.GetString(114697), StringPool.GetString(33219), StringPool.GetString(4744) + id_actempl, StringPool.GetString(527282) + Globals.Langue.ToString());
			if (actionEngine != null && actionEngine.SigInfo != null) Text = Text + StringPool.GetString(16805) + actionEngine.SigInfo.Caption[Globals.Langue] + StringPool.GetString(16911);
			if (actionEngine != null)
			{
				if (CurrentEngine.GenAuto) Text = Text + StringPool.GetString(9625) + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1383863), StringPool.GetString(1383930), StringPool.GetString(1383997));
			}

			// When Globals.HostedInVfpFlag is set, Form_Load runs inside the constructor, so every
			// field it reads must already be assigned above this point; otherwise it waits for the
			// Load event.
			if (Globals.HostedInVfpFlag)
			{
				Form_Load(null, null);
			}
			else
			{
				this.Load += new EventHandler(this.Form_Load);
			}
		}

		/// <summary>
		/// Builds the form with no engine and no navigation id, so the title comes from the lookup.
		/// </summary>
		public ActionForm(string id_actempl, ActionFormMode mode) : this(id_actempl, mode, null, null)
		{
		}

		internal ActionForm(string smodule, DataRow drActive, ActionFormMode mode, DataTable dtAss)
			: base(StringPool.GetString(1383848) + smodule.Substring(2))
		{
			// This constructor accepts only Default mode and throws for any other mode. It never
			// sets an engine, so it relies on the given row and table.
			if (mode != ActionFormMode.Default) throw new ApplicationException(StringPool.GetString(1384066));

			_smodule = smodule;
			InitialRow = drActive;
			FormMode = mode;
			SourceTable = dtAss;
			ComponentContainer = new System.ComponentModel.Container();
			InitializeComponent();

			if (!Globals.DesignModeFlag)
			{
				MinimumSize = new Size(800, 560);
			}

			Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(114961), StringPool.GetString(114974), StringPool.GetString(114961)) + StringPool.GetString(5243) + MercatorController.xFunctions.xLookUpString(StringPool.GetString(114697), StringPool.GetString(33219), StringPool.GetString(4744) + smodule, StringPool.GetString(527282) + Globals.Langue.ToString());

			if (Globals.HostedInVfpFlag)
			{
				Form_Load(null, null);
			}
			else
			{
				this.Load += new EventHandler(this.Form_Load);
			}
		}

		// --- variables to facilitate coding in the rest of the program

		public System.ComponentModel.IContainer Components
		{
			get { return ComponentContainer; }
		}

		public DataTable DataSource
		{
			get { return SourceTable; }
		}

		public DataRow DataSourceRow
		{
			get
			{
				// Returns null for a missing or empty table; only row 0 is ever treated as the
				// record.
				if (SourceTable == null || SourceTable.Rows.Count < 1) return null;
				return SourceTable.Rows[0];
			}
		}

		public DataTable Assemblies
		{
			get { return AssemblyTable; }
		}

		public TouchKeyboardPopup TouchKeyboardPopup
		{
			get { return _touchKeyboardPopup; }
			set { _touchKeyboardPopup = value; }
		}

		public Dictionary<string, Control> MovableControls
		{
			get { return MovableControlMap; }
		}

		public DevComponents.DotNetBar.TabStrip TabStrip
		{
			get { return tabStrip; }
		}

		public ActionFormMode Mode
		{
			get { return FormMode; }
		}

		public string Smodule
		{
			get { return _smodule; }
		}

		public bool Saved
		{
			get { return _saved; }
			set { _saved = value; }
		}

		public bool IsParamMode
		{
			get { return FormMode == ActionFormMode.Param; }
		}

		public DevComponents.DotNetBar.Validator.Highlighter Highlighter
		{
			get { return ValidatorHighlighter; }
		}

		public ActionEngine ActionEngine
		{
			get { return CurrentEngine; }
		}

		public string FileViewInitialDirectory
		{
			get { return _fileViewInitialDirectory; }
		}

		public string SqlFileViewInitialDirectory
		{
			get { return _sqlFileViewInitialDirectory; }
		}

		public BillingForm EnclosedBillingForm
		{
			get { return EnclosedBilling; }
		}

		public bool IgnoreModifPrompt
		{
			get { return _ignoreModifPrompt; }
			set { _ignoreModifPrompt = value; }
		}

		public bool IsModified
		{
			get
			{
				// A read-only engine, or a disabled valider outside a save in progress, makes the
				// form report no changes without looking at the data.
				if ((CurrentEngine != null && CurrentEngine.ReadOnly) || (!valider.Enabled && !_saveWithoutClosing)) return false;

				// The first Periodicity control writes its values back first, so its edits show up
				// in the row state checked below.
				foreach (Control c in MovableControlMap.Values)
				{
					if (c is Periodicity)
					{
						((Periodicity)c).SaveToDataSource();
						break;
					}
				}

				if (FormMode == ActionFormMode.Default)
				{
					// In Default mode only the first row's state counts, and only Modified
					// qualifies, so an Added or Unchanged row reports false.
					return DataSourceRow.RowState == DataRowState.Modified;
				}

				if (EnclosedBilling != null)
				{
					if (EnclosedBilling.IsModified) return true;
				}
				// Commits a pending bound edit before asking the engine, otherwise a value typed
				// but not yet committed would be missed.
				BindingContext[DataSource].EndCurrentEdit();
				if (CurrentEngine.IsModified) return true;
				// Falls back to asking each writable control, for changes that are not held in the
				// bound table.
				foreach (Control c in MovableControlMap.Values)
				{
					if (c is IWritableMovableControl)
					{
						if (((IWritableMovableControl)c).IsModified) return true;
					}
				}
				return false;
			}
		}

		private void Form_Load(object sender, EventArgs e)
		{
			if (_loaded) return;
			_loaded = true;

			// The WHERE clause starts from the device-status filter. Outside Param mode it gains
			// the user's department (single quotes doubled because the value is pasted into SQL),
			// a level limit when the level is below 99, and two clauses for rights the user lacks.
			string where = _Divers.GetDeviceStatus(StringPool.GetString(4744) + _smodule, FormMode == ActionFormMode.Param);
			if (FormMode != ActionFormMode.Param)
			{
				if (Globals.CurrentUser[StringPool.GetString(571266)].ToString() != "") where = where + StringPool.GetString(938914) + Globals.CurrentUser[StringPool.GetString(571266)].ToString().Replace("'", "''") + StringPool.GetString(938969);
				if (Convert.ToInt32(Globals.CurrentUser[StringPool.GetString(24437)]) < 99) where = where + StringPool.GetString(938990) + Globals.CurrentUser[StringPool.GetString(24437)].ToString() + StringPool.GetString(16911);
				if (!Convert.ToBoolean(Globals.CurrentUser[StringPool.GetString(739805)])) where = where + StringPool.GetString(939019);
				if (!Convert.ToBoolean(Globals.CurrentUser[StringPool.GetString(739792)])) where = where + StringPool.GetString(939052);
			}

			// The module and its short form for assemblies go in as parameters; Default mode adds
			// a second statement whose result becomes AssemblyTable.
			string sSql = StringPool.GetString(1381362) + where + StringPool.GetString(939609);
			if (FormMode == ActionFormMode.Default)
			{
				sSql = sSql + StringPool.GetString(939644);
			}

			DataSet ds = Api.Zselect(Globals.RepDataValue, sSql,
				new MercatorSqlParam(StringPool.GetString(30963), _smodule, SqlDbType.Char),
				new MercatorSqlParam(StringPool.GetString(115690), MovableStatic.ShortModuleForAssemblies(_smodule), SqlDbType.Char)
			);
			// A failed query leaves the form with no pages and no controls.
			if (ds == null) return;

			if (FormMode == ActionFormMode.Default)
			{
				AssemblyTable = ds.Tables[1].Copy();
			}

			// Paired with the ResumeLayout(false) after the pages are docked, so tabs and pages
			// are built without repeated layout passes.
			this.SuspendLayout();

			this.DoubleBuffered = true;

			if (FormMode == ActionFormMode.Param)
			{
				BottomBar.Visible = false;
			}

			foreach (DataRow drLigne in ds.Tables[0].Rows)
			{
				IMovableTabPage _page;
				// A plain ActionPage is used for versions below 870, for Param mode, or when the
				// row's flow column is blank; otherwise a MovablePageFlow takes that flow value
				// and the row's padding.
				if (Globals.MercatorVersion < 870 || FormMode == ActionFormMode.Param || drLigne[StringPool.GetString(939857)].ToString().TrimEnd() == "")
				{
					_page = new ActionPage(this, FormMode == ActionFormMode.Param);
				}
				else
				{
					_page =
						new MovablePageFlow(
							drLigne[StringPool.GetString(939857)].ToString(),
							StringConverter.ToPadding(drLigne[StringPool.GetString(939884)].ToString())
						);
				}
				_page.SuspendLayout();

				// This location is temporary, since every page is docked to Fill once all tabs
				// exist.
				_page.Location = new Point(10, 100);
				_page.Name = StringPool.GetString(939899) + drLigne[StringPool.GetString(4610)].ToString().Trim();
				_page.Size = new Size(Convert.ToInt32(drLigne[StringPool.GetString(709803)]), Convert.ToInt32(drLigne[StringPool.GetString(709777)]));
				this.Controls.Add((Control)_page);
				if (FormMode != ActionFormMode.Param)
				{
					// Pages become touch targets only outside Param mode.
					TouchControls.Add((Control)_page);
				}

				ActionTabItem _tabItem = new ActionTabItem(ComponentContainer, _page, FormMode);

				_tabItem.Name = StringPool.GetString(939910) + drLigne[StringPool.GetString(4610)].ToString().Trim();

				_tabItem._textF = drLigne[StringPool.GetString(939927)].ToString().Trim();
				_tabItem._textN = drLigne[StringPool.GetString(939944)].ToString().Trim();
				_tabItem._textE = drLigne[StringPool.GetString(939961)].ToString().Trim();
				_tabItem._textD = drLigne[StringPool.GetString(939978)].ToString().Trim();

				// The tab text picks one of the four trimmed captions according to Globals.Langue.
				_tabItem.Text = Api.Iif_langue(Globals.Langue, _tabItem._textD, _tabItem._textE, _tabItem._textN, _tabItem._textF);

				_tabItem._niveau = Convert.ToInt32(drLigne[StringPool.GetString(24437)]);
				_tabItem._dept = drLigne[StringPool.GetString(571266)].ToString();
				// A requirement flag is true only when the trimmed column equals the same pooled
				// string used for both flags.
				_tabItem._requireAccounting = drLigne[StringPool.GetString(121627)].ToString().Trim() == StringPool.GetString(81429);
				_tabItem._requireGescom = drLigne[StringPool.GetString(121636)].ToString().Trim() == StringPool.GetString(81429);

				MovableStatic.TabAndPageColor(drLigne, _tabItem);

				// Version 870 and above also stores padding, flow direction and auto-scroll on the
				// tab; the page only gets AutoScroll outside Param mode.
				if (Globals.MercatorVersion >= 870)
				{
					_tabItem._padding = StringConverter.ToPadding(drLigne[StringPool.GetString(939884)].ToString());
					_tabItem.setFlowDirection(drLigne[StringPool.GetString(939857)].ToString());
					_tabItem._autoScroll = Convert.ToBoolean(drLigne[StringPool.GetString(939995)]);
					if (FormMode != ActionFormMode.Param) _page.AutoScroll = _tabItem._autoScroll;
				}

				tabStrip.Tabs.Add(_tabItem);

				// The first tab added becomes the selected, visible one, and every later page
				// starts hidden.
				if (tabStrip.Tabs.Count == 1)
				{
					tabStrip.SelectedTab = _tabItem;
					_page.Visible = true;
				}
				else
				{
					_page.Visible = false;
				}
			}

			if (FormMode == ActionFormMode.Default)
			{
				// PrefUserName is built from the module after its first three characters, so the
				// id needs at least three.
				BottomBar.PrefUserName = StringPool.GetString(1381878) + _smodule.Substring(3);

				// Called once right away to place the buttons, then again on every resize.
				Form_ResizeInternal(null, null);
				this.Resize += new EventHandler(Form_ResizeInternal);

				// Previous sits where the external-form button is and Next 60 pixels to its right,
				// the width of one button. Each is enabled when its link field in the action row
				// is not empty, and both are shown if either is enabled.
				previousButton.Left = externalFormButton.Left;
				previousButton.Enabled = CurrentEngine.ACTIONS[StringPool.GetString(119774)].ToString() != "";
				previousButton.Tooltip = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1381905), StringPool.GetString(1381930), StringPool.GetString(1381967));

				nextButton.Left = previousButton.Left + 60;
				nextButton.Enabled = CurrentEngine.ACTIONS[StringPool.GetString(118795)].ToString() != "";
				nextButton.Tooltip = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1382002), StringPool.GetString(1382027), StringPool.GetString(1382062));

				nextButton.Visible = nextButton.Enabled || previousButton.Enabled;
				previousButton.Visible = nextButton.Enabled || previousButton.Enabled;
			}

			if (FormMode != ActionFormMode.Param)
			{
				MovableControlMap = new Dictionary<string, Control>();
				// MovableStatic creates the controls on the pages, and the loops below rely on
				// MovableControlMap being filled by this point.
				MovableStatic.Begin(this);
			}

			if (FormMode == ActionFormMode.Param)
			{
				tabStrip.CanReorderTabs = true;
				// In Param mode tabs can be reordered and the layout editor takes over.
				MovableStatic.BeginParam(this);
			}

			if (FormMode != ActionFormMode.Param)
			{
				ValidatorHighlighter = new DevComponents.DotNetBar.Validator.Highlighter();
				ValidatorHighlighter.LicenseKey = StringPool.GetString(22605);
			}

			if (FormMode == ActionFormMode.Default && CurrentEngine.GenAuto ||
				FormMode == ActionFormMode.Default)
			{
				// In Default mode, text boxes that carry both tags accept drag and drop.
				foreach (Control c in MovableControlMap.Values)
				{
					if (c is MovableTextBox)
					{
						MovableTextBox m = (MovableTextBox)c;
						if (!String.IsNullOrEmpty(m._tag1))
						{
							if (!String.IsNullOrEmpty(m._tag2))
							{
								m.AllowDrop = true;
							}
						}
					}
				}
			}

			if (FormMode == ActionFormMode.Default)
			{
				foreach (Control c in MovableControlMap.Values)
				{
					// Controls marked AfterDone stay hidden while the action row's done field is
					// false.
					if (!Convert.ToBoolean(CurrentEngine.ACTIONS[StringPool.GetString(118072)]) && ((IMovableControl)c).AfterDone)
					{
						c.Visible = false;
					}

					if (c is MovableFileView)
					{
						MovableFileView m = (MovableFileView)c;
						// Both file views open on folders given by the engine; these folders are
						// kept so a GenAuto save can copy them per new record.
						_fileViewInitialDirectory = CurrentEngine.FileViewDefaultDirectory;
						m.SetCurrentFolder(_fileViewInitialDirectory);
					}
					else if (c is MovableSqlFileView)
					{
						MovableSqlFileView m = (MovableSqlFileView)c;
						_sqlFileViewInitialDirectory = CurrentEngine.SqlFileViewDefaultDirectory;
						m.SetCurrentFolder(_sqlFileViewInitialDirectory);
					}
					else if (c is MovableCheckBox)
					{
						MovableCheckBox m = (MovableCheckBox)c;
						if (m.Source == StringPool.GetString(121672))
						{
							// Only the first check box bound to this source drives marking as
							// done; any later one is disabled so one box alone controls the state.
							if (!_eventSet)
							{
								m.CheckedChanging += new DevComponents.DotNetBar.Controls.CheckBoxXChangeEventHandler(this.MovableCheckBox_CheckedChanging);
								m.CheckedChanged += new EventHandler(this.MovableCheckBox_CheckedChanged);
								_eventSet = true;
							}
							else
							{
								m.Enabled = false;
							}
						}
					}
					else if (c is MovableTextBox)
					{
						MovableTextBox m = (MovableTextBox)c;
						if (m.labelTargetSig != null)
						{
							// Sig label targets are disabled in GenAuto, because there the record
							// link changes per saved row.
							if (CurrentEngine.GenAuto)
							{
								m.Enabled = false;
							}
							else
							{
								if (m.Source != "")
								{
									if (SourceTable.Columns.Contains(m.Source))
									{
										// When the bound column exists, the label shows its value
										// and continue skips the fallback call; a blank source or
										// a missing column updates the label with no argument.
										m.labelTargetSig.UpdateContent(DataSourceRow[m.Source].ToString());
										continue;
									}
								}
								m.labelTargetSig.UpdateContent();
							}
						}
					}
					else if (c is Periodicity)
					{
						_periodicity = (Periodicity)c;
					}
					else if (c is MovableDateTimeBox)
					{
						MovableDateTimeBox m = (MovableDateTimeBox)c;
						if (m.Source == StringPool.GetString(115256))
						{
							// Changes in this date box are copied into the periodicity control by
							// m_DateTimePicker_ValueChanged_DTH.
							m.ValueChanged += new EventHandler(this.m_DateTimePicker_ValueChanged_DTH);
						}
					}
				}

				if (CurrentEngine.GenAuto)
				{
					// In GenAuto the split buttons become single buttons: they take the child
					// item's look, lose their sub-items and call SaveAndClose or
					// MovableCancelClose directly.
					valider.UpdateFromChild(saveCloseItem);
					valider.ShowSubItems = false;
					valider.SubItems.Clear();
					valider.Click += new EventHandler(this.SaveAndClose);

					annuler.ShowSubItems = false;
					annuler.UpdateFromChild(cancelCloseItem);
					annuler.SubItems.Clear();
					annuler.Click += new EventHandler(this.MovableCancelClose);

					externalFormButton.Visible = true;
				}
			}

			if (FormMode == ActionFormMode.Default && CurrentEngine.ReadOnlyFlag)
			{
				valider.Enabled = false;
			}

			if (FormMode == ActionFormMode.Default && CurrentEngine.SigInfo != null && valider.Enabled)
			{
				// The permission column name is built from the first five characters of the sig
				// module. If the user row has that column and it is false, saving is disabled;
				// this is checked only while valider is still enabled.
				string col = StringPool.GetString(577143) + Api.Left(CurrentEngine.SigInfo.Module.ToString(), 5) + StringPool.GetString(577152);
				if (Globals.CurrentUser.Table.Columns.Contains(col))
				{
					if (!Convert.ToBoolean(Globals.CurrentUser[col]))
					{
						valider.Enabled = false;
					}
				}
			}

			// Each page is docked to Fill and brought in front of the form's other controls, then
			// lays out once.
			foreach (ActionTabItem _tabItem in tabStrip.Tabs)
			{
				_tabItem.Page.BringToFront();
				_tabItem.Page.Dock = DockStyle.Fill;
				_tabItem.Page.ResumeLayout(false);
			}

			this.ResumeLayout(false);

			if (FormMode == ActionFormMode.Default)
			{
				updown.Visible = !String.IsNullOrEmpty(_uniqueId);

				// On a record locked by another user, valider becomes the unlock button only when
				// the parameter exists and parses to a positive integer; int.Parse throws on any
				// other non-empty value.
				if (CurrentEngine.IsMultiUserLocked)
				{
					if (Globals.ParamsMap.ContainsKey(StringPool.GetString(977405)))
					{
						if (Globals.ParamsMap[StringPool.GetString(977405)] != "")
						{
							if (int.Parse(Globals.ParamsMap[StringPool.GetString(977405)]) > 0)
							{
								aidezModifierButton();
							}
						}
					}
				}

				// The customizer sees the finished layout before the loaded event fires and before
				// controls read their data.
				if (CurrentEngine.CustomizerInstance != null && CurrentEngine.CustomizerInstance is IFormLoadCustomizer)
				{
					IFormLoadCustomizer form = (IFormLoadCustomizer)CurrentEngine.CustomizerInstance;
					form.FormLoadCustomize(this);
				}

				CurrentEngine.RaiseActionFormLoaded();

				// Each control reads its data, then switches to user mode, so anything it changes
				// while loading does not count as user input.
				foreach (Control j in MovableControlMap.Values)
				{
					var k = (IMovableControl)j;
					k.OnAfterRead(new EventArgs());
					k.UserMode = true;
				}
			}

			if (FormMode != ActionFormMode.Param)
			{
				// The tab strip, rectangles and group boxes are added as touch targets after the
				// controls exist.
				TouchControls.Add(tabStrip);
				foreach (Control c in MovableControlMap.Values)
				{
					if (c is MovableRectangle || c is MovableGroupBox)
					{
						TouchControls.Add(c);
					}
				}
			}
		}

		// --- Event handlers

		private void ActionForm_Shown(object sender, EventArgs e)
		{
			// Focus goes to the first control of the selected tab once the window is shown.
			if (tabStrip.SelectedTab != null)
			{
				ActionTabItem _tab = (ActionTabItem)tabStrip.SelectedTab;
				_tab.Page.FocusFirstControl();
			}
			if (EnclosedBilling != null)
			{
				// Edits made while the billing data was loading are accepted, so the enclosed
				// billing form starts out unmodified; the grid refresh is deferred through
				// TimerOneShot.
				if (!EnclosedBilling.BillingEngine.ReadOnly) EnclosedBilling.BillingEngine.DataSet.AcceptChanges();
				if (EnclosedBilling.LinesEditor != null)
				{
					new TimerOneShot(new EventHandler(this.Recompute));
				}
			}
		}

		private void Recompute(object sender, EventArgs e)
		{
			EnclosedBilling.LinesEditor.Grid.Refresh();
		}

		private void ActionForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (FormMode == ActionFormMode.Param)
			{
				// Param mode asks about MovableStatic's layout changes; other modes use
				// IsModified. Saved skips both prompts, and answering no cancels the close.
				if (MovableStatic.Modif)
				{
					if (!Saved)
					{
						if (!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8)))
						{
							e.Cancel = true;
							return;
						}
					}
				}
			}
			else if (IsModified)
			{
				if (!Saved)
				{
					if (!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8)))
					{
						e.Cancel = true;
					}
				}
			}
		}

		private void ActionForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			if (FormMode == ActionFormMode.Param)
			{
				// Param mode hands the layout editor its end call.
				MovableStatic.EndParam();
			}
			if (FormMode == ActionFormMode.Default)
			{
				// Default mode saves the bottom-bar settings and closes the enclosed billing form
				// marked Saved, so that form does not prompt. The customizer then runs and the
				// engine is closed last.
				BottomBar.save_config();
				if (EnclosedBilling != null)
				{
					EnclosedBilling.Saved = true;
					EnclosedBilling.Close();
				}
				if (CurrentEngine != null)
				{
					if (CurrentEngine.CustomizerInstance != null && CurrentEngine.CustomizerInstance is IFormClosedCustomizer)
					{
						IFormClosedCustomizer customizer = (IFormClosedCustomizer)CurrentEngine.CustomizerInstance;
						customizer.FormClosedCustomize(this);
					}
					CurrentEngine.Close();
				}
			}
		}

		public void EndKeyAction(KeyEventArgs e)
		{
			// In Param mode End presses the layout editor's validate button instead.
			if (FormMode == ActionFormMode.Param)
			{
				e.Handled = true;
				MovableStatic.bleuProParam.buttonXProValide.Focus();
				MovableStatic.bleuProParam.buttonXProValide.PerformClickInButton();
				return;
			}

			if (valider.Enabled)
			{
				e.Handled = true;
				// The selected tab is validated now, and the result rides as the timer tag into
				// End, which clicks save only when that result is false.
				bool cf = ControlValidator.ValidateSelectedTab(tabStrip);
				new TimerOneShot(new EventHandler(this.End), cf);
			}
		}

		public void PassKeyDown(KeyEventArgs e)
		{
			this.Form_KeyDown(this, e);
		}

		private void Form_KeyDown(object sender, KeyEventArgs e)
		{
			// Page Down goes to MovableStatic only with more than one tab; Page Up needs at least
			// one. Both need a selected tab and stop further handling.
			if (e.KeyCode == Keys.Next)
			{
				if (tabStrip.Tabs.Count > 1)
				{
					if (tabStrip.SelectedTab != null)
					{
						MovableStatic.InterceptPageDown(this, e);
						return;
					}
				}
			}
			if (e.KeyCode == Keys.Prior)
			{
				if (tabStrip.Tabs.Count != 0)
				{
					if (tabStrip.SelectedTab != null)
					{
						MovableStatic.InterceptPageUp(this, e);
						return;
					}
				}
			}

			if (e.KeyCode == Keys.End)
			{
				// End acts only without Shift, Ctrl or Alt.
				if (e.Modifiers == Keys.None) EndKeyAction(e);
			}
		}

		private void End(object sender, EventArgs e)
		{
			valider.Focus();

			// The tag is the ValidateSelectedTab result from EndKeyAction; a popup host, when
			// present, takes the click in place of valider.
			if (!Convert.ToBoolean(((System.Windows.Forms.Timer)sender).Tag))
			{
				if (PopupHost != null)
				{
					((DevComponents.DotNetBar.PopupItemControl)PopupHost.SaveCloseButton).PerformClick();
					return;
				}
				valider.PerformClickInButton();
			}
		}

		private void BottomBar_Resize(object sender, EventArgs e)
		{
			// Centers the filter button; for example a 784-pixel bar and a 131-pixel button give
			// Left = 326.
			filterButton.Left = (BottomBar.Width - filterButton.Width) / 2;
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (FormMode == ActionFormMode.Param)
			{
				// In Param mode MovableStatic may consume command keys before the normal form
				// handling.
				if (MovableStatic.ProcessCmdKey(keyData)) return true;
			}

			return base.ProcessCmdKey(ref msg, keyData);
		}

		// --- Services

		public List<Control> FindMovableControlsByType(Type t)
		{
			List<Control> returnList = new List<Control>();
			foreach (Control c in this.MovableControls.Values)
			{
				// Matches the exact runtime type, so subclasses of t are not returned.
				if (c.GetType() == t)
				{
					returnList.Add(c);
				}
			}
			return returnList;
		}

		public List<Control> FindMovableControlsBySource(string source)
		{
			List<Control> panels = new List<Control>();
			foreach (Control c in this.MovableControls.Values)
			{
				if (c is IMovableControlWithSource)
				{
					// Source names compare without regard to case through ToUpper.
					if (((IMovableControlWithSource)c).Source.ToUpper() == source.ToUpper())
					{
						panels.Add(c);
					}
				}
			}
			return panels;
		}

		public void AfterLeaveControl(Control control)
		{
			// Commits the edit of the left control into SourceTable, then re-evaluates every
			// expression that control lists, so computed text follows the new value.
			MovableStatic.endCurrentEditFixForDetachables(control, SourceTable);
			BindingContext[DataSource].EndCurrentEdit();

			if (control is IMovableControl)
			{
				IMovableControl c = (IMovableControl)control;
				if (c.ExpressionsToRefresh != null)
				{
					foreach (MovableExpression x in c.ExpressionsToRefresh)
					{
						x.Text = x.Evaluate();
					}
				}
			}
		}

		private bool _periodicityOk()
		{
			foreach (Control c in MovableControlMap.Values)
			{
				if (c is Periodicity)
				{
					// The first periodicity control that fails date validation stops the save.
					if (!((Periodicity)c).ValidateDates())
					{
						return false;
					}
				}
			}
			return true;
		}

		private bool InternalSave(bool closeAfter, DataTable dataTarget)
		{
			if (!CurrentEngine.GenAuto)
			{
				// Outside GenAuto a random check runs with the date from the action row.
				_Divers.RunRandomCheck(Convert.ToDateTime(CurrentEngine.ACTIONS[StringPool.GetString(118435)]));
			}

			foreach (Control c in MovableControlMap.Values)
			{
				// Every control gets OnBeforeWrite and leaves user mode before anything is
				// written, so values the save code sets are not taken as user edits.
				var mc = (IMovableControl)c;
				mc.OnBeforeWrite(new EventArgs());
				mc.UserMode = false;
			}

			bool ok = true;

			if (!CurrentEngine.GenAuto)
			{
				// A failed engine save returns false at once, skipping printing and the
				// after-write loop.
				ok = CurrentEngine.Save(null, null, closeAfter, false);
				if (!ok) return false;

				// Printing follows a template whose count is at least 1 and whose print field is
				// set; otherwise an enclosed billing document is printed.
				if (Convert.ToInt32(CurrentEngine.ACTTEMPL[StringPool.GetString(114931)]) >= 1 && CurrentEngine.ACTTEMPL[StringPool.GetString(114910)].ToString() != "")
				{
					CurrentEngine.PrintPrev(PrintPrevEnum.Print, false);
				}
				else if (EnclosedBilling != null)
				{
					EnclosedBilling.BillingEngine.PrintPrev(PrintPrevEnum.Print, false, false);
				}
			}
			else
			{
				// GenAuto saves one action per target row, all inside one transaction that is
				// committed only if every step succeeded.
				using (MercatorSqlConnection sqlconn = new MercatorSqlConnection(Globals.RepDataValue, true))
				{
					if (sqlconn.Connection == null) return false;

					using (SqlTransaction t = sqlconn.Connection.BeginTransaction())
					{
						// A copy of the action table taken before the loop; its first row restores
						// the template values after each save, and its id marks the folder names
						// to rewrite.
						DataTable backupForUndoRow = CurrentEngine.ACTIONS.Table.Copy();

						Progress.ProgressCreate(dataTarget.Rows.Count);

						bool firstRow = true;

						foreach (DataRow r in dataTarget.Rows)
						{
							Progress.ProgressIncrement(1);

							if (ok)
							{
								// The first row keeps the existing action id; each later row gets
								// a new one from Api.Ident, so three rows give the original id
								// plus two new ids.
								if (!firstRow)
								{
									CurrentEngine.ACTIONS[StringPool.GetString(4610)] = Api.Ident();
								}
								// The record link comes from the target row's column named by the
								// sig letter plus a suffix.
								CurrentEngine.ACTIONS[StringPool.GetString(114998)] = r[CurrentEngine.SigInfo.Letter1 + StringPool.GetString(71963)];

								CurrentEngine.CopyFromTemplateRow(r);

								CurrentEngine.ResolvePlaceholders();

								// For every row after the first, the file folder is copied by
								// replacing the segment holding the original id with the new one;
								// only the SQL folder copy (version 810 and above) counts toward
								// ok.
								if (_fileViewInitialDirectory != null && !firstRow)
								{
									Api.CopyFolder(_fileViewInitialDirectory, _fileViewInitialDirectory.Replace(StringPool.GetString(24849) + backupForUndoRow.Rows[0][StringPool.GetString(4610)].ToString(), StringPool.GetString(24849) + CurrentEngine.ACTIONS[StringPool.GetString(4610)].ToString()));
								}

								if (Globals.VersionNumber >= 810 && _sqlFileViewInitialDirectory != null && !firstRow)
								{
									ok &= Api.CopyFolder(_sqlFileViewInitialDirectory, _sqlFileViewInitialDirectory.Replace(StringPool.GetString(24849) + backupForUndoRow.Rows[0][StringPool.GetString(4610)].ToString(), StringPool.GetString(24849) + CurrentEngine.ACTIONS[StringPool.GetString(4610)].ToString()), t);
								}

								ok &= CurrentEngine.Save(sqlconn, t, false, true);

								// Restores the template values into ACTIONS so the next row starts
								// from the same state and not from the record just saved.
								Api.DataRowMerge(CurrentEngine.ACTIONS, backupForUndoRow.Rows[0]);
							}

							// After the first failure the remaining rows are skipped, though the
							// progress bar still advances.
							firstRow = false;
						}

						Progress.ProgressDestroy();

						if (ok)
						{
							t.Commit();
							// Other open forms are refreshed only after the commit, so they read
							// the new actions.
							RefreshOpenForms();
						}
						else
						{
							Api.SafeRollback(t);
						}
					}
				}
			}

			foreach (Control c in MovableControlMap.Values)
			{
				var mc = (IMovableControl)c;
				// OnAfterWrite runs only after a successful save. An exception in one control is
				// shown and the loop goes on, and every control returns to user mode either way.
				if (ok)
				{
					try
					{
						mc.OnAfterWrite(new EventArgs());
					}
					catch (Exception ex)
					{
						Dialogs.ShowException(String.Format(StringPool.GetString(1382097), mc.Name), ex);
					}
				}
				mc.UserMode = true;
			}

			return ok;
		}

		public void SaveOnly()
		{
			// Runs only while the save-only item is enabled, so callers follow the same state as
			// the menu.
			if (saveOnlyItem.Enabled)
			{
				this.SaveAndContinue(null, null);
			}
		}

		internal void SaveAndContinue(object sender, EventArgs e)
		{
			// Invalid periodicity dates stop the save before any flag changes. The form stays
			// disabled during the save, so no input can arrive halfway.
			if (!_periodicityOk()) return;

			_saveWithoutClosing = true;
			this.Enabled = false;
			SaveWithPrompt(sender, e);
			this.Enabled = true;
			_saveWithoutClosing = false;
		}

		internal void SaveWithPrompt(object sender, EventArgs e)
		{
			// Nothing happens when IsModified reports no changes.
			if (IsModified)
			{
				if (!_ignoreModifPrompt)
				{
					if (!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 9)))
					{
						return;
					}
				}
				if (EnclosedBilling != null)
				{
					if (!EnclosedBilling.BillingEngine.ReadOnly)
					{
						// The billing document is saved first; the action save goes on only if the
						// billing form then reports isReadOnlyMode, and its doc lock id is copied
						// into the action row.
						EnclosedBilling.HandleSaveOnly(null, null);

						if (!EnclosedBilling.isReadOnlyMode) return;
						Api.SmartReplace(DataSourceRow, StringPool.GetString(281121), EnclosedBilling.BillingEngine.DocLockIdent);
					}
				}
				bool ok = InternalSave(true, null);
				if (ok)
				{
					// Accepting changes after a successful save makes IsModified report false
					// until the next edit.
					CurrentEngine.DataSet.AcceptChanges();
					return;
				}
				// A failed save shows the engine's last error only when the engine asks for it.
				if (CurrentEngine.ShowLastErrorInInterface)
				{
					Dialogs.Stop(CurrentEngine.LastError);
				}
			}
		}

		public void SaveClose()
		{
			// Runs only while the save-and-close item is enabled.
			if (saveCloseItem.Enabled)
			{
				this.SaveAndClose(null, null);
			}
		}

		internal void SaveAndClose(object sender, EventArgs e)
		{
			if (!_periodicityOk()) return;

			_saveWithoutClosing = true;
			this.Enabled = false;
			SaveCloseWorker(sender, e);
			this.Enabled = true;
			_saveWithoutClosing = false;
		}

		private void SaveCloseWorker(object sender, EventArgs e)
		{
			// With no changes the form just closes, marked Saved so FormClosing does not prompt.
			if (!IsModified)
			{
				Saved = true;
				this.Close();
				return;
			}
			if (EnclosedBilling != null)
			{
				if (!EnclosedBilling.BillingEngine.ReadOnly)
				{
					EnclosedBilling.HandleSaveClose(null, null);

					// The action is not saved unless the billing save-and-close left the billing
					// form Saved.
					if (!EnclosedBilling.Saved) return;
					Api.SmartReplace(DataSourceRow, StringPool.GetString(281121), EnclosedBilling.BillingEngine.DocLockIdent);
				}
			}

			DataTable drClon2 = null;
			string keyword;
			if (!CurrentEngine.GenAuto)
			{
				if (!_ignoreModifPrompt)
				{
					if (!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 9)))
					{
						return;
					}
				}
			}
			else
			{
				// In GenAuto, SelectFilter returning null cancels. An empty keyword means every
				// record, and any other keyword filters the query; each case asks its own
				// confirmation with the caption, lowercased except in language D.
				keyword = CurrentEngine.SigInfo.SelectFilter();
				if (keyword == null) return;

				string caption = (Globals.Langue == ApiLangues.D ? CurrentEngine.SigInfo.Caption[Globals.Langue] : CurrentEngine.SigInfo.Caption[Globals.Langue].ToLower());
				if (keyword == "")
				{
					if (!Dialogs.AnswerYesNo(String.Format(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1382212), StringPool.GetString(1382295), StringPool.GetString(1382380)), caption)))
					{
						return;
					}
				}
				if (keyword != "")
				{
					if (!Dialogs.AnswerYesNo(String.Format(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1382483), StringPool.GetString(1382610), StringPool.GetString(1382735)), caption)))
					{
						return;
					}
				}

				// The query text is formatted with the sig module and its lowercased letter; an
				// empty result shows a stop message and saves nothing.
				var ds = Api.Zselect(Globals.RepDataValue, String.Format(StringPool.GetString(1382860) + (keyword != "" ? StringPool.GetString(763716) + keyword : "") + StringPool.GetString(1382895), CurrentEngine.SigInfo.Module, CurrentEngine.SigInfo.Letter1.ToLower()));
				if (ds == null) return;
				drClon2 = ds.Tables[0];

				if (drClon2.Rows.Count == 0)
				{
					Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7));
					return;
				}
				// Trailing blanks are trimmed so copied values and id comparisons match the stored
				// text.
				Api.TrimEndDataTable(drClon2);
			}

			// closeAfter is false here because this method closes the form itself after a
			// successful save.
			bool ok = InternalSave(false, drClon2);

			if (ok)
			{
				Saved = true;
				this.Close();
				return;
			}
			if (CurrentEngine.ShowLastErrorInInterface)
			{
				Dialogs.Stop(CurrentEngine.LastError);
			}
		}

		public void CancelClose()
		{
			if (cancelCloseItem.Enabled)
			{
				this.MovableCancelClose(null, null);
			}
		}

		private void MovableCancelClose(object sender, EventArgs e)
		{
			// Any question about unsaved data comes from ActionForm_FormClosing.
			this.Close();
		}

		public void CancelNoClose()
		{
			if (cancelNoCloseItem.Enabled)
			{
				this.MovableAnnulerSansFermer(null, null);
			}
		}

		private void MovableAnnulerSansFermer(object sender, EventArgs e)
		{
			// Undo without closing asks first, and does nothing when there are no changes.
			if (!IsModified)
			{
				return;
			}
			if (!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8)))
			{
				return;
			}
			if (EnclosedBilling != null)
			{
				if (!EnclosedBilling.BillingEngine.ReadOnly)
				{
					// Billing changes are rejected and its controls reread, then the action data;
					// controls reread through OnAfterRead so they show the restored values.
					EnclosedBilling.BillingEngine.DataSet.RejectChanges();
					foreach (Control panel in EnclosedBilling.MovableControls.Values)
					{
						var p = (IMovableControl)panel;
						p.OnAfterRead(new EventArgs());
					}
				}
			}
			CurrentEngine.DataContent.RejectChanges();
			foreach (Control panel in this.MovableControls.Values)
			{
				var p = (IMovableControl)panel;
				p.OnAfterRead(new EventArgs());
			}
		}

		internal void ReservedHook()
		{
		}

		public void FocusFirstControlInCurrentTab()
		{
			if (tabStrip.SelectedTab != null)
			{
				ActionTabItem tab = (ActionTabItem)tabStrip.SelectedTab;
				tab.Page.FocusFirstControl();
			}
		}

		public void FocusControl(Control controlToFocus)
		{
			ActionTabItem currentActionTabItem = null;

			if (tabStrip.SelectedTab != null)
			{
				currentActionTabItem = (ActionTabItem)tabStrip.SelectedTab;
			}

			IMovableTabPage foundPage = null;
			// The page is looked for at the parent and the grandparent only; a control nested
			// deeper is not focused.
			if (controlToFocus.Parent is IMovableTabPage)
			{
				foundPage = (IMovableTabPage)controlToFocus.Parent;
			}
			else if (controlToFocus.Parent != null)
			{
				if (controlToFocus.Parent.Parent is IMovableTabPage)
				{
					foundPage = (IMovableTabPage)controlToFocus.Parent.Parent;
				}
			}

			if (foundPage != null)
			{
				MovableTabItem newMovableTabItem = foundPage.TabItem;
				if (newMovableTabItem != currentActionTabItem)
				{
					// Clicking the owning tab shows its page before focus moves, since a hidden
					// control cannot take focus.
					newMovableTabItem.PerformClick();
				}
				controlToFocus.Focus();
			}
		}

		private void buttonXProPrint_Click(object sender, EventArgs e)
		{
			PrintPrev(PrintPrevEnum.Preview);
		}

		private void Form_ResizeInternal(object sender, EventArgs e)
		{
			// The buttons are held at fixed offsets from the right edge, 132 pixels apart for
			// 120-pixel buttons; at width 800 they sit at 383, 515 and 647.
			this.updown.Left = this.Width - 417;
			this.annuler.Left = this.Width - 285;
			this.valider.Left = this.Width - 153;
		}

		// --- Previous and Next

		private void buttonItemPro1_Execute(object sender, EventArgs e)
		{
			NextPrev_WorkerForm(NextPrevDir.Prev);
		}

		private void buttonItemPro2_Execute(object sender, EventArgs e)
		{
			NextPrev_WorkerForm(NextPrevDir.Next);
		}

		private void NextPrev_WorkerForm(NextPrevDir dir)
		{
			// Without a navigation id there is nothing to move through.
			if (String.IsNullOrEmpty(_uniqueId)) return;

			if (IsModified)
			{
				// Yes saves and stops if the save fails, Cancel stays, and No moves on, dropping
				// the edits.
				int r = Dialogs.AnswerYesNoCancel(Api.Iif_langue(Globals.Langue, 9));
				if (r == 3) return;
				if (r == 1)
				{
					if (!CurrentEngine.Save()) return;
				}
			}

			BottomBar.save_config();

			string arrow;

			// The id's prefix picks which lookup finds the neighbouring record, and an empty
			// answer means there is none.
			if (_uniqueId.StartsWith(StringPool.GetString(574467)))
			{
				arrow = Globals.MainInstance.FindNextPrevControl2(_uniqueId, dir, StringPool.GetString(1382928));
			}
			else if (_uniqueId.StartsWith(StringPool.GetString(773342)))
			{
				arrow = Globals.MainInstance.FindNextPrevControl(_uniqueId, dir, StringPool.GetString(1382928));
			}
			else
			{
				arrow = Globals.MainInstance.FindNextPrevInOpenForm(_uniqueId, dir, StringPool.GetString(1382928));
			}

			if (arrow == "") return;

			// The answer must have exactly five '|'-separated fields; fields 1 to 3 give the
			// module, the sig module name (blank means _none) and the record code.
			string[] arrowSplit = arrow.Split('|');
			if (arrowSplit.Length != 5) return;

			string module = arrowSplit[1];
			_SigEnum sigModule = _SigEnum._none;
			if (arrowSplit[2].Trim() != "") sigModule = (_SigEnum)Enum.Parse(typeof(_SigEnum), arrowSplit[2].Trim());
			string cod_fiche = arrowSplit[3];

			// If the target record is already open in another action form, that form is activated
			// and this one stays open.
			if (Globals.MainInstance.ActivateExistingActionForm(module, sigModule, cod_fiche))
			{
				return;
			}

			ActionEngine _engine = RennoRio.Engine.Crm.ActionEngine.LoadExisting(module, sigModule, cod_fiche, null);
			if (_engine.DataContent != null)
			{
				// The new form takes the template id without its first character, keeps the same
				// navigation id and opens in Normal mode. Its data is accepted so it starts
				// unmodified, and it takes this form's size and position (relative to the host
				// screen when hosted).
				ActionForm _f = new ActionForm(_engine.ACTTEMPL[StringPool.GetString(4610)].ToString().Substring(1), ActionFormMode.Normal, _engine, _uniqueId);
				_engine.DataContent.AcceptChanges();
				_f.Size = this.Size;
				if (!Globals.HostedInVfpFlag)
				{
					_f.Location = this.Location;
				}
				else
				{
					Rectangle _s = WMdll.GetWindowRectangle(Globals.ScreenHandle);
					_f.Location = new Point(this.Location.X - _s.X, this.Location.Y - _s.Y);
				}
				_f.Show(Globals.iw);
				_f.PromptCompletionState();
				// Marked Saved so closing this form does not ask again after the choice made
				// above.
				Saved = true;
				this.Close();
			}
		}

		// --- CheckBox CRM

		private void MovableCheckBox_CheckedChanging(object sender, DevComponents.DotNetBar.Controls.CheckBoxXChangeEventArgs e)
		{
			// Only checking is vetoable: the engine's before-done handlers may cancel it, and
			// unchecking always passes.
			if (e.NewChecked.Checked)
			{
				RennoRio.Engine.Crm.ActionEngine.BeforeDoneEventArgs bde = new RennoRio.Engine.Crm.ActionEngine.BeforeDoneEventArgs();
				CurrentEngine.OnBeforeDone(bde);
				if (bde.CancelDone)
				{
					e.Cancel = true;
				}
			}
		}

		private void MovableCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			// When hosted, the change is re-posted through a timer with the check box as tag; the
			// timer call passes a null e so it is not re-posted again.
			if (Globals.HostedInVfpFlag)
			{
				if (e != null)
				{
					new TimerOneShot(new EventHandler(this.MovableCheckBox_CheckedChanged_EH), sender);
					return;
				}
			}
			MovableCheckBox check = (MovableCheckBox)sender;
			BindingContext[DataSource].EndCurrentEdit();
			// On success, AfterDone controls follow the check state. On failure the check is
			// flipped back with this handler unhooked, so the revert does not call MarkAsDone
			// again.
			if (CurrentEngine.MarkAsDone(check.Checked))
			{
				foreach (Control c in MovableControlMap.Values)
				{
					if (((IMovableControl)c).AfterDone)
					{
						c.Visible = check.Checked;
					}
				}
			}
			else
			{
				check.CheckedChanged -= new EventHandler(this.MovableCheckBox_CheckedChanged);
				check.Checked = !check.Checked;
				check.CheckedChanged += new EventHandler(this.MovableCheckBox_CheckedChanged);
			}
		}

		private void MovableCheckBox_CheckedChanged_EH(object sender, EventArgs e)
		{
			TimerOneShot timer = (TimerOneShot)sender;
			MovableCheckBox_CheckedChanged(timer.Tag, null);
		}

		// --- Refresh the other open forms showing this action

		internal void RefreshOpenForms()
		{
			// The open forms are copied to an array first, because refreshing may open or close
			// forms while the loop runs.
			Form[] forms = new Form[Application.OpenForms.Count];
			int i = 0;
			foreach (Form form in Application.OpenForms)
			{
				forms[i] = form;
				i++;
			}
			foreach (Form form in forms)
			{
				if (form.Visible && !form.IsDisposed)
				{
					if (form is HistActionsForm)
					{
						HistActionsForm hist = (HistActionsForm)form;
						hist.TakeSnapshotAndRefresh();
					}
					else if (form is SigForm)
					{
						SigForm sig = (SigForm)form;
						if (sig.Mode == RennoRio.Forms.Sig.SigClasses.SigFormMode.Normal)
						{
							foreach (Control control in sig.MovableControls.Values)
							{
								if (control is RennoRio.Forms.Sig.SigGrids.Actions)
								{
									RennoRio.Forms.Sig.SigGrids.Actions actionGrid = (RennoRio.Forms.Sig.SigGrids.Actions)control;
									// Sig forms in Normal mode refresh only action grids and trees
									// last filled for the record they currently show.
									if (actionGrid._lastIdFilled == sig.DataSourceRow[sig.SigData.Letter1 + StringPool.GetString(716470)].ToString())
									{
										actionGrid.RefreshKeepingSnapshot();
									}
								}
								else if (control is RennoRio.Forms.Sig.SigObjects.ActionsTree)
								{
									RennoRio.Forms.Sig.SigObjects.ActionsTree actionsTree = (RennoRio.Forms.Sig.SigObjects.ActionsTree)control;
									if (actionsTree.lastIdFilled == sig.DataSourceRow[sig.SigData.Letter1 + StringPool.GetString(716470)].ToString())
									{
										actionsTree.RefreshTree();
									}
								}
							}
						}
					}
					else if (form is ActionForm)
					{
						ActionForm act = (ActionForm)form;
						if (act.Mode == ActionFormMode.Default)
						{
							foreach (Control control in act.MovableControls.Values)
							{
								if (control is LinkedActions)
								{
									LinkedActions linkedActions = (LinkedActions)control;
									// Linked-action lists refresh when their id, module and
									// signature match this action's fields; a _none module
									// compares as an empty string.
									if (linkedActions.ActionId == CurrentEngine.ACTIONS[StringPool.GetString(717658)].ToString())
									{
										if ((linkedActions.ActionModule == _SigEnum._none ? "" : linkedActions.ActionModule.ToString()) == CurrentEngine.ACTIONS[StringPool.GetString(717671)].ToString())
										{
											if (linkedActions.ActionSignature == CurrentEngine.ACTIONS[StringPool.GetString(717692)].ToString())
											{
												linkedActions.RefreshWithSnapshot();
											}
										}
									}
								}
							}
						}
					}
				}
			}
			// From version 850, starter widgets that implement IRefreshActions refresh as well.
			if (Globals.VersionNumber >= 850 && Globals.StarterMainFormInstance != null)
			{
				foreach (Control control in Globals.StarterMainFormInstance.Hublot.Controls)
				{
					if (control is WidgetContainer)
					{
						foreach (Control control2 in control.Controls)
						{
							if (control2 is IRefreshActions)
							{
								((IRefreshActions)control2).RefreshContent();
							}
						}
					}
				}
			}
		}

		private void ButtonXProModifierAction_Click(object sender, EventArgs e)
		{
			// Opens the action whose id is in the same field that enabled previousButton in
			// Form_Load.
			Globals.MainInstance.OpenActionForm(CurrentEngine.ACTIONS[StringPool.GetString(119774)].ToString(), CurrentEngine.SigInfo.Module, CurrentEngine.ACTIONS[StringPool.GetString(114998)].ToString(), null, false, null);
		}

		private void buttonXProInitiateur_Click(object sender, EventArgs e)
		{
			// Opens the action whose id is in the same field that enabled nextButton in Form_Load.
			Globals.MainInstance.OpenActionForm(CurrentEngine.ACTIONS[StringPool.GetString(118795)].ToString(), CurrentEngine.SigInfo.Module, CurrentEngine.ACTIONS[StringPool.GetString(114998)].ToString(), null, false, null);
		}

		private void buttonXProSendEmail_Click(object sender, EventArgs e)
		{
			Assembly myAssembly = Assembly.GetExecutingAssembly();
			// The external form's path sits next to the running assembly's file.
			string strPath = Api.AddBS(Api.JustPath(myAssembly.Location)) + StringPool.GetString(802984);
			Globals.Main.ShowExternalForm(strPath, StringPool.GetString(961500), StringPool.GetString(961549), StringPool.GetString(114682));
		}

		internal void SubscribeVisibleChanged()
		{
			// The handler is attached only when the options string lacks the pooled flag.
			if (!Globals.OptionsValue.Contains(StringPool.GetString(115866)))
			{
				this.VisibleChanged += new EventHandler(this.ActionForm_VisibleChanged);
			}
		}

		private void ActionForm_VisibleChanged(object sender, EventArgs e)
		{
		}

		public void FillUsersInfo()
		{
			foreach (Control panel in this.FindMovableControlsByType(typeof(Rights)))
			{
				Rights rights = (Rights)panel;
				// The first Rights control in all-users or users-for mode fills the users field,
				// cut to the column's defined length.
				if (rights.SingleOrAll == Rights.RightsTree._all || rights.SingleOrAll == Rights.RightsTree.UsersFor)
				{
					CurrentEngine.ACTIONS[StringPool.GetString(814370)] = Api.Left(rights.ListSelectedUsers(), Globals.EngineCrmInstance.FieldListActions[StringPool.GetString(814370)].Length);
					break;
				}
			}
		}

		internal void PromptCompletionState()
		{
			// Asked only from version 850, on a writable engine, when the column exists and holds
			// a value.
			if (Globals.VersionNumber >= 850)
			{
				if (!CurrentEngine.ReadOnly)
				{
					if (CurrentEngine.ACTIONS.Table.Columns.Contains(StringPool.GetString(115078)))
					{
						if (CurrentEngine.ACTIONS[StringPool.GetString(115078)].ToString() != "")
						{
							string question = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1382961), StringPool.GetString(1383046), StringPool.GetString(1383153));
							string yes = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(575894), StringPool.GetString(575911), StringPool.GetString(575926));
							string no = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(575943), StringPool.GetString(575950), StringPool.GetString(575959));
							int r;
							if (Globals.IsMajuro)
							{
								r = Dialogs.Answer3Buttons(question, yes, no, (string)null);
							}
							else
							{
								r = Dialogs.Answer3Buttons(question, "", yes, no, (string)null, false, false, false, this);
							}

							// Answer 1 sets the engine's state to Unchecked and makes periodicity
							// read-only; any other answer sets Checked.
							CurrentEngine.ChangeAllState = r == 1 ? CheckState.Unchecked : CheckState.Checked;

							if (r == 1)
							{
								foreach (Control control in MovableControlMap.Values)
								{
									if (control is Periodicity)
									{
										((Periodicity)control).ReadOnly = true;
										break;
									}
								}
							}
						}
					}
				}
			}
		}

		private void m_DateTimePicker_ValueChanged_DTH(object sender, EventArgs e)
		{
			if (_periodicity != null && sender is MovableDateTimeBox)
			{
				// Only the date part is copied, so the time in the periodicity input is dropped.
				_periodicity.dateTimeInput1.Value =
					((MovableDateTimeBox)sender).Value.Date;
			}
		}


		public void PrintPrev(PrintPrevEnum printMode)
		{
			// Printing or preview runs only in Default mode, where an engine exists.
			if (FormMode == ActionFormMode.Default)
			{
				bool ok = CurrentEngine.PrintPrev(printMode, true);
			}
		}

		private void aidezModifierButton()
		{

			// Valider turns into a single unlock button that ignores the earlier read-only state;
			// the click handler is added to the ones already attached.
			valider.Enabled = true;

			valider.ShowSubItems = false;
			valider.SubItems.Clear();

			valider.Config = false;
			valider.Image = Resources2.unlock32;
			valider.Text = StringPool.GetString(1383276);

			valider.TextN = StringPool.GetString(1383309);
			valider.TextE = StringPool.GetString(1383340);

			valider.Click += new EventHandler(valider_Click_aidezModifierButton);

		}

		private void valider_Click_aidezModifierButton(object sender, EventArgs e)
		{
			string sSql1 = StringPool.GetString(1351645);

			// The query takes the session id and this record's lock id.
			var ds1 = Api.Zselect(Globals.RepDataValue, sSql1,
				new MercatorSqlParam(StringPool.GetString(26502), Globals.SpIdValue),
				new MercatorSqlParam(StringPool.GetString(26489), CurrentEngine.DocLockIdent, SqlDbType.VarChar));
			if (ds1 == null) return;


			// With no rows, the action is reopened in place (last argument true) at the same
			// position and size, and this form closes. Otherwise the user is asked, with the first
			// row's value in the message, whether to acquire the lock.
			if (ds1.Tables[0].Rows.Count == 0)
			{
				ActionForm a = Globals.MainInstance.OpenActionForm(CurrentEngine.ACTIONS[StringPool.GetString(4610)].ToString(), CurrentEngine.SigInfo == null ? _SigEnum._none : CurrentEngine.SigInfo.Module, CurrentEngine.ACTIONS[StringPool.GetString(114998)].ToString(), null, true, null);
				if (a != null)
				{
					a.Location = this.Location;
					a.Size = this.Size;
					this.Close();
				}
			}
			else
			{
				if (Dialogs.AnswerYesNo(String.Format(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1383371), StringPool.GetString(1383442), StringPool.GetString(1383511)), ds1.Tables[0].Rows[0][StringPool.GetString(17453)].ToString().TrimEnd())))
				{
					Roaming.AcquireDocLock(CurrentEngine.DocLockIdent);
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			// Releases the container that owns the tab items' components before the base form
			// disposes.
			if (disposing && ComponentContainer != null)
			{
				ComponentContainer.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates the bottom bar, its buttons and drop-down items, and the tab strip. Button
		/// positions here hold until Form_ResizeInternal moves them in Default mode, and the filter
		/// button starts far off to the right until BottomBar_Resize centers it.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActionForm));
			this.BottomBar = new BleuPro();
			this.nextButton = new ButtonXPro();
			this.previousButton = new ButtonXPro();
			this.externalFormButton = new ButtonXPro();
			this.updown = new ButtonXPro();
			this.prevItem = new ButtonItemPro();
			this.nextItem = new ButtonItemPro();
			this.filterButton = new DevComponents.DotNetBar.ButtonX();
			this.valider = new ButtonXPro();
			this.saveCloseItem = new ButtonItemPro();
			this.saveOnlyItem = new ButtonItemPro();
			this.annuler = new ButtonXPro();
			this.cancelCloseItem = new ButtonItemPro();
			this.cancelNoCloseItem = new ButtonItemPro();
			this.tabStrip = new RennoRio._BaseClasses.TabStrip();
			this.printButton = new Button();
			this.BottomBar.SuspendLayout();
			this.tabStrip.SuspendLayout();
			this.SuspendLayout();
			//
			// BottomBar
			//
			this.BottomBar.Controls.Add(this.nextButton);
			this.BottomBar.Controls.Add(this.previousButton);
			this.BottomBar.Controls.Add(this.externalFormButton);
			this.BottomBar.Controls.Add(this.updown);
			this.BottomBar.Controls.Add(this.filterButton);
			this.BottomBar.Controls.Add(this.valider);
			this.BottomBar.Controls.Add(this.annuler);
			this.BottomBar.Dock = DockStyle.Bottom;
			this.BottomBar.Location = new Point(0, 466);
			this.BottomBar.MaximumSize = new Size(0, 0);
			this.BottomBar.MinimumSize = new Size(0, 0);
			this.BottomBar.Name = StringPool.GetString(352758);
			this.BottomBar.PrefUserName = null;
			this.BottomBar.Size = new Size(784, 58);
			this.BottomBar.TabIndex = 0;
			this.BottomBar.Resize += new EventHandler(this.BottomBar_Resize);
			//
			// nextButton
			//
			this.nextButton.AccessibleRole = AccessibleRole.PushButton;
			this.nextButton.Font = new Font(StringPool.GetString(21598), 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			this.nextButton.Image = Resources2.go_next32;
			this.nextButton.Location = new Point(210, 5);
			this.nextButton.Name = StringPool.GetString(1383592);
			this.nextButton.Size = new Size(60, 48);
			this.nextButton.SubItemsExpandWidth = 16;
			this.nextButton.TabIndex = 2;
			this.nextButton.Visible = false;
			this.nextButton.Click += new EventHandler(this.buttonXProInitiateur_Click);
			//
			// previousButton
			//
			this.previousButton.AccessibleRole = AccessibleRole.PushButton;
			this.previousButton.Font = new Font(StringPool.GetString(21598), 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			this.previousButton.Image = Resources2.go_prev32;
			this.previousButton.Location = new Point(151, 5);
			this.previousButton.Name = StringPool.GetString(1383603);
			this.previousButton.Size = new Size(60, 48);
			this.previousButton.SubItemsExpandWidth = 16;
			this.previousButton.TabIndex = 1;
			this.previousButton.Visible = false;
			this.previousButton.Click += new EventHandler(this.ButtonXProModifierAction_Click);
			//
			// externalFormButton
			//
			this.externalFormButton.AccessibleRole = AccessibleRole.PushButton;
			this.externalFormButton.Font = new Font(StringPool.GetString(21598), 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			this.externalFormButton.Image = Resources2.datab32;
			this.externalFormButton.Location = new Point(21, 5);
			this.externalFormButton.Name = StringPool.GetString(961901);
			this.externalFormButton.Size = new Size(120, 48);
			this.externalFormButton.SubItemsExpandWidth = 16;
			this.externalFormButton.TabIndex = 0;
			this.externalFormButton.Text = StringPool.GetString(961912);
			this.externalFormButton.TextE = StringPool.GetString(961943);
			this.externalFormButton.TextN = StringPool.GetString(961943);
			this.externalFormButton.Visible = false;
			this.externalFormButton.Click += new EventHandler(this.buttonXProSendEmail_Click);
			//
			// updown
			//
			this.updown.AccessibleRole = AccessibleRole.PushButton;
			this.updown.Font = new Font(StringPool.GetString(21598), 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			this.updown.Image = Resources2.up32;
			this.updown.Location = new Point(388, 5);
			this.updown.Name = StringPool.GetString(947709);
			this.updown.Size = new Size(120, 48);
			this.updown.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] { this.prevItem, this.nextItem });
			this.updown.SubItemsExpandWidth = 16;
			this.updown.TabIndex = 3;
			this.updown.Text = StringPool.GetString(1383614);
			this.updown.TextE = StringPool.GetString(1383649);
			this.updown.TextN = StringPool.GetString(947790);
			//
			// prevItem
			//
			this.prevItem.GlobalItem = false;
			this.prevItem.Image = Resources2.up16;
			this.prevItem.Image32 = Resources2.up32;
			this.prevItem.Name = StringPool.GetString(947819);
			this.prevItem.Text = StringPool.GetString(1383614);
			this.prevItem.TextE = StringPool.GetString(1383682);
			this.prevItem.TextN = StringPool.GetString(1383713);
			this.prevItem.Execute += new ButtonItemPro.ExecuteHandler(this.buttonItemPro1_Execute);
			//
			// nextItem
			//
			this.nextItem.GlobalItem = false;
			this.nextItem.Image = Resources2.down16;
			this.nextItem.Image32 = Resources2.down32;
			this.nextItem.Name = StringPool.GetString(947888);
			this.nextItem.Text = StringPool.GetString(1383738);
			this.nextItem.TextE = StringPool.GetString(1383769);
			this.nextItem.TextN = StringPool.GetString(1383792);
			this.nextItem.Execute += new ButtonItemPro.ExecuteHandler(this.buttonItemPro2_Execute);
			//
			// filterButton
			//
			this.filterButton.AccessibleRole = AccessibleRole.PushButton;
			this.filterButton.Anchor = AnchorStyles.None;
			this.filterButton.BackColor = Color.Transparent;
			this.filterButton.ColorTable = (DevComponents.DotNetBar.eButtonColor)3;
			this.filterButton.Image = Resources2.filtrer16;
			this.filterButton.Location = new Point(32741, 16);
			this.filterButton.Name = StringPool.GetString(1383821);
			this.filterButton.Size = new Size(131, 29);
			this.filterButton.TabIndex = 6;
			this.filterButton.Text = StringPool.GetString(722559);
			this.filterButton.Visible = false;
			//
			// valider
			//
			this.valider.AccessibleRole = AccessibleRole.PushButton;
			this.valider.Font = new Font(StringPool.GetString(21598), 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			this.valider.Image = Resources2.saveclose32;
			this.valider.Location = new Point(645, 5);
			this.valider.Name = StringPool.GetString(876003);
			this.valider.Size = new Size(120, 48);
			this.valider.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] { this.saveCloseItem, this.saveOnlyItem });
			this.valider.SubItemsExpandWidth = 16;
			this.valider.TabIndex = 5;
			this.valider.Text = StringPool.GetString(693369);
			this.valider.TextE = StringPool.GetString(693412);
			this.valider.TextN = StringPool.GetString(693441);
			//
			// saveCloseItem
			//
			this.saveCloseItem.GlobalItem = false;
			this.saveCloseItem.Image = Resources2.saveclose16;
			this.saveCloseItem.Image32 = Resources2.saveclose32;
			this.saveCloseItem.Name = StringPool.GetString(876018);
			this.saveCloseItem.Text = StringPool.GetString(693369);
			this.saveCloseItem.TextE = StringPool.GetString(693412);
			this.saveCloseItem.TextN = StringPool.GetString(693441);
			this.saveCloseItem.Execute += new ButtonItemPro.ExecuteHandler(this.SaveAndClose);
			//
			// saveOnlyItem
			//
			this.saveOnlyItem.GlobalItem = false;
			this.saveOnlyItem.Image = Resources2.saveonly16;
			this.saveOnlyItem.Image32 = Resources2.saveonly32;
			this.saveOnlyItem.Name = StringPool.GetString(876037);
			this.saveOnlyItem.Text = StringPool.GetString(352808);
			this.saveOnlyItem.TextE = StringPool.GetString(352831);
			this.saveOnlyItem.TextN = StringPool.GetString(352840);
			this.saveOnlyItem.Execute += new ButtonItemPro.ExecuteHandler(this.SaveAndContinue);
			//
			// annuler
			//
			this.annuler.AccessibleRole = AccessibleRole.PushButton;
			this.annuler.Font = new Font(StringPool.GetString(21598), 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			this.annuler.Image = Resources2.cancelclose32;
			this.annuler.Location = new Point(518, 5);
			this.annuler.Name = StringPool.GetString(876054);
			this.annuler.Size = new Size(120, 48);
			this.annuler.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] { this.cancelCloseItem, this.cancelNoCloseItem });
			this.annuler.SubItemsExpandWidth = 16;
			this.annuler.TabIndex = 4;
			this.annuler.Text = StringPool.GetString(876069);
			this.annuler.TextE = StringPool.GetString(876279);
			this.annuler.TextN = StringPool.GetString(876320);
			//
			// cancelCloseItem
			//
			this.cancelCloseItem.GlobalItem = false;
			this.cancelCloseItem.Image = Resources2.cancelclose16;
			this.cancelCloseItem.Image32 = Resources2.cancelclose32;
			this.cancelCloseItem.Name = StringPool.GetString(876178);
			this.cancelCloseItem.Text = StringPool.GetString(876069);
			this.cancelCloseItem.TextE = StringPool.GetString(876104);
			this.cancelCloseItem.TextN = StringPool.GetString(876137);
			this.cancelCloseItem.Execute += new ButtonItemPro.ExecuteHandler(this.MovableCancelClose);
			//
			// cancelNoCloseItem
			//
			this.cancelNoCloseItem.GlobalItem = false;
			this.cancelNoCloseItem.Image = Resources2.cancelnoclose16;
			this.cancelNoCloseItem.Image32 = Resources2.cancelnoclose32;
			this.cancelNoCloseItem.Name = StringPool.GetString(876201);
			this.cancelNoCloseItem.Text = StringPool.GetString(876228);
			this.cancelNoCloseItem.TextE = StringPool.GetString(876279);
			this.cancelNoCloseItem.TextN = StringPool.GetString(876320);
			this.cancelNoCloseItem.Execute += new ButtonItemPro.ExecuteHandler(this.MovableAnnulerSansFermer);
			//
			// tabStrip
			//
			this.tabStrip.AutoSelectAttachedControl = true;
			this.tabStrip.CanReorderTabs = false;
			this.tabStrip.CloseButtonVisible = false;
			this.tabStrip.Controls.Add(this.printButton);
			this.tabStrip.Cursor = Cursors.Default;
			this.tabStrip.Dock = DockStyle.Top;
			this.tabStrip.Location = new Point(0, 0);
			this.tabStrip.Name = StringPool.GetString(585540);
			this.tabStrip.SelectedTab = null;
			this.tabStrip.SelectedTabFont = new Font(StringPool.GetString(21598), 8.25f, FontStyle.Bold);
			this.tabStrip.Size = new Size(784, 38);
			this.tabStrip.Style = (DevComponents.DotNetBar.eTabStripStyle)9;
			this.tabStrip.TabAlignment = DevComponents.DotNetBar.eTabStripAlignment.Top;
			this.tabStrip.TabIndex = 7;
			this.tabStrip.TabLayoutType = DevComponents.DotNetBar.eTabLayoutType.FixedWithNavigationBox;
			//
			// printButton
			//
			this.printButton.Location = new Point(487, 0);
			this.printButton.Name = StringPool.GetString(947694);
			this.printButton.Size = new Size(75, 23);
			this.printButton.TabIndex = 3;
			this.printButton.Text = StringPool.GetString(947694);
			this.printButton.UseVisualStyleBackColor = true;
			this.printButton.Visible = false;
			this.printButton.Click += new EventHandler(this.buttonXProPrint_Click);
			//
			// ActionForm
			//
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(784, 524);
			this.Controls.Add(this.tabStrip);
			this.Controls.Add(this.BottomBar);
			this.Icon = (Icon)resources.GetObject(StringPool.GetString(9451));
			this.Name = StringPool.GetString(574467);
			this.Text = StringPool.GetString(574467);
			this.FormClosing += new FormClosingEventHandler(this.ActionForm_FormClosing);
			this.FormClosed += new FormClosedEventHandler(this.ActionForm_FormClosed);
			this.Shown += new EventHandler(this.ActionForm_Shown);
			this.KeyDown += new KeyEventHandler(this.Form_KeyDown);
			this.BottomBar.ResumeLayout(false);
			this.tabStrip.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		// --- IFormForMovableControls

		string IFormForMovableControls.Name
		{
			// The IFormForMovableControls members pass straight through to the form's own
			// properties and methods.
			get { return this.Name; }
			set { this.Name = value; }
		}
		bool IFormForMovableControls.Enabled
		{
			get { return this.Enabled; }
			set { this.Enabled = value; }
		}
		Control.ControlCollection IFormForMovableControls.Controls
		{
			get { return this.Controls; }
		}
		void IFormForMovableControls.Close()
		{
			this.Close();
		}
		void IFormForMovableControls.SuspendLayout()
		{
			this.SuspendLayout();
		}
		void IFormForMovableControls.ResumeLayout(bool v)
		{
			this.ResumeLayout(v);
		}
	}


}

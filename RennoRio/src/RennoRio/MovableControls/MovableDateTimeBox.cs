/*
 * Provides a date-time input for movable-control forms that binds one column of the form's
 * DataTable and reports focus and key activity back to its host form. The constructor styles the
 * drop-down calendar and picks a date format based on Globals.DateMdyFlag, and InputMask can later
 * replace that format. OnEnter records the entry value and applies highlighting, while OnLeave
 * clears the highlight and notifies Form. OnKeyDown marks edits for validation until OnAfterRead
 * clears the mark. When an EnterStopDescriptor is set, Return writes the value into a single-row
 * DataSource and moves focus on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio.Forms.Sig;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;
using RennoRio.Validators;

namespace RennoRio.MovableControls
{
	[DesignerCategory("")]
	[ToolboxItem(false)]
	public class MovableDateTimeBox : MercatorDateTimeInput, 
		IMovableControlWithSource,
		IMovableControl,
		IMovableControlReadOnlyReadOnlyOri,
		IExecScript,
		IReleasableMovableControl,
		IMovableControlWithEnterStop
	{
		private string _source = string.Empty;
		private string _inputMask = string.Empty;
		private bool _execScript;
		private ControlValidator _validator;
		private int _xtype;
		private bool _readOnlyOri;
		private int niveau2Ori;
		private string dept2Ori = string.Empty;

		/// <summary>
		/// The settings sit between BeginInit and EndInit so that the base control can defer
		/// processing until they are all applied; HideJan1st1900 is set after EndInit, outside that
		/// batch.
		/// </summary>
		public MovableDateTimeBox()
		{
			((ISupportInitialize)this).BeginInit();

			BackgroundStyle.Class = StringTable.StringPool.GetString(9244);
			BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			ButtonDropDown.Shortcut = DevComponents.DotNetBar.eShortcut.AltDown;
			ButtonDropDown.Visible = true;
			// Format must be Custom for the CustomFormat assigned next, and later by InputMask, to
			// take effect.
			Format = DevComponents.Editors.eDateTimePickerFormat.Custom;

			// Set custom format to default
			CustomFormat = Api.Iif(Globals.DateMdyFlag,
				StringTable.StringPool.GetString(446004),
				StringTable.StringPool.GetString(445983));

			IsPopupCalendarOpen = false;

			MonthCalendar.AnnuallyMarkedDates = new DateTime[0];
			MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
			MonthCalendar.BackgroundStyle.Class = "";
			MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
			MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
			MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
			MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
			MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
			MonthCalendar.CommandsBackgroundStyle.Class = "";
			MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			MonthCalendar.DisplayMonth = new DateTime(2009, 2, 1, 0, 0, 0, 0);
			MonthCalendar.FirstDayOfWeek = DayOfWeek.Monday;
			MonthCalendar.MarkedDates = new DateTime[0];
			MonthCalendar.MonthlyMarkedDates = new DateTime[0];
			MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
			MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			MonthCalendar.NavigationBackgroundStyle.Class = "";
			MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			MonthCalendar.WeeklyMarkedDays = new DayOfWeek[0];

			((ISupportInitialize)this).EndInit();

			HideJan1st1900 = true;
		}

		#region IMovableControlWithSource Members

		public String Source
		{
			get
			{
				return _source;
			}
			set
			{
				_source = value;
			}
		}

		/// <summary>
		/// Stores the mask, then updates the display format. One specific pool string selects a
		/// pair of formats chosen by DateMdyFlag, as the constructor does. Any other non-empty
		/// value becomes CustomFormat as given. A null or empty value is stored but leaves the
		/// current format unchanged.
		/// </summary>
		public String InputMask
		{
			get
			{
				return _inputMask;
			}
			set
			{
				_inputMask = value;

				if (value == StringTable.StringPool.GetString(1817882))
				{
					CustomFormat = Api.Iif(Globals.DateMdyFlag, 
						StringTable.StringPool.GetString(573672), 
						StringTable.StringPool.GetString(22736));
				}
				else if (!String.IsNullOrEmpty(value))
				{
					CustomFormat = value;
				}
			}
		}

		#endregion

		#region IExecScript Members

		public bool ExecScript
		{
			get
			{
				return _execScript;
			}
			set
			{
				_execScript = value;
			}
		}

		public ControlValidator Validator
		{
			get
			{
				return _validator;
			}
			set
			{
				_validator = value;
			}
		}

		public int Xtype
		{
			get
			{
				return _xtype;
			}
			set
			{
				_xtype = value;
			}
		}

		public bool ReadOnlyOri
		{
			get
			{
				return _readOnlyOri;
			}
			set
			{
				_readOnlyOri = value;
			}
		}

		public int Niveau2Ori
		{
			get
			{
				return niveau2Ori;
			}
			set
			{
				niveau2Ori = value;
			}
		}

		public string Dept2Ori
		{
			get
			{
				return dept2Ori;
			}
			set
			{
				dept2Ori = value;
			}
		}

	   #endregion

		#region IMovableControlWithParentForm Members

		private IFormForMovableControls _form;

		public IFormForMovableControls Form
		{
			get
			{
				return _form;
			}
			set
			{
				_form = value;
			}
		}

		private bool _userMode;

		public bool UserMode
		{
			get
			{
				return _userMode;
			}
			set
			{
				_userMode = value;
			}
		}

		internal bool afterDone;

		public bool AfterDone
		{
			get
			{
				return afterDone;
			}
			set
			{
				afterDone = value;
			}
		}

		#endregion

		#region IMovableControlWithExpressionsToRefresh

		private List<MovableExpression> _expressionsToRefresh;

		public System.Collections.Generic.List<MovableExpression> ExpressionsToRefresh
		{
			get
			{
				return _expressionsToRefresh;
			}
			set
			{
				_expressionsToRefresh = value;
			}
		}

		private List<MovableInlineBrowser> _boundInlineBrowsers;

		public List<MovableInlineBrowser> BoundInlineBrowsers
		{
			get
			{
				return _boundInlineBrowsers;
			}
			set
			{
				_boundInlineBrowsers = value;
			}
		}

		#endregion

		#region IMovableControlWithEnterStop

		private bool _enterStop;
		
		public bool EnterStop
		{
			get
			{
				return _enterStop;
			}
			set
			{
				_enterStop = value;
			}
		}

		private EnterStopDescriptor _enterStopDescriptor;

		public EnterStopDescriptor EnterStopDescriptor
		{
			get
			{
				return _enterStopDescriptor;
			}
			set
			{
				_enterStopDescriptor = value;
			}
		}

		#endregion

		/// <summary>
		/// Always true and has no setter, so callers can never turn it off through this control.
		/// </summary>
		public bool DoNotUpdateAmbientProperties
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Binds the property named by the pool string to the DataTable column named by Source,
		/// with formatting disabled. Source must be set before this call. Release clears these
		/// bindings again.
		/// </summary>
		public void MakeDataBindings(
			DataTable dataSource, 
			DataSourceUpdateMode updateMode)
		{
			DataBindings.Add(StringTable.StringPool.GetString(989755), dataSource, Source, false, updateMode);
		}

		/// <summary>
		/// Set by most key presses in OnKeyDown and cleared only by OnAfterRead, so it means the
		/// user typed since the last record read.
		/// </summary>
		internal bool modifForValidator;
		/// <summary>
		/// Holds Value as captured on the most recent focus entry; until the first entry it keeps
		/// this initial value.
		/// </summary>
		internal DateTime ValueWhenEnter = new DateTime(1900, 1, 1);

		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);

			_Divers.ApplyValidationHighlight(this, Form, ReadOnly);
			
			// Captured after the base Enter handling and highlighting, so it reflects the value
			// shown when focus arrived.
			ValueWhenEnter = Value;
		}

		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);

			// Form is dereferenced without a check, so the control must have a Form before it can
			// lose focus.
			Form.Highlighter.SetHighlightColor(this , DevComponents.DotNetBar.Validator.eHighlightColor.None);

			Form.AfterLeaveControl(this);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			// Alt combinations, including the Alt+Down drop-down shortcut set in the constructor,
			// are not counted as edits, and neither is Shift pressed alone. For Shift+Tab, e.Shift
			// is true but KeyCode is Tab, not ShiftKey, so the flag is set.
			if (!e.Alt)
			{
				if (!e.Shift || e.KeyCode != Keys.ShiftKey)
				{
					modifForValidator = true;
				}
			}
		}

		#region Events

		public delegate void AfterReadHandler(object sender, EventArgs e);
		[Category("Mercator")]
		[Description("After reading current record value")]
		[System.ComponentModel.Browsable(true)]
		public event AfterReadHandler AfterRead;
		/// <summary>
		/// Clears the edit flag before raising AfterRead, so handlers see a freshly read value with
		/// no pending modification.
		/// </summary>
		public virtual void OnAfterRead(EventArgs e)
		{
			modifForValidator = false;
			
			if (AfterRead != null)
			{
				AfterRead(this, e);
			}
		}

		public delegate void BeforeWriteHandler(object sender, EventArgs e);
		[Category("Mercator")]
		[Description("Before writing current record value")]
		[System.ComponentModel.Browsable(true)]
		public event BeforeWriteHandler BeforeWrite;
		public virtual void OnBeforeWrite(EventArgs e)
		{
			if (BeforeWrite != null)
			{
				BeforeWrite(this, e);
			}
		}

		public delegate void AfterWriteHandler(object sender, EventArgs e);
		[Category("Mercator")]
		[Description("After writing current record value")]
		[System.ComponentModel.Browsable(true)]
		public event AfterWriteHandler AfterWrite;
		public virtual void OnAfterWrite(EventArgs e)
		{
			if (AfterWrite != null)
			{
				AfterWrite(this, e);
			}
		}

		#endregion

		/// <summary>
		/// Enter-stop navigation applies only when an EnterStopDescriptor exists and the host is
		/// not a SigForm showing its FilterButton. A null Form also qualifies.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg , Keys keyData)
		{
			if (EnterStopDescriptor != null)
			{
				if (Form == null ||
					!(Form is SigForm) ||
					!((SigForm)Form).FilterButton.Visible)
				{
					// 0x100 is the Win32 WM_KEYDOWN message, so key-up and character messages pass
					// straight to the base.
					if (msg.Msg == 0x100)
					{
						if (keyData == Keys.Return)
						{
							//------------------------
							// Transfer data manually

							if (!String.IsNullOrEmpty(_source) &&
								!ReadOnly &&
								_form != null)
							{
								if (_form.DataSource != null)
								{
									if (_form.DataSource.Columns.Contains(_source))
									{
										// The write happens only when the table holds exactly one
										// row; with zero or several rows nothing is written, but
										// focus still advances.
										if (_form.DataSource.Rows.Count == 1)
										{
											Api.SmartReplace(_form.DataSource.Rows[0] , _source , Value);
										}
									}
								}
							}
							
							//--------------------------
							// Focus next enter stop if any

							if (EnterStopDescriptor.FocusNextEnterStop())
							{
								// Returning true marks Return as handled, so the base class does
								// not process it. If no next stop is focused, the key falls
								// through to the base even after the value was written.
								return true;
							}
						}
					}					
				}
			}

			return base.ProcessCmdKey(ref msg , keyData);
		}

		#region IReleasableMovableControl Members

		/// <summary>
		/// Removes every data binding, so the control stops reading and writing the DataTable;
		/// MakeDataBindings must be called again to restore them.
		/// </summary>
		public void Release()
		{
			DataBindings.Clear();
		}

		#endregion

		#region IMovableControl Members

		/// <summary>
		/// These explicit interface members forward directly to the inherited Control members, so
		/// setting them through IMovableControl changes the real control.
		/// </summary>
		String IMovableControl.Name
		{
			get
			{
				return Name;
			}
			set
			{
				Name = value;
			}
		}

		bool IMovableControl.Enabled
		{
			get
			{
				return Enabled;
			}
			set
			{
				Enabled = value;
			}
		}

		Control IMovableControl.Parent
		{
			get
			{
				return Parent;
			}
			set
			{
				Parent = value;
			}
		}

		bool IMovableControl.Focus()
		{
			return Focus();
		}

		#endregion

	}
}

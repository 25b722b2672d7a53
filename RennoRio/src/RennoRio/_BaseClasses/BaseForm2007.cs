/*
 * Base window for the program's forms, built on the DotNetBar MetroForm, that adapts placement,
 * sizing, window messages and keyboard handling to the host mode read from Globals (design mode,
 * RunningPartValue, IsMajuroFlag, HostedInVfp and the tunnel objects). A form given a preference
 * name gets a per-instance unique Name; OnLoad restores its saved bounds through Api.PrefUserOpen
 * and cascades it past sibling instances, and OnFormClosed saves the bounds back through
 * Api.PrefUserSave. OnLocationChanged and OnResize pull modal forms back inside the host screen
 * window, using the ignore_ flags to let their own re-entrant event pass through. OnShown
 * schedules a one-shot step that sets isFullInitialized and raises FullInitialized, and OnKeyUp
 * ignores keys until then. Key-ups are then run through mapped actions or sent as command strings
 * through the tunnel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Metro;
using Dialogs2;
using MercatorApi;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;
using MercatorWM;
using RennoRio.BoutonsPro;

namespace RennoRio._BaseClasses
{
	public class BaseForm2007 : MetroForm
	{
		/// <summary>
		/// Win32 WM_MOUSEACTIVATE; answering it with MaNoActivateAndEat (MA_NOACTIVATEANDEAT) keeps
		/// the window inactive and discards the click.
		/// </summary>
		private const int WmMouseActivate = 0x21;

		private const int MaNoActivateAndEat = 4;

		/// <summary>
		/// Win32 WM_NCMOUSEMOVE with the HTCAPTION hit-test code: WndProc uses the pair to detect
		/// the mouse moving over the title bar.
		/// </summary>
		private const int WmNcMouseMove = 0xa0;

		private const int HtCaption = 2;

		private bool doNotCloseInFerme;

		/// <summary>
		/// When true, modal forms keep their min/max boxes, skip the clamping in OnLocationChanged,
		/// OnResize and OnLoad, and no form with it set saves its bounds on close.
		/// </summary>
		private bool showMaxMinButtonIfModal;

		/// <summary>
		/// When true, OnLoad leaves LicenceName unset under the two metro style names.
		/// </summary>
		private bool hideLicenceMetro;

		/// <summary>
		/// Preference key; null means no saved bounds. A key starting with the StringPool(5728)
		/// prefix skips restoring in OnLoad, and its first character is removed once initialization
		/// completes.
		/// </summary>
		internal string prefUserFormName;

		/// <summary>
		/// When true, restored preferences apply the location only and keep the designed size.
		/// </summary>
		private bool _IgnorePrefUserSize;

		/// <summary>
		/// Incremented in OnLoad for each other non-minimized open form whose Name starts with the
		/// same preference prefix; each adds 10 px to the cascade offset.
		/// </summary>
		private int _cascadeCount;

		/// <summary>
		/// Set by OnControlAdded (the last BleuPro added wins), refreshed on resize when hosted,
		/// detached and cleared on close.
		/// </summary>
		private BoutonsPro.BleuPro bleuPro;

		/// <summary>
		/// When set on a non-modal form with a tunnel object, a click that would activate it while
		/// another window is active is eaten.
		/// </summary>
		internal bool blockMouseActivate;

		/// <summary>
		/// When true, OnFormClosed queues StartStop(false) on the tunnel thread form to dispose the
		/// licence dialog.
		/// </summary>
		private bool _licenceStarted;

		/// <summary>
		/// Set by OnFullInitializedTimer after the form is shown; OnKeyUp does nothing while it is
		/// false.
		/// </summary>
		internal bool isFullInitialized;

		/// <summary>
		/// Active form captured by ShowDialog; OnLoad centers this form on its bounds once and then
		/// clears it.
		/// </summary>
		private Form _stickOnThisForm;

		/// <summary>
		/// Set just before code moves the form itself, so the next OnLocationChanged passes
		/// straight through; that pass resets it.
		/// </summary>
		protected bool ignore_OnLocationChanged;

		/// <summary>
		/// Same handshake as ignore_OnLocationChanged, for OnResize.
		/// </summary>
		protected bool ignore_OnResize;

		/// <summary>
		/// Created lazily in WndProc; its Tag holds the user name text shown in the title-bar
		/// tooltip.
		/// </summary>
		private System.Windows.Forms.ToolTip _ToolTipMetro;

		/// <summary>
		/// After each tooltip show, _attenteAvantToolTipOk blocks further shows until this 1200 ms
		/// timer ticks and clears it.
		/// </summary>
		private System.Windows.Forms.Timer _timerAttenteAvantToolTipOk;

		private bool _attenteAvantToolTipOk;

		/// <summary>
		/// Makes the modal activation work in OnActivated run only on the first activation of each
		/// instance.
		/// </summary>
		private bool modalActivated;

		/// <summary>
		/// Backing delegate for FullInitialized, updated lock-free by the event accessors.
		/// </summary>
		private EventHandler fullInitialized;

		/// <summary>
		/// Created and disposed by StartStop on the tunnel thread form.
		/// </summary>
		private HiddenToolWindow licenceDialog;

		private readonly TouchableControls touchableControls = new TouchableControls();

		/// <summary>
		/// Stays empty unless the constructor receives a preference name; OnMove compares it to
		/// tell this form from others.
		/// </summary>
		internal string uniqueFormName = "";

		/// <summary>
		/// Keys whose full KeyData matches an entry go to base.OnKeyUp instead of being mapped or
		/// forwarded.
		/// </summary>
		protected List<Keys> keysNotToBeForwardedToVfp = new List<Keys>();

		/// <summary>
		/// Backing value of FormClosable; while false, OnFormClosing cancels every close.
		/// </summary>
		private bool formClosable = true;

		public BaseForm2007() : this(null)
		{
		}

		public BaseForm2007(string prefUserFormName) : this(prefUserFormName, false)
		{
		}

		/// <summary>
		/// The base constructor gets true as its first argument when StyleName equals either of the
		/// two pooled style names, the same pair tested in WndProc and OnLoad.
		/// </summary>
		public BaseForm2007(string prefUserFormName, bool ignorePrefUserSize) : base(Globals.StyleName == StringPool.GetString(5658) || Globals.StyleName == StringPool.GetString(5669), true)
		{
			// In design mode none of the runtime setup below runs.
			if (Globals.DesignModeFlag)
			{
				return;
			}

			// Manual start position so the bounds restored in OnLoad are not replaced by automatic
			// placement.
			if (prefUserFormName != null)
			{
				base.StartPosition = FormStartPosition.Manual;
			}

			// Wait cursor stays until OnFullInitializedTimer restores the default.
			Cursor.Current = Cursors.WaitCursor;
			this.prefUserFormName = prefUserFormName;
			_IgnorePrefUserSize = ignorePrefUserSize;

			if (this.prefUserFormName != null)
			{
				// The GUID suffix makes Name unique per instance, while the key plus separator
				// lets OnLoad count sibling instances with StartsWith.
				uniqueFormName = this.prefUserFormName + StringPool.GetString(5731) + Api.GetGuid();
				base.Name = uniqueFormName;
			}

			// KeyPreview lets OnKeyUp see keys before the focused child control.
			base.KeyPreview = true;
			base.ShowInTaskbar = false;

			if (Globals.MainInstance != null)
			{
				// Only public form types are announced to the main instance.
				if (base.GetType().IsPublic)
				{
					Globals.MainInstance.RaiseBaseFormCreating(this);
				}
			}
		}

		[DefaultValue(false)]
		public bool DoNotCloseInFerme
		{
			get
			{
				return doNotCloseInFerme;
			}

			set
			{
				doNotCloseInFerme = value;
			}
		}

		[DefaultValue(false)]
		public bool ShowMaxMinButtonIfModal
		{
			get
			{
				return showMaxMinButtonIfModal;
			}

			set
			{
				showMaxMinButtonIfModal = value;
			}
		}

		[DefaultValue(false)]
		public bool HideLicenceMetro
		{
			get
			{
				return hideLicenceMetro;
			}

			set
			{
				hideLicenceMetro = value;
			}
		}

		internal TouchableControls TouchableControlList
		{
			get
			{
				return touchableControls;
			}
		}

		public bool IsFullInitialized
		{
			get
			{
				return isFullInitialized;
			}
		}

		protected override void OnLocationChanged(EventArgs e)
		{
			if (Globals.DesignModeFlag)
			{
				base.OnLocationChanged(e);
				return;
			}

			// Only hosted modal forms without ShowMaxMinButtonIfModal are clamped; every other
			// case, and the nested call after a clamp, passes through.
			if (ignore_OnLocationChanged || (!Modal || ShowMaxMinButtonIfModal || !Globals.HostedInVfp))
			{
				ignore_OnLocationChanged = false;
				base.OnLocationChanged(e);
				RefreshOtherForm();
				return;
			}

			if (Globals.ScreenHandle != IntPtr.Zero)
			{
				var rect = WMdll.GetWindowRectangle(Globals.ScreenHandle);
				// Shrinking the screen rectangle by 10 px on each side keeps a margin inside the
				// host window.
				rect.Inflate(-10, -10);
				var rectForm = new Rectangle(Location, Size);
				if (!rect.Contains(rectForm))
				{
					// Example: inner rect Left 10, Width 780 (right edge 790); a form at Left 700,
					// Width 200 ends at 900, so newLeft = 790 - 200 = 590.
					var newLeft = Left;
					if (Left < rect.Left)
					{
						newLeft = rect.Left;
					}
					else
					{
						if ((Left + Width) > (rect.Left + rect.Width))
						{
							newLeft = rect.Left + rect.Width - Width;
						}
					}

					var newTop = Top;
					if (Top < rect.Top)
					{
						newTop = rect.Top;
					}
					else
					{
						if ((Top + Height) > (rect.Top + rect.Height))
						{
							newTop = rect.Top + rect.Height - Height;
						}
					}

					// Setting Location re-enters OnLocationChanged; the flag makes that nested
					// call pass through instead of clamping again.
					ignore_OnLocationChanged = true;
					Location = new Point(newLeft, newTop);
				}
			}

			base.OnLocationChanged(e);
		}

		protected override void OnResize(EventArgs e)
		{
			if (Globals.DesignModeFlag)
			{
				base.OnResize(e);
				return;
			}

			if (bleuPro != null)
			{
				if (Globals.HostedInVfp)
				{
					bleuPro.Refresh();
				}
			}

			// Unlike OnLocationChanged, resizing is clamped only for modal forms while a
			// TunnelInstance exists.
			if (ignore_OnResize || (!Modal || ShowMaxMinButtonIfModal || Globals.TunnelInstance == null))
			{
				ignore_OnResize = false;
				base.OnResize(e);
				return;
			}

			if (Globals.ScreenHandle != IntPtr.Zero)
			{
				var rect = WMdll.GetWindowRectangle(Globals.ScreenHandle);
				rect.Inflate(-10, -10);
				var rectForm = new Rectangle(Location, Size);
				if (!rect.Contains(rectForm))
				{
					// Only the right and bottom edges are trimmed. Example: inner right edge 790,
					// Left 600, Width 300 gives newWidth = 790 - 600 = 190.
					var newWidth = Width;
					if ((Left + Width) > (rect.Left + rect.Width))
					{
						newWidth = rect.Left + rect.Width - Left;
					}

					var newHeight = Height;
					if ((Top + Height) > (rect.Top + rect.Height))
					{
						newHeight = rect.Top + rect.Height - Top;
					}

					ignore_OnResize = true;
					Size = new Size(newWidth, newHeight);
				}
			}

			base.OnResize(e);
		}

		protected override void OnResizeEnd(EventArgs e)
		{
			base.OnResizeEnd(e);
			if (Globals.HostedInVfp)
			{
				if (!Modal && !Globals.DesignModeFlag)
				{
					RefreshOtherForm();
				}
			}
		}

		private void RefreshOtherForm()
		{
			var difflist = WMdll.ListChildWindow(Globals.ScreenHandle);
		}

		protected override void WndProc(ref Message m)
		{
			// Outside the Mercator running part, or in design mode, messages get default
			// processing only.
			if (Globals.DesignModeFlag || Globals.RunningPartValue != RunningPartEnum.Mercator)
			{
				base.WndProc(ref m);
				return;
			}

			// Tooltip path: Majuro mode, a non-metro style, a non-modal form (or
			// ForceLicenceTooltipIfModal), no cooldown running, a normal caption border, and a
			// caption mouse move left of the last 160 px of the width.
			if (Globals.IsMajuroFlag)
			{
				if (Globals.StyleName != StringPool.GetString(5658) && Globals.StyleName != StringPool.GetString(5669))
				{
					if (!Modal || ForceLicenceTooltipIfModal)
					{
						if (!_attenteAvantToolTipOk)
						{
							if (FormBorderStyle != FormBorderStyle.None)
							{
								if (FormBorderStyle != FormBorderStyle.FixedToolWindow)
								{
									if (FormBorderStyle != FormBorderStyle.SizableToolWindow)
									{
										if (m.Msg == WmNcMouseMove &&
											m.WParam == new IntPtr(HtCaption))
										{
											if (PointToClient(Control.MousePosition).X < (Width - 160))
											{
												if (_ToolTipMetro == null && Globals.StarterMainFormInstance != null)
												{
													if (Globals.StarterMainFormInstance.NomUtilText != "")
													{
														_ToolTipMetro = new System.Windows.Forms.ToolTip();
														_ToolTipMetro.UseFading = true;
														_ToolTipMetro.Tag = Globals.StarterMainFormInstance.NomUtilText;
														_timerAttenteAvantToolTipOk = new System.Windows.Forms.Timer();
														_timerAttenteAvantToolTipOk.Interval = 1200;
														_timerAttenteAvantToolTipOk.Enabled = false;
														_timerAttenteAvantToolTipOk.Tick += TimerAttenteAvantToolTipOkOnTick;
													}
												}

												if (_ToolTipMetro != null)
												{
													// The tooltip shows for 1000 ms at client point
													// (25,25), then the 1200 ms timer blocks repeats
													// until it ticks.
													_ToolTipMetro.Show(_ToolTipMetro.Tag.ToString(), this,
														new Point(25, 25), 1000);
													_attenteAvantToolTipOk = true;
													_timerAttenteAvantToolTipOk.Enabled = true;
												}

												base.WndProc(ref m);
												return;
											}
										}
									}
								}
							}
						}
					}
				}
			}

			// Non-modal forms eat WM_MOUSEACTIVATE when blockMouseActivate is set, a tunnel object
			// exists and the form is not the active window.
			if (!Modal)
			{
				if (m.Msg == WmMouseActivate && Globals.TunnelObject != null)
				{
					if (WMdll.GetActiveWindow() != Handle && blockMouseActivate)
					{
						m.Result = new IntPtr(MaNoActivateAndEat); // MA_NOACTIVATEANDEAT
						return;
					}
				}

				base.WndProc(ref m);
				return;
			}

			// Modal forms pass each message through MercatorWMreceiver; one pooled result gets
			// default processing, the other restores Normal window state.
			var wm = new MercatorWMreceiver();
			var messageReceived = wm.Receive(ref m);

			if (messageReceived == StringPool.GetString(5678))
			{
				base.WndProc(ref m);
				return;
			}

			if (messageReceived == StringPool.GetString(5701))
			{
				WindowState = FormWindowState.Normal;
				return;
			}
		}

		private void TimerAttenteAvantToolTipOkOnTick(object sender, EventArgs e)
		{
			_attenteAvantToolTipOk = false;
			_timerAttenteAvantToolTipOk.Enabled = false;
		}

		protected override void OnLoad(EventArgs e)
		{
			if (Globals.DesignModeFlag)
			{
				return;
			}

			if (Globals.IsMajuroFlag)
			{
				if (Globals.StyleName == StringPool.GetString(5658) ||
					Globals.StyleName == StringPool.GetString(5669))
				{
					if (!hideLicenceMetro)
					{
						// Under Majuro with a metro style, the licence caption comes from
						// NomUtilValue unless hidden.
						LicenceName = Globals.NomUtilValue;
					}
				}
			}

			base.OnLoad(e);

			// Other running parts outside Majuro only call GenericEventHandlerValue and skip all
			// placement below.
			if (Globals.RunningPartValue != RunningPartEnum.Mercator && !Globals.IsMajuroFlag)
			{
				if (Globals.GenericEventHandlerValue != null)
				{
					Globals.GenericEventHandlerValue(this, e);
				}

				return;
			}

			// Suppresses clamping in OnLocationChanged while placement runs; cleared again near
			// the end of OnLoad.
			ignore_OnLocationChanged = true;

			if (Globals.ScreenHandle != IntPtr.Zero)
			{
				if (!Modal && !Globals.IsMajuroFlag)
				{
					// Non-modal forms outside Majuro are re-parented into the host screen window;
					// the returned handle is not used.
					var windFhwnd = WMdll.SetParent(Handle, Globals.ScreenHandle);
				}
			}

			// Placement order: the form stored by ShowDialog, else center on the screen window,
			// else the Majuro main form's Hublot, else saved preferences.
			if (_stickOnThisForm != null)
			{
				_Divers.CenterFormOnScreen(this,
					new Rectangle(_stickOnThisForm.Location, _stickOnThisForm.Size));
				_stickOnThisForm = null;
			}
			else
			{
				if (prefUserFormName == null && Globals.ScreenHandle != IntPtr.Zero)
				{
					_Divers.CenterFormOnScreen(this, WMdll.GetWindowRectangle(Globals.ScreenHandle),
						Globals.ScreenHandle != IntPtr.Zero && !Modal);
				}
				else if (prefUserFormName == null && Globals.IsMajuroFlag &&
					Globals.StarterMainFormInstance != null)
				{
					_Divers.CenterFormOnScreen(this,
						new Rectangle(
							Globals.StarterMainFormInstance.PointToScreen(
								Globals.StarterMainFormInstance.Hublot.Location),
							Globals.StarterMainFormInstance.Hublot.Size), !Modal);
				}
				else if (prefUserFormName != null)
				{
					if (!prefUserFormName.StartsWith(StringPool.GetString(5728)))
					{
						var r = WMdll.GetWindowRectangle(Globals.ScreenHandle);

						Name = uniqueFormName;

						// A null result means nothing was saved for this key and user, so the form
						// is centered on the screen rectangle.
						var dspprefs = Api.PrefUserOpen(Globals.RepDataValue,
							Globals.UserIdValue, prefUserFormName, Modal, r.Location);

						if (dspprefs != null)
						{
							Location = dspprefs.location;
							if (!_IgnorePrefUserSize)
							{
								Size = dspprefs.size;
							}
						}
						else
						{
							_Divers.CenterFormOnScreen(this, r, Globals.ScreenHandle != IntPtr.Zero);
						}

						// Counts sibling instances opened under the same key so each new one is
						// offset further.
						foreach (Form f in Application.OpenForms)
						{
							if (f.WindowState != FormWindowState.Minimized)
							{
								if (f.Name.StartsWith(prefUserFormName + StringPool.GetString(5731)))
								{
									if (f.Name != Name)
									{
										_cascadeCount += 1;
									}
								}
							}
						}

						if (_cascadeCount != 0)
						{
							// Example: r at (100,50), Left 300, Top 200, one sibling: Location
							// becomes (-100+300+10, -50+200+10) = (210,160).
							Location = new Point(-r.X + Left + _cascadeCount * 10,
								-r.Y + Top + _cascadeCount * 10);
						}
					}
				}
			}

			// A hosted modal form that does not fit the inner screen area is resized to 640x480
			// (or to MinimumSize if either minimum is positive), unless FixedDialog, then
			// centered.
			if (Modal && !ShowMaxMinButtonIfModal)
			{
				if (Globals.HostedInVfp)
				{
					if (WindowState != FormWindowState.Minimized)
					{
						var formRect = WMdll.GetWindowRectangle(Handle);
						var rforms = WMdll.GetWindowRectangle(Globals.ScreenHandle);
						rforms.Inflate(-10, -10);
						if (!rforms.Contains(formRect))
						{
							if (this.FormBorderStyle != FormBorderStyle.FixedDialog)
							{
								if (MinimumSize.Width <= 0 && MinimumSize.Height <= 0)
								{
									Size = new Size(640, 480);
								}
								else
								{
									Size = MinimumSize;
								}
							}

							_Divers.CenterFormOnScreen(this,
								WMdll.GetWindowRectangle(Globals.ScreenHandle), false);
						}
					}
				}
			}

			// Modal forms lose min/max boxes; an all-zero MinimumSize becomes the loaded size so
			// the dialog cannot shrink below it.
			if (Modal && !ShowMaxMinButtonIfModal)
			{
				MinimizeBox = false;
				MaximizeBox = false;

				if (MinimumSize.Width == 0)
				{
					if (MinimumSize.Height == 0)
					{
						MinimumSize = Size;
					}
				}
			}

			ignore_OnLocationChanged = false;
			// Under VirtualUI, non-modal forms get a 100x100 minimum size.
			if (Globals.VirtualUI != null)
			{
				if (!Modal)
				{
					MinimumSize = new Size(100, 100);
				}
			}
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);

			if (Globals.DesignModeFlag)
			{
				return;
			}

			// Only direct children of the form are seen here.
			if (e.Control is BoutonsPro.BleuPro)
			{
				bleuPro = (BoutonsPro.BleuPro) e.Control;
			}
		}

		protected override void OnShown(EventArgs e)
		{
			if (Globals.DesignModeFlag)
			{
				return;
			}

			base.OnShown(e);
			// The completion step runs later from a TimerOneShot callback instead of inside
			// OnShown.
			new TimerOneShot(OnFullInitializedTimer);
		}

		/// <summary>
		/// Order: mark initialized, restore the cursor, strip the prefix, then raise
		/// FullInitialized.
		/// </summary>
		private void OnFullInitializedTimer(object sender, EventArgs e)
		{
			isFullInitialized = true;
			Cursor.Current = Cursors.Default;

			if (prefUserFormName != null)
			{
				// After stripping, OnFormClosed saves under the key without its prefix, so later
				// openings restore normally.
				if (prefUserFormName.StartsWith(StringPool.GetString(5728)))
				{
					prefUserFormName = prefUserFormName.Substring(1);
				}
			}

			if (fullInitialized != null)
			{
				fullInitialized(this, new EventArgs());
			}
		}

		protected override void OnActivated(EventArgs e)
		{
			base.OnActivated(e);

			// Non-modal forms record their handle as the last activated one; modal forms in Majuro
			// schedule BringToTopTimer on first activation.
			if (!Modal)
			{
				Globals.LastActivatedHandleValue = Handle;
			}
			else if (Globals.IsMajuroFlag && !modalActivated)
			{
				modalActivated = true;
				new TimerOneShot(BringToTopTimer);
			}

			// Because the Majuro branch above already sets modalActivated, this notification runs
			// for modal forms only outside Majuro, sending the form handle appended to a pooled
			// text.
			if (Globals.DotnetHwnd != IntPtr.Zero)
			{
				if (Modal && !modalActivated)
				{
					modalActivated = true;
					Globals.WmSenderInstance.SendUnicode(Globals.DotnetHwnd,
						StringPool.GetString(5736) + Handle.ToString(), IntPtr.Zero);
					if (Globals.TunnelInstance != null)
					{
						// The host command is only sent from the thread whose id is stored in
						// UIThreadId, and only while no other processing is flagged.
						if (System.Threading.Thread.CurrentThread.ManagedThreadId == Globals.UIThreadId &&
							!Globals.ProcessingFlag)
						{
							Globals.TunnelInstance.DoCmd(StringPool.GetString(5793));
						}
					}
				}
			}
		}

		/// <summary>
		/// A zero insert-after handle is HWND_TOP; any exception from SetWindowPos is ignored.
		/// </summary>
		private void BringToTopTimer(object sender, EventArgs e)
		{
			var hwndTop = new IntPtr(0);
			try
			{
				// SWP_NOSIZE | SWP_NOMOVE
				WMdll.SetWindowPos(Handle, hwndTop, 0, 0, 0, 0, 3u);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Lock-free subscribe: combine with the current delegate and swap with CompareExchange,
		/// retrying if another thread changed the field in between.
		/// </summary>
		public event EventHandler FullInitialized
		{
			add
			{
				var obj = fullInitialized;
				EventHandler value2;
				do
				{
					value2 = obj;
					var value3 = (EventHandler) Delegate.Combine(value2, value);
					obj = System.Threading.Interlocked.CompareExchange(ref fullInitialized, value3,
						value2);
				} while (obj != value2);
			}

			// Same retry loop as add, using Delegate.Remove.
			remove
			{
				var obj = fullInitialized;
				EventHandler value2;
				do
				{
					value2 = obj;
					var value3 = (EventHandler) Delegate.Remove(value2, value);
					obj = System.Threading.Interlocked.CompareExchange(ref fullInitialized, value3,
						value2);
				} while (obj != value2);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			if (Globals.DesignModeFlag)
			{
				return;
			}

			// Outside the Mercator part and Majuro mode, painting is extended through
			// Globals.PaintHandler.
			if (Globals.RunningPartValue != RunningPartEnum.Mercator && !Globals.IsMajuroFlag &&
				Globals.PaintHandler != null)
			{
				Globals.PaintHandler(this, e);
			}
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			base.OnFormClosed(e);

			if (Globals.DesignModeFlag)
			{
				return;
			}

			// Other running parts outside Majuro only call FormClosedHandler and skip saving and
			// cleanup below.
			if (Globals.RunningPartValue != RunningPartEnum.Mercator)
			{
				if (!Globals.IsMajuroFlag)
				{
					if (Globals.FormClosedHandler != null)
					{
						Globals.FormClosedHandler(this, e);
					}

					return;
				}
			}

			if (prefUserFormName != null)
			{
				// Bounds are saved only while visible, in Normal state and with
				// ShowMaxMinButtonIfModal off, so minimized or maximized bounds are not stored.
				if (Visible && !ShowMaxMinButtonIfModal)
				{
					if (WindowState == FormWindowState.Normal)
					{
						Api.PrefUserSave(Globals.RepDataValue, Globals.UserIdValue, prefUserFormName,
							Location, Size, WMdll.GetWindowLocation(Globals.ScreenHandle));
					}
				}
			}

			// Modal closes notify DotnetHwnd and, on the UI thread with no processing flagged, the
			// tunnel, mirroring OnActivated.
			if (Globals.DotnetHwnd != IntPtr.Zero && Modal)
			{
				Globals.WmSenderInstance.SendUnicode(Globals.DotnetHwnd,
					StringPool.GetString(5820), IntPtr.Zero);
				if (Globals.TunnelInstance != null)
				{
					if (System.Threading.Thread.CurrentThread.ManagedThreadId == Globals.UIThreadId &&
						!Globals.ProcessingFlag)
					{
						Globals.TunnelInstance.DoCmd(StringPool.GetString(5879));
					}
				}
			}

			if (_licenceStarted)
			{
				InvokeLicenceThread(false);
			}

			if (bleuPro != null)
			{
				bleuPro.DetachHandlers();
				bleuPro = null;
			}

			// Only non-modal movable-control forms are released from MovableStatic.
			if (this is IFormForMovableControls)
			{
				if (!Modal)
				{
					MovableStatic.ReleaseIFormForMovableControls((IFormForMovableControls) this);
				}
			}
		}

		protected override void OnMove(EventArgs e)
		{
			base.OnMove(e);

			if (!Globals.DesignModeFlag)
			{
				try
				{
					if (Visible)
					{
						if (Globals.HostedInVfp)
						{
							foreach (Form f in Application.OpenForms)
							{
								// Repaints every other BaseForm or BaseForm2007 when hosted; forms
								// of other types are not refreshed. BaseForm2007 forms without a
								// preference name share an empty uniqueFormName, so they do not
								// refresh each other.
								if (f is BaseForm && ((BaseForm) f).formInstanceName != uniqueFormName ||
									f is BaseForm2007 &&
									((BaseForm2007) f).uniqueFormName != uniqueFormName)
								{
									f.Refresh();
								}
							}
						}
					}
				}
				catch
				{
					// ignored
				}
			}
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			// Returning without base.OnKeyUp means KeyUp subscribers get nothing for modal or not
			// yet initialized forms.
			if (Modal || !isFullInitialized)
			{
				return;
			}

			// Navigation and edit keys go straight to base handling, before any mapping.
			if (e.KeyCode == Keys.Right || e.KeyCode == Keys.Left || e.KeyCode == Keys.Up ||
				e.KeyCode == Keys.Down || e.KeyCode == Keys.Insert || e.KeyCode == Keys.Delete ||
				e.KeyCode == Keys.Next || e.KeyCode == Keys.Prior)
			{
				base.OnKeyUp(e);
				return;
			}

			// Ctrl+W closes the form in every mode.
			if (e.Control && e.KeyCode == Keys.W)
			{
				Close();
				return;
			}

			if (Globals.IsMajuroFlag)
			{
				if (Globals.FunctionKeysMajuroMap != null)
				{
					// Lookup uses the full KeyData, so the modifiers must match the map key
					// exactly.
					if (Globals.FunctionKeysMajuroMap.ContainsKey(e.KeyData))
					{
						Globals.FunctionKeysMajuroMap[e.KeyData].Exec();
						return;
					}
				}

				foreach (var k in keysNotToBeForwardedToVfp)
				{
					if (e.KeyData == k)
					{
						base.OnKeyUp(e);
						return;
					}
				}

				// Modifiers == Keys.Control means Ctrl alone; such keys and F1 to F20 are mapped
				// to a designer shortcut, e.g. Ctrl+S becomes the pooled Ctrl prefix plus "S".
				if (e.Modifiers == Keys.Control || e.KeyCode == Keys.F1 || e.KeyCode == Keys.F2 ||
						e.KeyCode == Keys.F3 || e.KeyCode == Keys.F4 || e.KeyCode == Keys.F5 ||
						e.KeyCode == Keys.F6 || e.KeyCode == Keys.F7 || e.KeyCode == Keys.F8 ||
						e.KeyCode == Keys.F9 || e.KeyCode == Keys.F10 || e.KeyCode == Keys.F11 ||
						e.KeyCode == Keys.F12 || e.KeyCode == Keys.F13 || e.KeyCode == Keys.F14 ||
						e.KeyCode == Keys.F15 || e.KeyCode == Keys.F16 || e.KeyCode == Keys.F17 ||
						e.KeyCode == Keys.F18 || e.KeyCode == Keys.F19 || e.KeyCode == Keys.F20)
				{
					var designerShortcut = _Divers.ToShortcut(
						(e.Modifiers == Keys.Control ? StringPool.GetString(5906) : "") + e.KeyCode);
					if (designerShortcut != eShortcut.None)
					{
						if (Globals.TouchesMajuroMap.ContainsKey(designerShortcut))
						{
							Globals.TouchesMajuroMap[designerShortcut].InvokeByCode();
							return;
						}
					}
				}
				else if (!((!e.Control || e.Alt) && (!e.Alt || e.Control || e.KeyCode == Keys.Tab ||
						e.KeyCode == Keys.ControlKey || e.KeyCode == Keys.Snapshot)))
				{
					Globals.StarterMainFormInstance.ProcessKeyFromBaseForm(e);
					base.OnKeyUp(e);
					return;
				}
			}
			else
			{
				if (Globals.TunnelInstance != null)
				{
					if (Globals.KeysStringMap != null)
					{
						// KeysStringMap is checked before the exclusion list, so a mapped key is
						// sent even if it is also excluded.
						if (Globals.KeysStringMap.ContainsKey(e.KeyCode))
						{
							Globals.TunnelInstance.UseBeginInvoke = true;
							Globals.TunnelInstance.DoCmd(Globals.KeysStringMap[e.KeyCode]);
							base.OnKeyUp(e);
							return;
						}
					}

					foreach (var key in keysNotToBeForwardedToVfp)
					{
						if (e.KeyData == key)
						{
							base.OnKeyUp(e);
							return;
						}
					}

					// Ctrl without Alt is sent as pooled prefix + key name + pooled suffix;
					// base.OnKeyUp is not called for forwarded keys.
					if (e.Control)
					{
						if (!e.Alt)
						{
							Globals.TunnelInstance.UseBeginInvoke = true;
							Globals.TunnelInstance.DoCmd(StringPool.GetString(5917) + e.KeyCode +
								StringPool.GetString(5950));
							return;
						}
					}

					if (e.Alt)
					{
						if (!e.Control)
						{
							// Alt with Tab, ControlKey or Snapshot falls through to the function
							// key checks and base handling.
							if (e.KeyCode == Keys.Tab || e.KeyCode == Keys.ControlKey ||
								e.KeyCode == Keys.Snapshot)
							{
								// Do nothing
							}
							else
							{
								Globals.TunnelInstance.UseBeginInvoke = true;
								Globals.TunnelInstance.DoCmd(StringPool.GetString(5957) + e.KeyCode +
									StringPool.GetString(5950));
								return;
							}
						}
					}

					// Each key F1 to F20 sends its own pooled command; UseBeginInvoke is set
					// before each DoCmd.
					if (e.KeyCode == Keys.F1)
					{
						Globals.TunnelInstance.UseBeginInvoke = true;
						Globals.TunnelInstance.DoCmd(StringPool.GetString(5988));
						return;
					}

					if (e.KeyCode == Keys.F2)
					{
						Globals.TunnelInstance.UseBeginInvoke = true;
						Globals.TunnelInstance.DoCmd(StringPool.GetString(6031));
						return;
					}

					if (e.KeyCode == Keys.F3)
					{
						Globals.TunnelInstance.UseBeginInvoke = true;
						Globals.TunnelInstance.DoCmd(StringPool.GetString(6074));
						return;
					}

					if (e.KeyCode == Keys.F4)
					{
						Globals.TunnelInstance.UseBeginInvoke = true;
						Globals.TunnelInstance.DoCmd(StringPool.GetString(6117));
						return;
					}

					if (e.KeyCode == Keys.F5)
					{
						Globals.TunnelInstance.UseBeginInvoke = true;
						Globals.TunnelInstance.DoCmd(StringPool.GetString(6160));
						return;
					}

					if (e.KeyCode == Keys.F6)
					{
						Globals.TunnelInstance.UseBeginInvoke = true;
						Globals.TunnelInstance.DoCmd(StringPool.GetString(6203));
						return;
					}

					if (e.KeyCode == Keys.F7)
					{
						Globals.TunnelInstance.UseBeginInvoke = true;
						Globals.TunnelInstance.DoCmd(StringPool.GetString(6246));
						return;
					}

					if (e.KeyCode == Keys.F8)
					{
						Globals.TunnelInstance.UseBeginInvoke = true;
						Globals.TunnelInstance.DoCmd(StringPool.GetString(6289));
						return;
					}

					if (e.KeyCode == Keys.F9)
					{
						Globals.TunnelInstance.UseBeginInvoke = true;
						Globals.TunnelInstance.DoCmd(StringPool.GetString(6332));
						return;
					}

					if (e.KeyCode == Keys.F10)
					{
						Globals.TunnelInstance.UseBeginInvoke = true;
						Globals.TunnelInstance.DoCmd(StringPool.GetString(6375));
						return;
					}

					if (e.KeyCode == Keys.F11)
					{
						Globals.TunnelInstance.UseBeginInvoke = true;
						Globals.TunnelInstance.DoCmd(StringPool.GetString(6420));
						return;
					}

					if (e.KeyCode == Keys.F12)
					{
						Globals.TunnelInstance.UseBeginInvoke = true;
						Globals.TunnelInstance.DoCmd(StringPool.GetString(6465));
						return;
					}

					if (e.KeyCode == Keys.F13)
					{
						Globals.TunnelInstance.UseBeginInvoke = true;
						Globals.TunnelInstance.DoCmd(StringPool.GetString(6510));
						return;
					}

					if (e.KeyCode == Keys.F14)
					{
						Globals.TunnelInstance.UseBeginInvoke = true;
						Globals.TunnelInstance.DoCmd(StringPool.GetString(6555));
						return;
					}

					if (e.KeyCode == Keys.F15)
					{
						Globals.TunnelInstance.UseBeginInvoke = true;
						Globals.TunnelInstance.DoCmd(StringPool.GetString(6600));
						return;
					}

					if (e.KeyCode == Keys.F16)
					{
						Globals.TunnelInstance.UseBeginInvoke = true;
						Globals.TunnelInstance.DoCmd(StringPool.GetString(6645));
						return;
					}

					if (e.KeyCode == Keys.F17)
					{
						Globals.TunnelInstance.UseBeginInvoke = true;
						Globals.TunnelInstance.DoCmd(StringPool.GetString(6690));
						return;
					}

					if (e.KeyCode == Keys.F18)
					{
						Globals.TunnelInstance.UseBeginInvoke = true;
						Globals.TunnelInstance.DoCmd(StringPool.GetString(6735));
						return;
					}

					if (e.KeyCode == Keys.F19)
					{
						Globals.TunnelInstance.UseBeginInvoke = true;
						Globals.TunnelInstance.DoCmd(StringPool.GetString(6780));
						return;
					}

					if (e.KeyCode == Keys.F20)
					{
						Globals.TunnelInstance.UseBeginInvoke = true;
						Globals.TunnelInstance.DoCmd(StringPool.GetString(6825));
						return;
					}
				}
			}

			base.OnKeyUp(e);
		}

		public new void Show()
		{
			// Hosted forms, outside design mode, are shown through ShowOnUiThread instead of
			// directly.
			if (Globals.HostedInVfp)
			{
				if (!Globals.DesignModeFlag)
				{
					RennoRio.ComInteropSharedThead.Tools.Instance.ShowOnUiThread(this, null);
					return;
				}
			}

			base.Show();
		}

		public new void Show(IWin32Window owner)
		{
			if (Globals.HostedInVfp)
			{
				if (!Globals.DesignModeFlag)
				{
					RennoRio.ComInteropSharedThead.Tools.Instance.ShowOnUiThread(this, owner);
					return;
				}
			}

			if (owner != null)
			{
				base.Show(owner);
			}
			else
			{
				base.Show();
			}
		}

		public new DialogResult ShowDialog()
		{
			// Outside the host, the active form becomes the owner if it is not a toast, is on this
			// thread, this form has no preference key, the pooled type and prefix checks pass, and
			// it is at least as large in both dimensions.
			if (!Globals.HostedInVfp)
			{
				var f = ActiveForm;

				if (f != null && !(f is ToastBalloon2) && !(f is ToastBalloon))
				{
					if (!f.InvokeRequired)
					{
						if (string.IsNullOrEmpty(prefUserFormName))
						{
							if (GetType().FullName != StringPool.GetString(6870))
							{
								if (!f.GetType()
									.Name.StartsWith(StringPool.GetString(6943)))
								{
									if (f.Width >= this.Width)
									{
										if (f.Height >= this.Height)
										{
											// Stored so OnLoad centers this dialog on the owner's
											// bounds.
											_stickOnThisForm = f;
											StartPosition = FormStartPosition.CenterParent;
											return base.ShowDialog(f);
										}
									}
								}
							}
						}
					}
				}
			}

			return base.ShowDialog();
		}

		public new DialogResult ShowDialog(IWin32Window owner)
		{
			// Same active-form rule as ShowDialog(); when it applies it takes precedence over the
			// owner passed in.
			if (!Globals.HostedInVfp)
			{
				var f = ActiveForm;

				if (f != null && !(f is ToastBalloon2) && !(f is ToastBalloon))
				{
					if (!f.InvokeRequired)
					{
						if (string.IsNullOrEmpty(prefUserFormName))
						{
							if (GetType().FullName != StringPool.GetString(6870))
							{
								if (!f.GetType()
									.Name.StartsWith(StringPool.GetString(6956)))
								{
									if (f.Width >= this.Width)
									{
										if (f.Height >= this.Height)
										{
											_stickOnThisForm = f;
											StartPosition = FormStartPosition.CenterParent;
											return base.ShowDialog(f);
										}
									}
								}
							}
						}
					}
				}
			}

			if (owner != null)
			{
				return base.ShowDialog(owner);
			}

			return base.ShowDialog();
		}

		internal void AdjustHeightForVfp()
		{
			if (Globals.HostedInVfp)
			{
				var r = WMdll.GetWindowRectangle(Globals.ScreenHandle);
				r.Inflate(-10, -10);
				var rform = new Rectangle(Location, Size);
				// Example: inner rect height 700 and form height 800: Height becomes 680 and Top
				// moves down by (800 - 680) / 2 = 60, keeping it centered.
				if (!r.Contains(rform))
				{
					var newHeight = Height;

					// When the minimum height equals the current height, the minimum height drops
					// to 20 first, so setting the smaller Height is not blocked.
					if (MinimumSize.Height == Height)
					{
						MinimumSize -= new Size(Width, Height - 20);
					}

					Height = r.Height - 20;
					Top = Top + (newHeight - Height) / 2;
				}
			}
		}

		[DefaultValue(true)]
		public bool FormClosable
		{
			get { return formClosable; }

			set
			{
				// CloseEnabled is updated only when the value changes.
				if (formClosable != value)
				{
					formClosable = value;
					CloseEnabled = formClosable;
				}
			}
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// Cancel is set after base.OnFormClosing, so FormClosing subscribers run but cannot
			// allow a close while FormClosable is false.
			base.OnFormClosing(e);

			// Handle FormClosable
			if (!formClosable)
			{
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Queues StartStop asynchronously on the tunnel ThreadForm's thread; TunnelInstance must
		/// not be null.
		/// </summary>
		private void InvokeLicenceThread(bool b)
		{
			ShowLicenceDialogDelegate startStop = StartStop;
			Globals.TunnelInstance.ThreadForm.BeginInvoke(startStop, new object[] { b });
		}

		/// <summary>
		/// With show true, the dialog is created and ShowDialog blocks that thread's call; with
		/// false, the dialog is disposed unless it is already disposing, and the field is cleared.
		/// </summary>
		private void StartStop(bool show)
		{
			if (show)
			{
				licenceDialog = new HiddenToolWindow();
				licenceDialog.ShowDialog();
				return;
			}

			if (licenceDialog != null)
			{
				if (!licenceDialog.Disposing)
				{
					licenceDialog.Dispose();
				}
			}

			licenceDialog = null;
		}

		private delegate void ShowLicenceDialogDelegate(bool value);
	}
}

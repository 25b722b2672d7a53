/*
 * A Windows Forms base form whose placement, messages, keys and closing change with the
 * process-wide switches in Globals: DesignModeFlag, RunningPartValue, HostedInVfp, IsMajuroFlag,
 * StyleName and the tunnel objects. The constructor stores a position key (prefUserName) and a
 * unique instance name. OnLoad places the form by re-parenting, centring, restoring a saved
 * position or cascading it. OnShown hands FormIsFullInitialized to TimerOneShot, which sets
 * IsFullInitialized and raises FullInitialized; OnFormClosed saves the position and notifies the
 * host. While the form is open, modal forms are clamped inside the host screen window, and OnKeyUp
 * turns key releases into map lookups or command strings sent through the tunnel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using System.Runtime.InteropServices;

using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;

namespace RennoRio._BaseClasses {
	public partial class BaseForm : DevComponents.DotNetBar.Metro.MetroForm {
		/// <summary>
		/// The WM_MOUSEACTIVATE message is sent when the cursor is in an 
		/// inactive window and the user presses a mouse button.
		/// </summary>
		private const int WM_MOUSEACTIVATE = 0x0021;

		/// <summary>
		/// Answer to WM_MOUSEACTIVATE: does not activate the window and 
		/// discards the mouse message.
		/// </summary>
		private const int MA_NOACTIVATEANDEAT = 4;

		/// <summary>
		/// The WM_NCMOUSEMOVE message is posted when the cursor is moved 
		/// within the nonclient area of the window.
		/// </summary>
		private const int WM_NCMOUSEMOVE = 0xA0;

		/// <summary>
		/// Hit test value: the cursor is in a title bar.
		/// </summary>
		private const int HTCAPTION = 2;

		/// <summary>
		/// The SC_CLOSE command value closes the window.
		/// </summary>
		const int SC_CLOSE = 0xF060;

		/// <summary>
		/// Enables the menu item.
		/// </summary>
		const int MF_ENABLED = 0;

		/// <summary>
		/// Disables and grays the menu item.
		/// </summary>
		const int MF_GRAYED = 1;

		/// <summary>
		/// With bRevert false this returns the form's window menu. FormClosable passes it to
		/// EnableMenuItem to grey or re-enable the SC_CLOSE item.
		/// </summary>
		[DllImport("user32.dll")]
		private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

		/// <summary>
		/// Enable or disable a SysMenu
		/// </summary>
		[DllImport("user32.dll")]
		private static extern int EnableMenuItem(IntPtr hMenu, int uIDEnableItem, int uEnable);

		#region Constructors

		/// <summary>
		/// No position key is passed, so OnLoad centres the form instead of restoring a saved
		/// position, and OnFormClosed saves nothing.
		/// </summary>
		public BaseForm() : this(null, false) {
		}

		public BaseForm(string prefUserFormName) : this(prefUserFormName, false) {
		}

		/// <summary>
		/// prefUserFormName names the saved position of the form (null: none); with
		/// resizeFormToCenterOnClassName the saved size is not applied.
		/// </summary>
		public BaseForm(string prefUserFormName, bool resizeFormToCenterOnClassName) {
			// Built before the design-mode return, so every instance gets a name. String
			// concatenation turns a null key into an empty string, so the result is " ~" followed
			// by the GUID. OnLoad copies this into Name and counts forms whose Name starts with
			// the key plus " ~"; OnMove uses it to skip refreshing this form.
			formInstanceName = prefUserFormName + " ~" + MercatorApi.Api.GetGuid();
			if (Globals.DesignModeFlag) {
				return;
			}
			// Manual placement makes Windows keep the Location that OnLoad assigns from the saved
			// preferences, instead of choosing a default position.
			if (prefUserFormName != null) {
				StartPosition = FormStartPosition.Manual;
			}
			// The wait cursor stays until FormIsFullInitialized resets it after the form has been
			// shown.
			Cursor.Current = Cursors.WaitCursor;
			prefUserName = prefUserFormName;
			isResizeFormToCenterOnClassName = resizeFormToCenterOnClassName;
			KeyPreview = true;
			ShowInTaskbar = false;
			// Only forms whose runtime type is public are announced to the main instance.
			if (Globals.MainInstance != null && GetType().IsPublic) {
				Globals.MainInstance.RaiseBaseFormCreating(this);
			}
		}

		#endregion
		#region DoNotCloseInFerme

		private bool doNotCloseInFerme = false;
		/// <summary>
		/// If true, this form will not be closed from VFP when calling Mercator.Ferme method
		/// </summary>
		[System.ComponentModel.DefaultValue(false)]
		public bool DoNotCloseInFerme {
			get { return doNotCloseInFerme; }
			set { doNotCloseInFerme = value; }
		}

		#endregion
		#region ShowMaxMinButtonIfModal

		/// <summary>
		/// Besides the min/max buttons, true also turns off several other steps: the clamping in
		/// OnLocationChanged and OnResize, the resize and recentre of modal forms in OnLoad, and
		/// the saving of the position in OnFormClosed.
		/// </summary>
		private bool isShowMaxMinButtonIfModal = false;
		/// <summary>
		/// if false, Minimize and maximise button are disabled on this form if opened modal
		/// </summary>
		[System.ComponentModel.DefaultValue(false)]
		public bool ShowMaxMinButtonIfModal {
			get { return isShowMaxMinButtonIfModal; }
			set { isShowMaxMinButtonIfModal = value; }
		}

		#endregion
		#region HideLicenceMetro

		/// <summary>
		/// When true, OnLoad and OnShown do not assign LicenceName in the FREE or TEST style.
		/// </summary>
		private bool isHideLicenceMetro = false;
		/// <summary>
		/// if true, Metro licence is not activate on this form
		/// </summary>
		[System.ComponentModel.DefaultValue(false)]
		public bool HideLicenceMetro {
			get { return isHideLicenceMetro; }
			set { isHideLicenceMetro = value; }
		}

		#endregion
		#region Locals

		private TouchableControls touchableControls1 = new TouchableControls();

		internal TouchableControls TouchControls {
			get { return touchableControls1; }
		}

		#region IsFullInitialized

		/// <summary>
		/// Stays false until the TimerOneShot started in OnShown fires. Until then OnKeyUp returns
		/// at once, so keys released during loading are neither forwarded nor passed to the base
		/// class.
		/// </summary>
		internal bool fullInitialized = false;
		public bool IsFullInitialized { get { return fullInitialized; } }

		#endregion

		/// <summary>
		/// A key with a leading space is not restored in OnLoad. The space is removed in
		/// FormIsFullInitialized, so OnFormClosed still saves under the trimmed key. The
		/// virtual-touch branch sets this to null, which turns saving off.
		/// </summary>
		internal string prefUserName = null;
		private bool isResizeFormToCenterOnClassName = false;
		/// <summary>
		/// The number of other visible instances opened with the same key. Each one moves this form
		/// 10 pixels further right and down.
		/// </summary>
		private int SameFormToCenterOnClassNameIndex = 0;
		/// <summary>
		/// Set by OnControlAdded. If several BleuPro controls are added directly to the form, only
		/// the last one is kept.
		/// </summary>
		private RennoRio.BoutonsPro.BleuPro LicenceBouton;				// Le bouton DevelopMentLicence
		internal string formInstanceName;
		private bool inCenterFormOnScreen = false;
		/// <summary>
		/// The active form captured by ShowDialog. OnLoad centres over its rectangle once and then
		/// clears it.
		/// </summary>
		private Form _BaseForm;

		/// <summary>
		/// One-shot guards. They are set just before this class moves or resizes the form itself,
		/// so that the nested OnLocationChanged or OnResize call passes straight through. That
		/// nested call also resets the guard.
		/// </summary>
		protected bool ignore_OnLocationChanged = false;
		protected bool ignore_OnResize = false;

		#endregion

		#region WndProc and license tooltip

		private System.Windows.Forms.ToolTip toolTipLicenceMetro;
		private System.Windows.Forms.Timer timerPourToolTipMetro;

		/// <summary>
		/// Stays true from the moment the tooltip is shown until the timer ticks. This stops the
		/// tooltip from being shown again on every caption mouse move.
		/// </summary>
		private bool inShowToolTip = false;
		/// <summary>
		/// Makes the first-activation work in OnActivated run once per form. Because the
		/// IsMajuroFlag branch sets it first, Majuro modal forms never send the DotnetHwnd
		/// notification.
		/// </summary>
		private bool dotNetFormForeGroundFirst = false;

		/// <summary>
		/// KeyData values that OnKeyUp hands to the base class instead of forwarding. Both
		/// forwarding paths enumerate it, so it must be non-null before keys reach them.
		/// </summary>
		protected List<Keys> keysNotToBeForwardedToVfp;

		private Dialogs2.HiddenToolWindow dotNetFormMediaInfo;

		/// <summary>
		/// For modal forms with HostedInVfp, keeps the form inside the host screen rectangle shrunk
		/// by 10 pixels on each side. For example, with a host rectangle of (0,0,800,600) the inner
		/// rectangle is (10,10,780,580). A form at Left 5 moves to x 10. A form at Left 700 and
		/// Width 200 ends at 900, past 790, so it moves to x 590.
		/// </summary>
		protected override void OnLocationChanged(EventArgs e) {
			if (Globals.DesignModeFlag) {
				base.OnLocationChanged(e);
				return;
			}
			// This path covers forms that are not clamped, and it also consumes the guard after
			// the corrective Location assignment below.
			if (ignore_OnLocationChanged || !Modal || isShowMaxMinButtonIfModal || !Globals.HostedInVfp) {
				ignore_OnLocationChanged = false;
				base.OnLocationChanged(e);
				RefreshChildForms();
				return;
			}
			if (Globals.ScreenHandle != IntPtr.Zero) {
				Rectangle r = MercatorWM.WMdll.GetWindowRectangle(Globals.ScreenHandle);
				r.Inflate(-10, -10);
				if (!r.Contains(new Rectangle(Location, Size))) {
					int x = Left;
					// The left edge is checked first. A form wider than the inner rectangle is
					// therefore aligned on its left edge, and its right side stays outside.
					if (Left < r.Left) {
						x = r.Left;
					}
					else {
						if ((Left + Width) > r.Left + r.Width) {
							x = r.Left + r.Width - Width;
						}
					}
					int y = Top;
					if (Top < r.Top) {
						y = r.Top;
					}
					else {
						if ((Top + Height) > r.Top + r.Height) {
							y = r.Top + r.Height - Height;
						}
					}
					// The guard must be set before Location is assigned, because the assignment
					// calls this method again and would otherwise clamp a second time.
					this.ignore_OnLocationChanged = true;
					this.Location = new Point(x, y);
				}
			}
			base.OnLocationChanged(e);
		}

		/// <summary>
		/// Works like OnLocationChanged, but it shrinks the form instead of moving it, and only the
		/// right and bottom edges are handled. For example, with the inner right edge at 790, Left
		/// 600 and Width 300, the width becomes 190. This check depends on TunnelInstance instead
		/// of HostedInVfp.
		/// </summary>
		protected override void OnResize(EventArgs e) {
			if (Globals.DesignModeFlag) {
				base.OnResize(e);
				return;
			}
			// This runs before any early return, so the licence button is redrawn on every resize
			// while HostedInVfp is set.
			if (LicenceBouton != null) {
				if (Globals.HostedInVfp) {
					LicenceBouton.Refresh();
				}
			}
			if (ignore_OnResize || !Modal || isShowMaxMinButtonIfModal || Globals.TunnelInstance == null) {
				this.ignore_OnResize = false;
				base.OnResize(e);
				return;
			}
			if (Globals.ScreenHandle != IntPtr.Zero) {
				Rectangle r = MercatorWM.WMdll.GetWindowRectangle(Globals.ScreenHandle);
				r.Inflate(-10, -10);
				if (!r.Contains(new Rectangle(Location, Size))) {
					int w = Width;
					if ((Left + Width) > r.Left + r.Width) {
						w = r.Left + r.Width - Left;
					}
					int h = Height;
					if ((Top + Height) > r.Top + r.Height) {
						h = r.Top + r.Height - Top;
					}
					this.ignore_OnResize = true;
					this.Size = new Size(w, h);
				}
			}
			base.OnResize(e);
		}

		/// <summary>
		/// Non-modal hosted forms re-run RefreshChildForms when the user finishes a resize drag.
		/// </summary>
		protected override void OnResizeEnd(EventArgs e) {
			base.OnResizeEnd(e);
			if (Globals.HostedInVfp) {
				if (!Modal) {
					if (!Globals.DesignModeFlag) {
						RefreshChildForms();
					}
				}
			}
		}

		private void RefreshChildForms() {
			List<MercatorWM.ChildWindowStruct> childs = MercatorWM.WMdll.ListChildWindow(Globals.ScreenHandle);
		}

		/// <summary>
		/// Messages go through three stages. First, a caption-hover licence tooltip for
		/// IsMajuroFlag outside the FREE and TEST styles. Second, blocked mouse activation of
		/// non-modal forms while the host is busy. Third, modal forms receive each message through
		/// MercatorWMreceiver.
		/// </summary>
		protected override void WndProc(ref Message m) {
			// In design mode, or when the running part is not Mercator, every message gets default
			// processing.
			if (Globals.DesignModeFlag || Globals.RunningPartValue != RunningPartEnum.Mercator) {
				base.WndProc(ref m);
				return;
			}
			if (Globals.IsMajuroFlag) {
				if (Globals.StyleName != "FREE" && Globals.StyleName != "TEST") {
					if (!Modal || base.ForceLicenceTooltipIfModal) {
						if (!inShowToolTip) {
							// Only forms with a normal caption bar get the tooltip. Borderless
							// forms and tool windows are excluded.
							if (this.FormBorderStyle != System.Windows.Forms.FormBorderStyle.None
								&& this.FormBorderStyle != System.Windows.Forms.FormBorderStyle.FixedToolWindow
								&& this.FormBorderStyle != System.Windows.Forms.FormBorderStyle.SizableToolWindow) {
								if (m.Msg == WM_NCMOUSEMOVE) {
									if (m.WParam == new IntPtr(HTCAPTION)) {
										if (this.PointToClient(System.Windows.Forms.Cursor.Position).X < (this.Width - WM_NCMOUSEMOVE)) {
											// The tooltip and its timer are created once, on the
											// first caption hover, and only when the main form's
											// NomUtilText is not empty. If that text is empty,
											// nothing is shown and creation is tried again on the
											// next hover.
											if (toolTipLicenceMetro == null) {
												if (Globals.StarterMainFormInstance != null) {
													if (Globals.StarterMainFormInstance.NomUtilText != "") {
														toolTipLicenceMetro = new System.Windows.Forms.ToolTip();
														toolTipLicenceMetro.UseFading = true;
														toolTipLicenceMetro.Tag = Globals.StarterMainFormInstance.NomUtilText;
														timerPourToolTipMetro = new System.Windows.Forms.Timer();
														// The flag is reset after 1200 ms. That is longer
														// than the 1000 ms the tooltip stays visible, so one
														// hover shows it at most once in that time.
														timerPourToolTipMetro.Interval = 1200;
														timerPourToolTipMetro.Enabled = false;
														timerPourToolTipMetro.Tick += timerPourToolTipMetro_Tick;
													}
												}
											}
											if (toolTipLicenceMetro != null) {
												// The text stored in Tag is shown at client offset
												// (25,25) for 1000 ms. The message then still gets
												// default processing below.
												toolTipLicenceMetro.Show(toolTipLicenceMetro.Tag.ToString(), this, new Point(25, 25), 1000);
												inShowToolTip = true;
												timerPourToolTipMetro.Enabled = true;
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
			if (!Modal) {
				// A click on a non-modal form that is not the active window, made while
				// ModalVfpBusyFlag is set and a tunnel object exists, is answered with
				// MA_NOACTIVATEANDEAT. The form stays inactive and the click is discarded.
				if (m.Msg == WM_MOUSEACTIVATE) {
					if (Globals.TunnelObject != null) {
						if (MercatorWM.WMdll.GetActiveWindow() != this.Handle) {
							if (Globals.ModalVfpBusyFlag) {
								m.Result = new IntPtr(MA_NOACTIVATEANDEAT);
								return;
							}
						}
					}
				}
				base.WndProc(ref m);
				return;
			}
			// For a modal form, base.WndProc runs only when the receiver returns "DLG EXIT
			// CANCEL". The result "DLG NORMAL" restores the window state, and any other result
			// returns without default processing.
			MercatorWM.MercatorWMreceiver receiver = new MercatorWM.MercatorWMreceiver();
			string myaction = receiver.Receive(ref m);
			if (myaction != "DLG EXIT CANCEL") {
				if (myaction == "DLG NORMAL") {
					this.WindowState = FormWindowState.Normal;
					return;
				}
				return;
			}
			base.WndProc(ref m);
		}

		/// <summary>
		/// Re-arms the caption tooltip and stops the timer until the next hover shows it again.
		/// </summary>
		private void timerPourToolTipMetro_Tick(object sender, EventArgs e) {
			inShowToolTip = false;
			timerPourToolTipMetro.Enabled = false;
		}

		#endregion
		#region OnLoad

		/// <summary>
		/// Called when form is loaded
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLoad(EventArgs e) {
			// In design mode the method returns before base.OnLoad, so Load handlers are not
			// raised in the designer.
			if (Globals.DesignModeFlag) {
				return;
			}
			if (Globals.IsMajuroFlag) {
				if (Globals.StyleName == "FREE" || Globals.StyleName == "TEST") {
					if (!HideLicenceMetro) {
						this.LicenceName = Globals.NomUtilValue;
					}
				}
			}
			base.OnLoad(e);
			// Other running parts without IsMajuroFlag only forward the event to
			// GenericEventHandlerValue. None of the placement below runs for them.
			if (Globals.RunningPartValue != RunningPartEnum.Mercator && !Globals.IsMajuroFlag) {
				if (Globals.GenericEventHandlerValue != null) {
					Globals.GenericEventHandlerValue(this, e);
				}
				return;
			}
			// Turns off clamping while the form is being placed. It is turned back on at the end
			// of this method.
			ignore_OnLocationChanged = true;
			if (Globals.ScreenHandle != IntPtr.Zero) {
				// Non-modal forms become child windows of the host screen window, but only outside
				// the IsMajuroFlag mode.
				if (Modal == false && !Globals.IsMajuroFlag) {
					IntPtr iRes = MercatorWM.WMdll.SetParent(this.Handle, Globals.ScreenHandle);
				}
			}
			// Placement is chosen in this order: the form captured by ShowDialog; the host screen
			// when there is no key; the Hublot of the Majuro main form; the Hublot on a virtual
			// touch device; a saved position or centring, followed by cascading.
			if (_BaseForm != null) {
				_Divers.CenterFormOnScreen(this, new Rectangle(_BaseForm.Location, _BaseForm.Size));
				_BaseForm = null;
			}
			else {
				// Si l'on a défini ou non l'appel win32 qui crée une fenêtre owner, il faut centrer sur la fenêtre owner
				if (prefUserName == null && Globals.ScreenHandle != IntPtr.Zero) {
					// Without a key, the form is centred on the host screen window. The last
					// argument is true only for non-modal forms.
					_Divers.CenterFormOnScreen(this, MercatorWM.WMdll.GetWindowRectangle(Globals.ScreenHandle), Globals.ScreenHandle != IntPtr.Zero && !Modal);
				} 
				else {
					if (prefUserName == null && Globals.IsMajuroFlag && Globals.StarterMainFormInstance != null) {
						_Divers.CenterFormOnScreen(this, new Rectangle(Globals.StarterMainFormInstance.PointToScreen(Globals.StarterMainFormInstance.Hublot.Location), Globals.StarterMainFormInstance.Hublot.Size), !Modal);
					} 
					else {
						// On a virtual touch device, a form with a key covers the Hublot and
						// follows it when the Hublot resizes. Its key is cleared, so no position
						// is saved, and it gets a fixed border without minimise or maximise
						// buttons.
						if (prefUserName != null && !prefUserName.StartsWith(" ") && Globals.IsVirtualTouchDevice) {
							Location = Globals.StarterMainForm.PointToScreen(Globals.StarterMainForm.Hublot.Location);
							if (!isResizeFormToCenterOnClassName) {
								Size = Globals.StarterMainForm.Hublot.Size;
							}
							prefUserName = null;
							Globals.StarterMainForm.Hublot.Resize += Hublot_Resize;
							MinimizeBox = false;
							MaximizeBox = false;
							FormBorderStyle = FormBorderStyle.FixedSingle;
						}
						else {
							if (prefUserName != null) {
								if (!prefUserName.StartsWith(" ")) {
									Rectangle ownerrect = MercatorWM.WMdll.GetWindowRectangle(Globals.ScreenHandle);
									// Name gets the unique instance name, so the scan below can
									// tell this form apart from other instances with the same key.
									Name = this.formInstanceName;
									// A null result means no saved position is available, and the
									// form is centred on the owner rectangle instead.
									// isResizeFormToCenterOnClassName keeps the designed size and
									// restores only the location.
									MercatorApi.RetPrefUserOpen _PrefUserOpen = MercatorApi.Api.PrefUserOpen(Globals.RepDataValue, Globals.UserIdValue, prefUserName, Modal, ownerrect.Location);
									if (_PrefUserOpen != null) {
										Location = _PrefUserOpen.location;
										if (!isResizeFormToCenterOnClassName) {
											Size = _PrefUserOpen.size;
										}
									}
									else {
										_Divers.CenterFormOnScreen(this, ownerrect, Globals.ScreenHandle != IntPtr.Zero);
									}
									// Décalage des fenêtre avec le même class name 
									foreach (Form f in Application.OpenForms) {
										// Minimised instances do not count toward the cascade
										// offset.
										if (f.WindowState == FormWindowState.Minimized) {
											continue;
										}
										// Counts the other open forms whose Name starts with the
										// key plus " ~". For example, two matching instances give
										// an index of 2 and a 20-pixel offset.
										if (f.Name.StartsWith(prefUserName + " ~")) {
											if (f.Name != Name) {
												SameFormToCenterOnClassNameIndex++;
											}
										}
									}
									if (SameFormToCenterOnClassNameIndex > 0) {
										// The owner rectangle's origin is subtracted from the
										// current position before the offset is added. For
										// example, with the owner at (100,50), the form at
										// (300,200) and an index of 1, the result is (210,160).
										this.Location = new Point(-ownerrect.X + this.Left + (SameFormToCenterOnClassNameIndex * 10), -ownerrect.Y + this.Top + (SameFormToCenterOnClassNameIndex * 10));
									}
								}
							}
						}
					}
				}
			}

			// Pour toujours centrer sur la fenêtre vfp owner
            if (Modal) {
                // A hosted modal form that is not fully inside the host rectangle shrunk by 10
                // pixels is centred on the host screen. Unless it has a FixedDialog border, it is
                // first resized to its MinimumSize, or to 640x480 when no minimum is set.
                if (!isShowMaxMinButtonIfModal) {
                    if (Globals.HostedInVfp) {
                        if (this.WindowState != FormWindowState.Minimized) {
                            Rectangle r1 = MercatorWM.WMdll.GetWindowRectangle(this.Handle);
                            Rectangle r2 = MercatorWM.WMdll.GetWindowRectangle(Globals.ScreenHandle);
                            r2.Inflate(-10, -10);
                            if (!r2.Contains(r1)) {
                                if (this.FormBorderStyle != System.Windows.Forms.FormBorderStyle.FixedDialog) {
                                    if (this.MinimumSize.Width > 0 || this.MinimumSize.Height > 0) {
										Size = MinimumSize;
									} else {
										Size = new Size(640, 480);
									}
								}
								_Divers.CenterFormOnScreen(this, MercatorWM.WMdll.GetWindowRectangle(Globals.ScreenHandle), false);
							}
						}
					}
				}
			}
			// Modal forms lose the minimise and maximise buttons. When no minimum size was
			// designed, the current size becomes the minimum, so the user cannot shrink the form
			// below its opening size.
			if (Modal) {
                if (!isShowMaxMinButtonIfModal) {
                    MinimizeBox = false;
                    MaximizeBox = false;
                    if (MinimumSize.Width == 0 && MinimumSize.Height == 0) {
                        MinimumSize = this.Size;
                    }
                }
            }
			ignore_OnLocationChanged = false;
			// Under VirtualUI, non-modal forms get a 100x100 minimum, which replaces any minimum
			// they had before.
			if (Globals.VirtualUI != null) {
				if (!Modal) {
					MinimumSize = new Size(100, 100);
				}
			}
		}

		/// <summary>
		/// Handles Resize of the Hublot, subscribed in OnLoad. It moves the form back over the
		/// Hublot and, unless isResizeFormToCenterOnClassName is set, sizes the form to match.
		/// </summary>
		void Hublot_Resize(object sender, EventArgs e) {
			Location = Globals.StarterMainForm.PointToScreen(Globals.StarterMainForm.Hublot.Location);
			if (!isResizeFormToCenterOnClassName) {
				Size = Globals.StarterMainForm.Hublot.Size;
			}
			Invalidate();
		}

		#endregion
		#region OnControlAdded

		/// <summary>
		/// Save object LicenceBouton
		/// </summary>
		/// <param name="e"></param>
		protected override void OnControlAdded(ControlEventArgs e) {
			base.OnControlAdded(e);
			if (Globals.DesignModeFlag) {
				return;
			}
			// ControlAdded fires only for direct children of the form, so a BleuPro control inside
			// a container is not captured.
			if (e.Control is RennoRio.BoutonsPro.BleuPro) {
				LicenceBouton = (RennoRio.BoutonsPro.BleuPro)e.Control;
			}
		}

		#endregion
		#region FullInitialized event : on form is showed

		/// <summary>
		/// Called when form is shown
		/// </summary>
		/// <param name="e"></param>
		protected override void OnShown(EventArgs e) {
			// As in OnLoad, returning before base.OnShown means the Shown event is not raised in
			// design mode.
			if (Globals.DesignModeFlag) {
				return;
			}
			if (Globals.IsMajuroFlag) {
				if (Globals.StyleName == "FREE" || Globals.StyleName == "TEST") {
					if (!HideLicenceMetro) {
						this.LicenceName = Globals.NomUtilValue;
					}
				}
			}
			base.OnShown(e);
			// FormIsFullInitialized is handed to TimerOneShot instead of being called here. Until
			// it runs, IsFullInitialized stays false and OnKeyUp ignores keys.
			new TimerOneShot(FormIsFullInitialized);
		}

		/// <summary>
		/// Sets the flag first, so FullInitialized handlers already see IsFullInitialized as true.
		/// It also restores the cursor set in the constructor and removes a leading space from the
		/// key, so OnFormClosed saves under the plain key.
		/// </summary>
		private void FormIsFullInitialized(object sender, EventArgs e) {
			fullInitialized = true;
			Cursor.Current = System.Windows.Forms.Cursors.Default;
			if (prefUserName != null) {
				if (prefUserName.StartsWith(" ")) {
					prefUserName = prefUserName.Substring(1);
				}
			}
			if (FullInitialized != null) {
				FullInitialized(this, new EventArgs());
			}
		}

		#region Factory

		public event EventHandler FullInitialized;

		#endregion
		#endregion
		#region OnFormClosed
		
		/// <summary>
		/// A non-modal form records its handle as the last activated one on each activation. A
		/// modal form runs one-time work on its first activation: a z-order change for
		/// IsMajuroFlag, otherwise a message and host command when DotnetHwnd is set.
		/// </summary>
		protected override void OnActivated(EventArgs e) {
			base.OnActivated(e);
			if (!Modal) {
				Globals.LastActivatedHandleValue = this.Handle;
			}
			else {
				if (Globals.IsMajuroFlag) {
					if (!dotNetFormForeGroundFirst) {
						dotNetFormForeGroundFirst = true;
						new TimerOneShot(BringModalFormToTopMostEnd);
					}
				}
			}
			if (Globals.DotnetHwnd != IntPtr.Zero) {
				if (Modal && !dotNetFormForeGroundFirst) {
					dotNetFormForeGroundFirst = true;
					// The form handle is added to the text as a decimal number through
					// IntPtr.ToString.
					Globals.WmSenderInstance.SendUnicode(Globals.DotnetHwnd, "_SZEN.OFD=.F.,szenFormHwnd=" + this.Handle.ToString(), IntPtr.Zero);
					if (Globals.TunnelInstance != null) {
						// Host commands are sent only from the thread whose id matches
						// Globals.UIThreadId, and only while the host is not already processing.
						if (System.Threading.Thread.CurrentThread.ManagedThreadId == Globals.UIThreadId) {
							if (!Globals.ProcessingFlag) {
								// The command lines are joined with "\r" into one command string.
								// The three branches differ only in the argument passed to format.
								Globals.TunnelInstance.DoCmd("do case" +
				 "\r" + "case type([_ff]) <> 'O'" +
				 "\r" + "szenVfpForm.lock()" +
				 "\r" + "szenVfpForm.format('-CT')" +
				 "\r" + "return" +
				 "\r" + "" +
				 "\r" + "case _ff.oWin <> szenOldformWin or lower(_ff.Class) = 'observer_objet'" +
				 "\r" + "szenVfpForm.lock()" +
				 "\r" + "szenVfpForm.format('-CT')" +
				 "\r" + "else" +
				 "\r" + "szenVfpForm.lock()" +
				 "\r" + "szenVfpForm.format('C')" +
				 "\r" + "endcase");
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Called once through TimerOneShot. SWP_NOSIZE and SWP_NOMOVE keep the size and position,
		/// so only the z-order is changed. Any exception from the call is swallowed.
		/// </summary>
		private void BringModalFormToTopMostEnd(object sender, EventArgs e) {
			IntPtr HWND_TOPMOST = new System.IntPtr(0);
			try {
				bool res = MercatorWM.WMdll.SetWindowPos(this.Handle, HWND_TOPMOST, 0, 0, 0, 0, (uint)(MercatorWM.WMdll.SetWindowPosFlags.SWP_NOSIZE | MercatorWM.WMdll.SetWindowPosFlags.SWP_NOMOVE));
			}
			catch {
				;
			}
		}

		/// <summary>
		/// Only running parts other than Mercator, and only without IsMajuroFlag, forward painting
		/// to PaintHandler. The base painting always runs first.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint(e);
			if (Globals.DesignModeFlag) {
				return;
			}
			if (Globals.RunningPartValue != RunningPartEnum.Mercator && !Globals.IsMajuroFlag) {
				if (Globals.PaintHandler != null) {
					Globals.PaintHandler(this, e);
				}
				return;
			}
		}

		/// <summary>
		/// Other running parts only forward to FormClosedHandler. Otherwise, in this order: save
		/// the position, notify the host that a modal form closed, detach the licence button, and
		/// release the movable-controls registration.
		/// </summary>
		protected override void OnFormClosed(FormClosedEventArgs e) {
			base.OnFormClosed(e);
			if (Globals.DesignModeFlag) {
				return;
			}
			if (Globals.RunningPartValue != RunningPartEnum.Mercator && !Globals.IsMajuroFlag) {
				if (Globals.FormClosedHandler != null) {
					Globals.FormClosedHandler(this, e);
				}
				return;
			}
			if (prefUserName != null) {
				// The position is saved only for a visible form in the normal window state that
				// has not turned on ShowMaxMinButtonIfModal. This way a minimised or maximised
				// geometry is never stored.
				if (this.Visible && !isShowMaxMinButtonIfModal && this.WindowState == FormWindowState.Normal) {
					MercatorApi.Api.PrefUserSave(Globals.RepDataValue, Globals.UserIdValue, prefUserName, this.Location, this.Size, MercatorWM.WMdll.GetWindowLocation(Globals.ScreenHandle));
				}
			}
			if (Globals.DotnetHwnd != IntPtr.Zero) {
				if (Modal) {
					Globals.WmSenderInstance.SendUnicode(Globals.DotnetHwnd, "_SZEN.OFD=.t.", IntPtr.Zero);
					if (Globals.TunnelInstance != null) {
						if (System.Threading.Thread.CurrentThread.ManagedThreadId == Globals.UIThreadId) {
							if (!Globals.ProcessingFlag) {
								Globals.TunnelInstance.DoCmd("szenVfpForm.format('-C')");
							}
						}
					}
				}
			}
			if (inCenterFormOnScreen) {
				BeginCenterFormOnScreen(false);
			}
			// Detaching and clearing the button releases its handlers once the form has closed.
			if (LicenceBouton != null) {
				LicenceBouton.DetachHandlers();
				LicenceBouton = null;
			}
			// Only non-modal forms that implement IFormForMovableControls are released here.
			if (this is IFormForMovableControls) {
				if (!Modal) {
					MovableStatic.ReleaseIFormForMovableControls((IFormForMovableControls)this);
				}
			}
		}

		#endregion
		#region OnMove
		/// <summary>
		/// While this form is visible and HostedInVfp is set, every moving step redraws every other
		/// open BaseForm or BaseForm2007, told apart by instance name. Exceptions are swallowed, so
		/// a failed Refresh does not stop the move.
		/// </summary>
		protected override void OnMove(EventArgs e) {
			base.OnMove(e);
			if (Globals.DesignModeFlag) {
				return;
			}
			try {
				if (this.Visible) {
					if (Globals.HostedInVfp) {
						foreach (Form f in Application.OpenForms) {
							if (f is BaseForm && ((BaseForm)f).formInstanceName != formInstanceName) {
								f.Refresh();
							} else {
								if (f is BaseForm2007 && ((BaseForm2007)f).uniqueFormName != formInstanceName) {
									f.Refresh();
								}
							}
						}
					}
				}
			}
			catch {}
		}
		#endregion
		#region OnKeyUp

		/// <summary>
		/// Modal forms and forms that are not yet fully initialised return without calling
		/// base.OnKeyUp, so their KeyUp event is not raised at all.
		/// </summary>
		protected override void OnKeyUp(KeyEventArgs e) {
			if (Modal || !IsFullInitialized) {
				return;
			}
			// Arrow keys, Insert, Delete, PageUp and PageDown always go to the base class and are
			// never forwarded.
			if (e.KeyCode == System.Windows.Forms.Keys.Right || e.KeyCode == System.Windows.Forms.Keys.Left || e.KeyCode == System.Windows.Forms.Keys.Up || e.KeyCode == System.Windows.Forms.Keys.Down || e.KeyCode == System.Windows.Forms.Keys.Insert || e.KeyCode == System.Windows.Forms.Keys.Delete || e.KeyCode == System.Windows.Forms.Keys.Next || e.KeyCode == System.Windows.Forms.Keys.Prior) {
				base.OnKeyUp(e);
				return;
			}
			if (e.Control) {
				// Ctrl+W closes the form before any mapping is checked, whatever other modifiers
				// are held.
				if (e.KeyCode == System.Windows.Forms.Keys.W) {
					this.Close();
					return;
				}
			}
			if (Globals.IsMajuroFlag) {
				if (Globals.FunctionKeysMajuroMap != null) {
					// An exact KeyData match, modifiers included, in FunctionKeysMajuroMap runs
					// that entry and takes priority over all later routing.
					if (Globals.FunctionKeysMajuroMap.ContainsKey(e.KeyData)) {
						Globals.FunctionKeysMajuroMap[e.KeyData].Exec();
						return;
					}
				}
				foreach (Keys forbiddenKey in keysNotToBeForwardedToVfp) {
					if (e.KeyData == forbiddenKey) {
						base.OnKeyUp(e);
						return;
					}
				}
				// Modifiers equal to Keys.Control means Ctrl alone, so Ctrl+Shift combinations go
				// to the else branch. For example, Ctrl+S becomes "CtrlS" and F5 becomes "F5"
				// before the lookup in TouchesMajuroMap. When there is no match, the key reaches
				// base.OnKeyUp at the end of this block and is not forwarded.
				if (e.Modifiers == Keys.Control || e.KeyCode == Keys.F1 || e.KeyCode == Keys.F2 || e.KeyCode == Keys.F3 || e.KeyCode == Keys.F4 || e.KeyCode == Keys.F5 || e.KeyCode == Keys.F6 || e.KeyCode == Keys.F7 || e.KeyCode == Keys.F8 || e.KeyCode == Keys.F9 || e.KeyCode == Keys.F10 || e.KeyCode == Keys.F11 || e.KeyCode == Keys.F12 || e.KeyCode == Keys.F13 || e.KeyCode == Keys.F14 || e.KeyCode == Keys.F15 || e.KeyCode == Keys.F16 || e.KeyCode == Keys.F17 || e.KeyCode == Keys.F18 || e.KeyCode == Keys.F19 || e.KeyCode == Keys.F20) {
					DevComponents.DotNetBar.eShortcut sh = _Divers.ToShortcut((e.Modifiers == Keys.Control ? "Ctrl" : "") + e.KeyCode);
					if (sh != DevComponents.DotNetBar.eShortcut.None && Globals.TouchesMajuroMap.ContainsKey(sh)) {
						Globals.TouchesMajuroMap[sh].InvokeByCode();
						return;
					}
				}
				else {
					// Reached by keys such as Ctrl+Shift+X, or Alt plus a key. Alt+Tab, Alt with
					// the Control key and Alt+PrintScreen are not forwarded to the main form.
					if ((e.Control && !e.Alt) || (e.Alt && !e.Control && e.KeyCode != Keys.Tab && e.KeyCode != Keys.ControlKey && e.KeyCode != Keys.Snapshot)) {
						// Forward Hotkey Ctrl+Key and Hotkey Alt +key
						Globals.StarterMainFormInstance.ProcessKeyFromBaseForm(e);
						base.OnKeyUp(e);
						return;
					}
				}
				base.OnKeyUp(e);
				return;
			}
			if (Globals.TunnelInstance != null) {
				if (Globals.KeysStringMap != null) {
					if (Globals.KeysStringMap.ContainsKey(e.KeyCode)) {
						// KeysStringMap is looked up by KeyCode alone, so a mapped key is sent
						// whatever modifiers are held. UseBeginInvoke is set before each DoCmd in
						// this method.
						Globals.TunnelInstance.UseBeginInvoke = true;
						Globals.TunnelInstance.DoCmd(Globals.KeysStringMap[e.KeyCode]);
						base.OnKeyUp(e);
						return;
					}
				}
				foreach (Keys forbiddenKey in keysNotToBeForwardedToVfp) {
					if (e.KeyData == forbiddenKey) {
						base.OnKeyUp(e);
						return;
					}
				}
				if (e.Control) {
					if (!e.Alt) {
						Globals.TunnelInstance.UseBeginInvoke = true;
						// Ctrl without Alt sends the key name with "C". For example, Ctrl+S sends
						// ShortcutFromForm("C","S",this.activeform.hwnd). Ctrl+Alt is neither this
						// case nor the Alt case, so it falls through to the function-key checks.
						Globals.TunnelInstance.DoCmd("_screen.formset.theclass.ShortcutFromForm(" + '\"' + 'C' + '\"' + "," + '\"' + e.KeyCode.ToString() + '\"' + ",this.activeform.hwnd)");
						return;
					}
				}
				if (e.Alt && !e.Control) {
					if (e.KeyCode == Keys.Tab || e.KeyCode == Keys.ControlKey || e.KeyCode == Keys.Snapshot) {
						// Ne pas faire suivre ces hotkey à vfp ci dessous
					}
					else {
						Globals.TunnelInstance.UseBeginInvoke = true;
						Globals.TunnelInstance.DoCmd("_screen.formset.theclass.ShortcutFromForm(" + '\"' + 'A' + '\"' + "," + '\"' + e.KeyCode.ToString() + '\"' + ",this.activeform.hwnd)");
						return;
					}
				}
				// F1 to F20 each send the same command with only the key number changed. A key
				// added here should follow the same pattern and return afterwards, or it would
				// also reach base.OnKeyUp.
				if (e.KeyCode == Keys.F1) {
					Globals.TunnelInstance.UseBeginInvoke = true;
					Globals.TunnelInstance.DoCmd("_screen.formset.theclass.ShortcutFromForm(" + '\"' + 'F' + '\"' + "+'1','_SCREEN.activeform.activecontrol','_SCREEN.activeform','0','0')" + "," + "this.activeform.hwnd)");
					return;
				}
				if (e.KeyCode == Keys.F2) {
					Globals.TunnelInstance.UseBeginInvoke = true;
					Globals.TunnelInstance.DoCmd("_screen.formset.theclass.ShortcutFromForm(" + '\"' + 'F' + '\"' + "+'2','_SCREEN.activeform.activecontrol','_SCREEN.activeform','0','0')" + "," + "this.activeform.hwnd)");
					return;
				}
				if (e.KeyCode == Keys.F3) {
					Globals.TunnelInstance.UseBeginInvoke = true;
					Globals.TunnelInstance.DoCmd("_screen.formset.theclass.ShortcutFromForm(" + '\"' + 'F' + '\"' + "+'3','_SCREEN.activeform.activecontrol','_SCREEN.activeform','0','0')" + "," + "this.activeform.hwnd)");
					return;
				}
				if (e.KeyCode == Keys.F4) {
					Globals.TunnelInstance.UseBeginInvoke = true;
					Globals.TunnelInstance.DoCmd("_screen.formset.theclass.ShortcutFromForm(" + '\"' + 'F' + '\"' + "+'4','_SCREEN.activeform.activecontrol','_SCREEN.activeform','0','0')" + "," + "this.activeform.hwnd)");
					return;
				}
				if (e.KeyCode == Keys.F5) {
					Globals.TunnelInstance.UseBeginInvoke = true;
					Globals.TunnelInstance.DoCmd("_screen.formset.theclass.ShortcutFromForm(" + '\"' + 'F' + '\"' + "+'5','_SCREEN.activeform.activecontrol','_SCREEN.activeform','0','0')" + "," + "this.activeform.hwnd)");
					return;
				}
				if (e.KeyCode == Keys.F6) {
					Globals.TunnelInstance.UseBeginInvoke = true;
					Globals.TunnelInstance.DoCmd("_screen.formset.theclass.ShortcutFromForm(" + '\"' + 'F' + '\"' + "+'6','_SCREEN.activeform.activecontrol','_SCREEN.activeform','0','0')" + "," + "this.activeform.hwnd)");
					return;
				}
				if (e.KeyCode == Keys.F7) {
					Globals.TunnelInstance.UseBeginInvoke = true;
					Globals.TunnelInstance.DoCmd("_screen.formset.theclass.ShortcutFromForm(" + '\"' + 'F' + '\"' + "+'7','_SCREEN.activeform.activecontrol','_SCREEN.activeform','0','0')" + "," + "this.activeform.hwnd)");
					return;
				}
				if (e.KeyCode == Keys.F8) {
					Globals.TunnelInstance.UseBeginInvoke = true;
					Globals.TunnelInstance.DoCmd("_screen.formset.theclass.ShortcutFromForm(" + '\"' + 'F' + '\"' + "+'8','_SCREEN.activeform.activecontrol','_SCREEN.activeform','0','0')" + "," + "this.activeform.hwnd)");
					return;
				}
				if (e.KeyCode == Keys.F9) {
					Globals.TunnelInstance.UseBeginInvoke = true;
					Globals.TunnelInstance.DoCmd("_screen.formset.theclass.ShortcutFromForm(" + '\"' + 'F' + '\"' + "+'9','_SCREEN.activeform.activecontrol','_SCREEN.activeform','0','0')" + "," + "this.activeform.hwnd)");
					return;
				}
				if (e.KeyCode == Keys.F10) {
					Globals.TunnelInstance.UseBeginInvoke = true;
					Globals.TunnelInstance.DoCmd("_screen.formset.theclass.ShortcutFromForm(" + '\"' + 'F' + '\"' + "+'10','_SCREEN.activeform.activecontrol','_SCREEN.activeform','0','0')" + "," + "this.activeform.hwnd)");
					return;
				}
				if (e.KeyCode == Keys.F11) {
					Globals.TunnelInstance.UseBeginInvoke = true;
					Globals.TunnelInstance.DoCmd("_screen.formset.theclass.ShortcutFromForm(" + '\"' + 'F' + '\"' + "+'11','_SCREEN.activeform.activecontrol','_SCREEN.activeform','0','0')" + "," + "this.activeform.hwnd)");
					return;
				}
				if (e.KeyCode == Keys.F12) {
					Globals.TunnelInstance.UseBeginInvoke = true;
					Globals.TunnelInstance.DoCmd("_screen.formset.theclass.ShortcutFromForm(" + '\"' + 'F' + '\"' + "+'12','_SCREEN.activeform.activecontrol','_SCREEN.activeform','0','0')" + "," + "this.activeform.hwnd)");
					return;
				}
				if (e.KeyCode == Keys.F13) {
					Globals.TunnelInstance.UseBeginInvoke = true;
					Globals.TunnelInstance.DoCmd("_screen.formset.theclass.ShortcutFromForm(" + '\"' + 'F' + '\"' + "+'13','_SCREEN.activeform.activecontrol','_SCREEN.activeform','0','0')" + "," + "this.activeform.hwnd)");
					return;
				}
				if (e.KeyCode == Keys.F14) {
					Globals.TunnelInstance.UseBeginInvoke = true;
					Globals.TunnelInstance.DoCmd("_screen.formset.theclass.ShortcutFromForm(" + '\"' + 'F' + '\"' + "+'14','_SCREEN.activeform.activecontrol','_SCREEN.activeform','0','0')" + "," + "this.activeform.hwnd)");
					return;
				}
				if (e.KeyCode == Keys.F15) {
					Globals.TunnelInstance.UseBeginInvoke = true;
					Globals.TunnelInstance.DoCmd("_screen.formset.theclass.ShortcutFromForm(" + '\"' + 'F' + '\"' + "+'15','_SCREEN.activeform.activecontrol','_SCREEN.activeform','0','0')" + "," + "this.activeform.hwnd)");
					return;
				}
				if (e.KeyCode == Keys.F16) {
					Globals.TunnelInstance.UseBeginInvoke = true;
					Globals.TunnelInstance.DoCmd("_screen.formset.theclass.ShortcutFromForm(" + '\"' + 'F' + '\"' + "+'16','_SCREEN.activeform.activecontrol','_SCREEN.activeform','0','0')" + "," + "this.activeform.hwnd)");
					return;
				}
				if (e.KeyCode == Keys.F17) {
					Globals.TunnelInstance.UseBeginInvoke = true;
					Globals.TunnelInstance.DoCmd("_screen.formset.theclass.ShortcutFromForm(" + '\"' + 'F' + '\"' + "+'17','_SCREEN.activeform.activecontrol','_SCREEN.activeform','0','0')" + "," + "this.activeform.hwnd)");
					return;
				}
				if (e.KeyCode == Keys.F18) {
					Globals.TunnelInstance.UseBeginInvoke = true;
					Globals.TunnelInstance.DoCmd("_screen.formset.theclass.ShortcutFromForm(" + '\"' + 'F' + '\"' + "+'18','_SCREEN.activeform.activecontrol','_SCREEN.activeform','0','0')" + "," + "this.activeform.hwnd)");
					return;
				}
				if (e.KeyCode == Keys.F19) {
					Globals.TunnelInstance.UseBeginInvoke = true;
					Globals.TunnelInstance.DoCmd("_screen.formset.theclass.ShortcutFromForm(" + '\"' + 'F' + '\"' + "+'19','_SCREEN.activeform.activecontrol','_SCREEN.activeform','0','0')" + "," + "this.activeform.hwnd)");
					return;
				}
				if (e.KeyCode == Keys.F20) {
					Globals.TunnelInstance.UseBeginInvoke = true;
					Globals.TunnelInstance.DoCmd("_screen.formset.theclass.ShortcutFromForm(" + '\"' + 'F' + '\"' + "+'20','_SCREEN.activeform.activecontrol','_SCREEN.activeform','0','0')" + "," + "this.activeform.hwnd)");
					return;
				}
			}
			// Reached when there is no tunnel, or when none of the rules above matched, for
			// example a plain letter key.
			base.OnKeyUp(e);
		}

		#endregion
		#region Show()

		/// <summary>
		/// This hides Form.Show instead of overriding it, so a call made through a Form or Control
		/// reference runs the base Show and skips this routing. With IsMajuroFlag a non-modal form
		/// is owned by the main form; with HostedInVfp it is shown through ShowOnUiThread.
		/// </summary>
		public void Show() {
			if (Globals.IsMajuroFlag) {
				if (!Modal && !Globals.DesignModeFlag) {
					Owner = (Form) Globals.StarterMainFormInstance;
				}
			}
			if (Globals.HostedInVfp && !Globals.DesignModeFlag) {
				RennoRio.ComInteropSharedThead.Tools.Instance.ShowOnUiThread(this, null);
			} else {
				base.Show();
			}
		}

		/// <summary>
		/// Same routing as Show(). When no owner is given and HostedInVfp is not set, it falls back
		/// to the plain Show.
		/// </summary>
		public void Show(IWin32Window owner) {
			if (Globals.IsMajuroFlag) {
				if (!Modal && !Globals.DesignModeFlag) {
					Owner = (Form) Globals.StarterMainFormInstance;
				}
			}
			if (Globals.HostedInVfp && !Globals.DesignModeFlag) {
				RennoRio.ComInteropSharedThead.Tools.Instance.ShowOnUiThread(this, owner);
			} else {
				if (owner != null) {
					base.Show(owner);
				} else {
					base.Show();
				}
			}
		}

		#endregion
		#region ShowDialog

		/// <summary>
		/// When HostedInVfp is not set, the dialog is centred over the active form, and that form
		/// is recorded for OnLoad, only if all of these hold. The active form is not a toast and is
		/// on the calling thread. This form has no key and is not the main form type. The active
		/// form's type name does not start with "Window". The active form is at least as large as
		/// this one. For example, an 800x600 active form takes a 400x300 dialog, but a 900x300
		/// dialog is shown without a parent.
		/// </summary>
		public new DialogResult ShowDialog() {
			if (!Globals.HostedInVfp) {
				Form f = Form.ActiveForm;
				if (f != null) {
					if (!(f is Dialogs2.ToastBalloon2)) {
						if (!(f is Dialogs2.ToastBalloon)) {
							if (!f.InvokeRequired) {
								if (string.IsNullOrEmpty(prefUserName)) {
									if (this.GetType().FullName != "Mercator.MercatorMainForm") {
										/* fct WpfAccounting Presentation.dll not resizing parent modal window */
										if (!f.GetType().Name.StartsWith("Window")) {
											if (f.Width >= Width && f.Height >= Height) {
												_BaseForm = f;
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
			}
			return base.ShowDialog();
		}

		/// <summary>
		/// Uses the same parent rule as ShowDialog(). When that rule applies, the active form is
		/// used and the owner argument is ignored; otherwise the given owner, if any, is used.
		/// </summary>
		public new DialogResult ShowDialog(IWin32Window owner) {
			if (!Globals.HostedInVfp) {
				Form f = Form.ActiveForm;
				if (f != null) {
					if (!(f is Dialogs2.ToastBalloon2)) {
						if (!(f is Dialogs2.ToastBalloon)) {
							if (!f.InvokeRequired) {
								if (string.IsNullOrEmpty(prefUserName)) {
									if (this.GetType().FullName != "Mercator.MercatorMainForm") {
										/* fct WpfAccounting Presentation.dll not resizing parent modal window */
										if (!f.GetType().Name.StartsWith("Window")) {
											if (f.Width >= Width && f.Height >= Height) {
												_BaseForm = f;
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
			}
			if (owner != null) {
				return base.ShowDialog(owner);
			}
			return base.ShowDialog();
		}

		#endregion
		#region Cancel close

		private bool _FormClosable = true;

		[System.ComponentModel.DefaultValue(true)]
		public bool FormClosable {
			get {
				return _FormClosable;
			}
			set {
				if ((_FormClosable != value) == true) {
					_FormClosable = value;
					if (Globals.DesignModeFlag) {
						return;
					}
					if (Globals.StyleName == "FREE" || Globals.StyleName == "TEST") {
						this.CloseEnabled = _FormClosable;
					} else {
						if (value == true) {
							// Ne pas oublier de remettre le bouton
							int iRes = EnableMenuItem(GetSystemMenu(this.Handle, false), SC_CLOSE, MF_ENABLED);
						} else {
							int iRes = EnableMenuItem(GetSystemMenu(this.Handle, false), SC_CLOSE, MF_GRAYED);
						}
					}
				}
			}
		}

		/// <summary>
		/// base.OnFormClosing runs the FormClosing handlers first. Cancel is then forced to true
		/// while the form is not closable, so a handler cannot allow the close.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e) {
			base.OnFormClosing(e);
			if (!_FormClosable) {
				e.Cancel = true;
			}
		}
		#endregion

		#region CenterFormOnScreen

		private delegate void ThreadFormVisibilityHandler(bool value);

		/// <summary>
		/// Queues the work on the thread of the tunnel's ThreadForm through BeginInvoke and returns
		/// at once. TunnelInstance must be non-null.
		/// </summary>
		private void BeginCenterFormOnScreen(bool desactivateInCenterFormOnScreen) {
			ThreadFormVisibilityHandler d = new ThreadFormVisibilityHandler(CenterFormOnScreenDelagate);
			Globals.TunnelInstance.ThreadForm.BeginInvoke(d, desactivateInCenterFormOnScreen);
		}

		/// <summary>
		/// With true, shows a hidden tool window modally on that thread, which blocks that thread's
		/// message handling until the window closes. With false, it disposes that window unless it
		/// is already being disposed, and clears the reference.
		/// </summary>
		private void CenterFormOnScreenDelagate(bool desactivateInCenterFormOnScreen) {
			if (desactivateInCenterFormOnScreen) {
				this.dotNetFormMediaInfo = new Dialogs2.HiddenToolWindow();
				DialogResult d = dotNetFormMediaInfo.ShowDialog();
			} else {
				if (this.dotNetFormMediaInfo != null) {
					if (this.dotNetFormMediaInfo.Disposing == false) {
						this.dotNetFormMediaInfo.Dispose();
					}
				}
				this.dotNetFormMediaInfo = null;
			}
		}

		#endregion
	}
}

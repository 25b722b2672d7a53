/*
 * Owner-drawn menu item for WinForms menus that paints its own background, icon or check mark,
 * caption and shortcut text. Its colors live in static fields shared by every instance. Each
 * constructor re-reads them from SystemColors and blends them toward the window color, and
 * InvalidateColors marks them for a re-read at the next paint. Windows calls OnMeasureItem before
 * OnDrawItem; measuring builds the shortcut label and stores the item height that check mark and
 * icon drawing use to center vertically. Top-level items of a main menu are measured and painted
 * differently from drop-down items.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dialogs2
{


	

	[System.ComponentModel.DesignerCategory("")] 
	[System.ComponentModel.ToolboxItem(false)]
	internal class OwnerDrawMenuItem:MenuItem {

		private static  System.Drawing.Color windowColor;
		private static  System.Drawing.Color menuBackColor;
		private static  System.Drawing.Color stripColor;
		private static  System.Drawing.Color selectionColor;
		private static  System.Drawing.Color selectionBorderColor;
		/// <summary>
		/// Height from the most recent OnMeasureItem call on any item. Because it is shared, check
		/// marks and icons are centered against whichever item was measured last.
		/// </summary>
		private static int itemHeight;
		/// <summary>
		/// Base width of the left icon column. For a small icon width of 16 this is 21, which makes
		/// stripWidth 26.
		/// </summary>
		private static int iconSize = SystemInformation.SmallIconSize.Width 
		                                                         + 5;

		private System.Drawing.Image icon;
		/// <summary>
		/// Set by InvalidateColors and cleared by UpdateColors; it is checked at the start of each
		/// OnDrawItem.
		/// </summary>
		private static bool colorsInvalid = false;
		/// <summary>
		/// Overwritten in OnMeasureItem whenever the item has a Shortcut other than None, so a
		/// value set through ShortcutText only lasts on items without one.
		/// </summary>
		private string shortcutText = "";
		private static int checkSize = 16;

		/// <summary>
		/// Depends on iconSize, so it must stay declared after it. Static initializers run in
		/// textual order, and declared earlier it would read iconSize as zero and become 5.
		/// </summary>
		private static int stripWidth = iconSize + 5;
                        

	
		/// <summary>
		/// Every constructor turns on OwnerDraw, so that Windows routes measuring and painting to
		/// OnMeasureItem and OnDrawItem. Each one also refreshes the shared static colors.
		/// </summary>
		public OwnerDrawMenuItem() {
			OwnerDraw = true;
			InitializeColors();
		}

		public OwnerDrawMenuItem(string text):base(text) {
			OwnerDraw = true;
			InitializeColors();
		}

		public OwnerDrawMenuItem(string text, EventHandler onClick):
																	base(text, onClick) {
			OwnerDraw = true;
			InitializeColors();
		}

		public OwnerDrawMenuItem(string text,  OwnerDrawMenuItem[] 
															items):base(text, items) {
			OwnerDraw = true;
			InitializeColors();
		}

		public OwnerDrawMenuItem(string text, EventHandler onClick, 
															Shortcut shortcut):
																		base(text, onClick, shortcut) {
			OwnerDraw = true;
			InitializeColors();
		}

		public OwnerDrawMenuItem(MenuMerge mergeType, int mergeOrder, 
												Shortcut shortcut, string text, 
												EventHandler onClick, EventHandler onPopup, 
												EventHandler onSelect,  OwnerDrawMenuItem[] items): 
												base(mergeType, mergeOrder, shortcut,
												text, onClick, onPopup, 
												onSelect, items) {
			OwnerDraw = true;
			InitializeColors();
		}

		/// <summary>
		/// Chains to the text-only constructor for owner drawing and colors, then keeps the image
		/// for DrawIcon.
		/// </summary>
		public OwnerDrawMenuItem(string text, Image image):this(text) {
			icon = image;
		}

		public OwnerDrawMenuItem(string text, EventHandler onClick, Image image):this(text, onClick) {
			icon = image;
		}

		public OwnerDrawMenuItem(string text, EventHandler onClick, 
							Shortcut shortcut, Image image):this(text,
															 onClick, shortcut) {
			icon = image;
		}


		public Image Icon {

			get {
				return icon;
			}

			set {
				icon = value;
			}

		}

                

		public string ShortcutText {

			get {
				return shortcutText;
			}

			set {
				shortcutText = value;
			}

		}

                

		/// <summary>
		/// Each derived color moves from the window color toward the system color by a fraction,
		/// using integer division: menu back by 2/5, strip by 4/5 and selection by 2/5. For a
		/// window red of 255 and a back red of 200, menu back red is 255 - (55*2/5) = 255 - 22 =
		/// 233.
		/// </summary>
		private void InitializeColors() {
			windowColor = SystemColors.Window;
			menuBackColor = SystemColors.ControlLightLight;
			stripColor = SystemColors.Control;
			selectionColor = SystemColors.Highlight;
			// The border keeps the unblended highlight color, so it stands out against the lighter
			// selection fill.
			selectionBorderColor = SystemColors.Highlight;

			int windowR = windowColor.R;
			int windowG = windowColor.G;
			int windowB = windowColor.B;

			int backR = menuBackColor.R;
			int backG = menuBackColor.G;
			int backB = menuBackColor.B;

			int stripR = stripColor.R;
			int stripG = stripColor.G;
			int stripB = stripColor.B;

			int selectionR = selectionColor.R;
			int selectionG = selectionColor.G;
			int selectionB = selectionColor.B;

			menuBackColor = 
				Color.FromArgb(windowR - ((windowR - backR)*2 / 5), windowG - ((windowG - backG) * 2 / 5), windowB - ((windowB - backB) * 2 / 5));
			stripColor = 
				Color.FromArgb( windowR - ((windowR - stripR) * 4 / 5), windowG - ((windowG - stripG) * 4 / 5), windowB - ((windowB - stripB) * 4 / 5));
			selectionColor = 
				Color.FromArgb(windowR - ((windowR - selectionR) * 2 / 5), windowG - ((windowG - selectionG) * 2 / 5), windowB - ((windowB - selectionB) * 2 / 5));
		}

		/// <summary>
		/// Only sets a flag. The colors are re-read when the next item paints, and since they are
		/// static, one refresh serves all items.
		/// </summary>
		public static void InvalidateColors() {colorsInvalid = 
				true;}

		private void UpdateColors() {
			InitializeColors();
			colorsInvalid = false;
		}

		protected override void OnMeasureItem(MeasureItemEventArgs e) {
			base.OnMeasureItem(e);
			// Builds the label from the Shortcut bits: 0x20000 adds "Ctrl+", 0x10000 adds
			// "Shift+", 0x40000 adds "Alt+", and the low byte is the key code.
			if(Shortcut != Shortcut.None) {
				string text = "";
				int keys = (int) Shortcut;
				int keyCode = keys & 0xFF;
				if((0x20000 & keys) > 0) {text += 
						"Ctrl+";}
				if((0x10000 & keys) > 0) {text += 
						"Shift+";}
				if((0x40000 & keys) > 0) {text += 
						"Alt+";}
				// Key codes 112 to 123 map to F1 to F12, so 112 gives "F1". Any other key except
				// Del is shown as its key code cast to a character, so 83 gives "S".
				if(keyCode >= 112 && keyCode <= 123) {
					text += "F" + (keyCode - 112 + 1);
				}
					else if(Shortcut == Shortcut.Del) {
						text += "Del";
					}
					else {
						text += (char) keyCode;
					}
				shortcutText = text;
			}
			// A caption of "-" marks a separator, which gets a fixed slot 8 pixels high and skips
			// text measurement.
			if(Text == "-") {
				e.ItemHeight = 8;
				e.ItemWidth = 4;
				return;
			}
			// Reference comparison that is true when the parent is the MainMenu itself, which
			// makes this a top-level menu bar item.
			bool isMainMenu = (object) Parent == (object) Parent.GetMainMenu();
			string shortcut = shortcutText;
			// Menu bar items never show a shortcut, so it is left out of the width measurement.
			if(isMainMenu) {
				shortcut = "";
			}
			int textWidth = (int) e.Graphics.MeasureString(
										Text + shortcut, 
										System.Windows.Forms.SystemInformation.MenuFont).Width;
			int padding = 4;
			e.ItemHeight = System.Windows.Forms.SystemInformation.MenuHeight + padding;

			// Drop-down items are at least 160 pixels wide, with 50 pixels beyond text and
			// shortcut. A measured width of 130 gives 180, and one of 90 gives 160.
			if(isMainMenu) {
				e.ItemWidth = textWidth - 5;
			}
			 else {
				e.ItemWidth = Math.Max(160,textWidth + 50);
			}
			itemHeight = e.ItemHeight;
		}

		protected override void OnDrawItem(DrawItemEventArgs e) {
			// Refreshing before any drawing lets the whole item use one consistent set of colors.
			if(colorsInvalid) {
				UpdateColors();
			}
			base.OnDrawItem(e);
			Graphics graphics = e.Graphics;
			Rectangle bounds = e.Bounds;
			bool selected = ((e.State & DrawItemState.Selected) > 0);
			bool isMainMenu = (object) Parent == (object) Parent.GetMainMenu();
			bool hasIcon = 
					Icon != null;
			bool enabled = Enabled;
			DrawBackground(graphics, bounds, e.State, 
							isMainMenu, hasIcon, enabled);
			// An icon takes the strip slot, and a check mark is drawn only when there is no icon.
			if(hasIcon) {
				DrawIcon(graphics, Icon, 
					bounds, selected, Enabled, Checked);
			}
				else 
				if(Checked) {
					DrawCheckmark(graphics, bounds,
											selected);
			}
			// Separators still get their background and check mark first, then return before any
			// text is drawn.
			if(Text == "-") {
				DrawSeparator(graphics, bounds);
				return;
			}
			DrawText(graphics, bounds, Text, shortcutText, 
						Enabled, isMainMenu, e.State);
		}

		public void DrawCheckmark(Graphics graphics, Rectangle bounds, 
							bool selected) {
			// Centers the 16-pixel glyph in the strip. With itemHeight 23 and stripWidth 26, it
			// sits 3 pixels down and 5 pixels in.
			int top = bounds.Top + 
								(itemHeight - checkSize) / 2;
			int left = bounds.Left + 
								(stripWidth - checkSize) / 2;
			ControlPaint.DrawMenuGlyph(graphics,new Rectangle(left, top, 
								checkSize, checkSize), MenuGlyph.Checkmark);
			// The border lies one pixel outside the glyph and uses the unblended highlight color.
			graphics.DrawRectangle(new Pen(selectionBorderColor), left - 1,
								top - 1, checkSize + 1, checkSize+ 1);
		}

		public void DrawIcon(Graphics graphics, Image icon,
				Rectangle bounds, bool selected, bool enabled, 
				bool isChecked) {
			int top = bounds.Top + 
									(itemHeight - checkSize) / 2;
			int left = bounds.Left + 
									(stripWidth - checkSize) / 2;
			if(enabled) {
				// A selected item gets a black disabled-style copy one pixel right as a shadow,
				// then the real image one pixel above its resting position, so it appears lifted.
				if(selected) {
					ControlPaint.DrawImageDisabled(graphics, icon, 
													left + 1, top, Color.Black);
					graphics.DrawImage(icon, left, 
														top - 1);
					return;
				}
				graphics.DrawImage(icon, left + 1, 
													top);
				return;
			}
			// Disabled items show the image in disabled style at the resting position.
			ControlPaint.DrawImageDisabled(graphics, icon, 
											left + 1, top, SystemColors.HighlightText);
		}

		public void DrawSeparator(Graphics graphics, Rectangle bounds) {
			int y = bounds.Y + bounds.Height / 2;
			// The line starts past the icon column, at iconSize + 7, and stops 2 pixels from the
			// right edge.
			graphics.DrawLine(new Pen(SystemColors.ControlDark), bounds.X + 
						iconSize + 7, y, bounds.X + 
						bounds.Width - 2, y);
		}

		public void DrawBackground(Graphics graphics, Rectangle bounds, 
				DrawItemState state, bool isMainMenu, bool hasIcon,
				 bool enabled) {
			bool selected = ((state & DrawItemState.Selected) > 0);
			// The highlight covers both selected and hot-tracked states.
			if(selected || (((state & DrawItemState.HotLight) > 0))) {
				if(isMainMenu) {
					if(selected) {
						// A selected menu bar item is inset one pixel on each side and framed on
						// left, top and right only, leaving the bottom open. Hot-tracked but
						// unselected menu bar items fall through to the ordinary highlight below.
						bounds.Inflate(-1, 0);
						graphics.FillRectangle(new SolidBrush(stripColor), 
													bounds);
						ControlPaint.DrawBorder3D(graphics, bounds.Left, 
									bounds.Top, bounds.Width, bounds.Height, 
									Border3DStyle.Flat, Border3DSide.Left | Border3DSide.Top | Border3DSide.Right);
						return;
					}
				}
					if(enabled) {
						graphics.FillRectangle(new SolidBrush(selectionColor), bounds);
						graphics.DrawRectangle(new Pen(selectionBorderColor), bounds.X, 
									bounds.Y, bounds.Width - 1, bounds.Height - 1);
					}
					 else {
						// Disabled highlighted items are painted like unhighlighted drop-down
						// items, so the highlight shows no change.
						graphics.FillRectangle(new SolidBrush(stripColor), bounds);
						bounds.X = bounds.X + stripWidth;
						bounds.Width -= stripWidth;
						graphics.FillRectangle(new SolidBrush(menuBackColor), bounds);
					}
				return;
			}
			// Unhighlighted drop-down items get the strip color in the left column and the menu
			// back color for the rest. Menu bar items get the plain control color.
			if (!isMainMenu)
            {
				graphics.FillRectangle(new SolidBrush(stripColor), bounds);
				bounds.X += stripWidth;
				bounds.Width = bounds.Width - stripWidth;
				graphics.FillRectangle(new SolidBrush(menuBackColor), bounds);
				return;
			}
			graphics.FillRectangle(SystemBrushes.Control, bounds);
		}

		public void DrawText(Graphics graphics, Rectangle bounds, 
				string text, string shortcut, bool enabled, 
				bool isMainMenu, DrawItemState state) {
			StringFormat format = new StringFormat();
			// Hides underlined access keys when the state says accelerators are not shown.
			format.HotkeyPrefix = ((state & DrawItemState.NoAccelerator) > 0) ? 
																System.Drawing.Text.HotkeyPrefix.Hide : System.Drawing.Text.HotkeyPrefix.Show;
			if(isMainMenu) {
				// Menu bar text drops only its first ampersand before measuring, so the centered
				// position matches the drawn string.
				int ampersandIndex = text.IndexOf("&");
				if(ampersandIndex != -1) {
					text = text.Remove(ampersandIndex, 1);
				}
			}
			int textWidth = (int) graphics.MeasureString(text, System.Windows.Forms.SystemInformation.MenuFont).Width;
			// Menu bar text is centered in the item. Drop-down text starts past the icon column,
			// at iconSize + 10.
			int x = (isMainMenu) ? bounds.Left + (bounds.Width - 
						textWidth) / 2 : bounds.Left + iconSize + 10;
			int padding = 4;
			if(isMainMenu) {
				padding = 2;
			}
			int y = bounds.Top + padding;
			Brush brush = null;
			if(!enabled) {
				brush = new SolidBrush(SystemColors.GrayText);
			}
			else {
				brush = new SolidBrush(SystemColors.MenuText);
			}
			graphics.DrawString(text, System.Windows.Forms.SystemInformation.MenuFont, brush, x, y, format);
			if (!isMainMenu)
            {
				// The shortcut is drawn right-to-left from a point 10 pixels short of the bounds
				// width, with the same brush and vertical padding as the caption.
				format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
				graphics.DrawString(shortcut, System.Windows.Forms.SystemInformation.MenuFont, brush, bounds.Width - 10, bounds.Top + padding, format);
			}
		}
	}
}

/*
 * Extends the DotNetBar ButtonX into a split button whose main face mirrors one of its sub-items.
 * Unless design mode is flagged, the constructor fixes font, colours, style and touch behaviour,
 * and wires popup events that track whether the drop-down is open. When a sub-item reports back
 * through UpdateFromChild, the button copies its image, text and command number, then may swap a
 * two-item list. Clicks are split into the arrow zone (ClickOnArrow) and the face (ClickInButton,
 * then executing the sub-item picked by CommandId). StoredText keeps the label so OnResize can
 * hide it below MinSizeText and restore it later.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace RennoRio.BoutonsPro
{
	[DesignerCategoryAttribute("")]
	public partial class ButtonXPro : DevComponents.DotNetBar.ButtonX
	{

		#region Constructeur

		/// <summary>
		/// When Globals.DesignModeFlag is set, the constructor returns right after the base call,
		/// so no styling is applied and no popup or paint handlers are attached.
		/// </summary>
		public ButtonXPro()
			: base()
		{
			if (Globals.DesignModeFlag)
			{
				return;
			}

			this.Font = new Font(StringTable.StringPool.GetString(21598), 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			this.BackColor = Color.Transparent;
			this.SubItemsExpandWidth = 16;
            this.Size = new System.Drawing.Size(120, 48);
			base.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;

			// The style depends on the profile matching either of two pooled strings; any other
			// profile, including null, falls to Office2007.
			if (_Divers.Profile == StringTable.StringPool.GetString(5658) || _Divers.Profile == StringTable.StringPool.GetString(5669))
			{
				this.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
			}
			else
			{
				this.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			}

			this.PopupOpen += PopupOpenHandler;
			this.PopupClose += PopupCloseHandler;

			// m_IgnoreTouchDevice is still false here because its initializer runs before this
			// body, so on a virtual touch device the button always starts in click-to-expand mode
			// with no arrow zone; setting IgnoreTouchDevice later reverts this.
			if (Globals.IsVirtualTouchDevice && !m_IgnoreTouchDevice)
			{
				this.AutoExpandOnClick = true;
				this.SubItemsExpandWidth = 0;
			}

			// The flat style replaces the colour table with Flat and adds PaintHandler, which
			// outlines the control in Globals.FlatBaseColor.
			if (Globals.StyleName == StringTable.StringPool.GetString(5669))
			{
				this.AccessibleRole = AccessibleRole.PushButton;
				base.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
				Paint += PaintHandler;
				this.ButtonItem.Flat = true;
				this.ButtonItem.ForeColor = System.Drawing.ColorTranslator.FromHtml(StringTable.StringPool.GetString(21553));
				this.ButtonItem.FlatBackColor = System.Drawing.ColorTranslator.FromHtml(StringTable.StringPool.GetString(21568));
				this.ButtonItem.FlatDisabledBackColor = System.Drawing.ColorTranslator.FromHtml(StringTable.StringPool.GetString(21583));
				this.ButtonItem.FlatHoverBackColor = Globals.FlatBaseColor;
			}

		}

		/// <summary>
		/// Inflate(-1, -1) turns a 120 by 48 client area into a rectangle at (1,1) sized 118 by 46;
		/// the pen is disposed in the finally block even if drawing throws.
		/// </summary>
		private void PaintHandler(object sender, PaintEventArgs e)
		{
			Rectangle Rect = this.ClientRectangle;
			Rect.Inflate(-1, -1);
			System.Drawing.Pen _Pen = new System.Drawing.Pen(Globals.FlatBaseColor);
			try
			{
				e.Graphics.DrawRectangle(_Pen, Rect);
			}
			finally
			{
				if (_Pen != null)
				{
					((System.IDisposable)_Pen).Dispose();
				}
			}
		}

		#endregion

		#region Overrides already defined in superclass

		/// <summary>
		/// Getter-only override: each read builds a new Font from the pooled family name at 8.25
		/// points, whatever value the base holds.
		/// </summary>
		[DefaultValue(typeof(System.Drawing.Font), "Microsoft Sans Serif, 8.25pt")]
		public override Font Font
		{
			get
			{
				return new Font(StringTable.StringPool.GetString(21598), 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			}
		}

		[DefaultValue(typeof(System.Drawing.Color), "Transparent")]
		public override Color BackColor
		{
			get
			{
				return Color.Transparent;
			}
		}

		/// <summary>
		/// Declared with new, so it hides the base property only when accessed through a ButtonXPro
		/// reference; the constructor writes base.ColorTable directly, and this getter does not
		/// reflect that value.
		/// </summary>
		[DefaultValue(typeof(DevComponents.DotNetBar.eButtonColor), "OrangeWithBackground")]
		public new eButtonColor ColorTable
		{
			get
			{
				return DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			}
		}

		[DefaultValue(typeof(DevComponents.DotNetBar.eDotNetBarStyle), "Office2007")]
		public override eDotNetBarStyle Style
		{
			get
			{
				return DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			}
		}

		/// <summary>
		/// On a virtual touch device outside design mode, false gives click-to-expand with no arrow
		/// zone, and true restores normal expansion with a 16-pixel arrow; on other devices only
		/// the field changes.
		/// </summary>
		[DefaultValue(typeof(bool), "False")]
        public bool IgnoreTouchDevice
        {
            get
            {
                return m_IgnoreTouchDevice;
            }
            set
            {
                m_IgnoreTouchDevice = value;
                if (Globals.IsVirtualTouchDevice)
                {
                    if (!value && !Globals.DesignMode) 
                    {
                        this.AutoExpandOnClick = true;
                        this.SubItemsExpandWidth = 0;
                    }
                }
                if (Globals.IsVirtualTouchDevice)
                {
                    if (value && !Globals.DesignMode) 
                    {
                        this.AutoExpandOnClick = false;
                        this.SubItemsExpandWidth = 16;
                    }
                }
            }
        }
		#endregion

		/// <summary>
		/// m_PopupSTATE records whether the drop-down is open; OnClick reads it so that a face
		/// click does not execute a sub-item while the popup is showing.
		/// </summary>
		private void PopupOpenHandler(System.Object sender, System.EventArgs e)
		{
			m_PopupSTATE = true;
		}

		private void PopupCloseHandler(System.Object sender, System.EventArgs e)
		{
			m_PopupSTATE = false;
		}

		#region Déclaration de variables

        internal BleuPro ParentPanel;
        /// <summary>
        /// 1-based position in SubItems of the item the face executes; PerformClickInButton reads
        /// SubItems[CommandId - 1], and SwapSubItems toggles it between 1 and 2.
        /// </summary>
        internal int CommandId = 1;
        private bool m_PopupSTATE;
        private bool m_IgnoreTouchDevice = false;
        internal bool ImagesSwapped;
        internal bool SwapAllowed;
        internal bool SwapEnabled;

		/// <summary>
		/// Width threshold in pixels: at or below it, OnResize hides the label and shows it as a
		/// tooltip.
		/// </summary>
		public int MinSizeText = 48; //Normal Size
		public bool IsTextVisible = true;

		#endregion

		#region Param

		public int Cmd
		{
			get { return CommandId; }
		}

		#region NEW

		private string m_textN = "";
		[Description("Text en NL")]
		[DefaultValue("")]
		[Category("Appearance")]
		public string TextN
		{
			get
			{
				return m_textN;
			}
			set
			{
				m_textN = value;
			}
		}

		private string m_textE = "";
		[Category("Appearance")]
		[Description("Text en EN")]
		[DefaultValue("")]
		public string TextE
		{
			get
			{
				return m_textE;
			}
			set
			{
				m_textE = value;
			}
		}

		private bool m_config = true;
		[Description("Faut-il sauver config ?")]
		[DefaultValue(true)]
		[Category("Appearance")]
		public bool Config
		{
			get
			{
				return m_config;
			}
			set
			{
				m_config = value;
			}
		}

        private bool m_Naviguer = false;
        [DefaultValue(false)]
        [Category("Appearance")]
        [Description("Est-ce le bouton naviguer ?")]
		public bool Naviguer
		{
			get
			{
				return m_Naviguer;
			}
			set
			{
				m_Naviguer = value;
			}
		}

		private bool m_IgnoreUpdateFromChild = false;
		[Description("Ignore UpdateFromChild")]
		[DefaultValue(false)]
		[Category("Appearance")]
		public bool IgnoreUpdateFromChild
		{
			get
			{
				return m_IgnoreUpdateFromChild;
			}
			set
			{
				m_IgnoreUpdateFromChild = value;
			}
		}

		/// <summary>
		/// Last non-empty label, kept so OnResize can restore the text after the button widens
		/// again.
		/// </summary>
		internal string StoredText = "";

		#endregion

		#endregion

		#region SetText

		/// <summary>
		/// Empty strings are ignored, so the previous label and StoredText stay in place; otherwise
		/// the text goes to Text, or to Tooltip while a narrow width hides the label.
		/// </summary>
		public void SetText(string s)
		{
			if (s != "")
			{
				StoredText = s;
				if (IsTextVisible)
				{
					this.Text = s;
				}
				else
				{
					this.Tooltip = s;
				}
			}
		}

		/// <summary>
		/// Captures the first text assigned as StoredText when nothing has been stored yet; once
		/// set, later Text changes such as OnResize clearing it leave StoredText untouched.
		/// </summary>
		protected override void OnTextChanged(System.EventArgs e)
		{
			if ((StoredText == ""))
			{
				StoredText = this.Text;
			}
			base.OnTextChanged(e);
		}

		#endregion

		#region OnResize

		/// <summary>
		/// With MinSizeText 48, a width of 40 moves the label to Tooltip, empties Text and narrows
		/// the arrow zone to 12; widening to 60 finds Text empty and brings back StoredText with a
		/// 16-pixel arrow. The IsTextVisible check keeps a second narrow resize from copying the
		/// empty Text over the tooltip.
		/// </summary>
		protected override void OnResize(System.EventArgs e)
		{
			if (!(Globals.DesignModeFlag))
			{
				if (this.Width <= MinSizeText)
				{
					if (this.IsTextVisible) this.Tooltip = this.Text;
					this.Text = "";
					this.IsTextVisible = false;
					this.SubItemsExpandWidth = 12;
				}
				if (this.Width > MinSizeText)
				{
					if (this.Text == "")
					{
						this.Tooltip = "";
						this.Text = StoredText;
						this.IsTextVisible = true;
						this.SubItemsExpandWidth = 16;
					}
				}
			}
			base.OnResize(e);
		}

		#endregion

		#region UpdateFromChild

		/// <summary>
		/// Makes the face adopt the sub-item: its Image32, its text through SetText (empty text
		/// keeps the old label), and its Cmd as CommandId, then tries SwapSubItems. Skipped when
		/// this button ignores child updates or the sub-item opts out.
		/// </summary>
		public void UpdateFromChild(ButtonItemPro sub)
		{
			if (!m_IgnoreUpdateFromChild)
			{
				if (!sub.IgnoreThisItemInUpdateFromChild)
				{
					this.Image = sub.Image32;
					SetText(sub.Text);
					CommandId = sub.Cmd;
					SwapSubItems();
				}
			}
		}

		#endregion

		/// <summary>
		/// Returns the first enabled sub-item that does not opt out of UpdateFromChild, or null
		/// when there are no sub-items, none qualifies, or Name matches the pooled excluded name.
		/// </summary>
		internal ButtonItemPro FirstEnabledSubItem()
		{
			if (this.SubItems == null || this.SubItems.Count == 0 || this.Name == StringTable.StringPool.GetString(21296))
			{
				return null;
			}

			foreach (ButtonItemPro item in this.SubItems)
			{
				if (item.Enabled == true && item.IgnoreThisItemInUpdateFromChild == false)
				{
					return item;
				}
			}

			return null;
		}

		/// <summary>
		/// Acts only on exactly two ButtonItemPro sub-items, with Name not matching the excluded
		/// pooled name, Naviguer off, SwapEnabled on, outside design mode and no opted-out items.
		/// </summary>
		internal void SwapSubItems()
		{
			if (SubItems.Count == 2)
			{

				if (Name != StringTable.StringPool.GetString(21296))
				{
					if (Naviguer == false && SwapEnabled == true && this.DesignMode == false)
					{

						if (SubItemsContainsAutoSwapType() == false)
						{

							if (this.SubItems[0] is ButtonItemPro && this.SubItems[1] is ButtonItemPro)
							{

								ButtonItemPro SubItem1 = (ButtonItemPro)(SubItems[0]);
								ButtonItemPro SubItem2 = (ButtonItemPro)(SubItems[1]);

								// Example: UpdateFromChild from item A (Cmd 1) shows A's image,
								// which differs from B's, so the list becomes B (Cmd 1), A (Cmd
								// 2), and CommandId goes from 1 to 2, still pointing at A.
								if (Image != SubItem2.Image32)
								{
									SubItems.Clear();
									SubItem2.Cmd = 1;
									SubItem1.Cmd = 2;
									this.SubItems.AddRange(new BaseItem[]{
										SubItem2,
										SubItem1
									});

									CommandId = (CommandId == 1) ? 2 : 1;

									ImagesSwapped = !ImagesSwapped;
								}
							}
						}

					}
				}
			}
		}

		/// <summary>
		/// Returns true as soon as any ButtonItemPro sub-item opts out of UpdateFromChild; such a
		/// list is never swapped.
		/// </summary>
		private bool SubItemsContainsAutoSwapType()
		{

			foreach (BaseItem item in SubItems)
			{
				if (item is ButtonItemPro)
				{
					if (((ButtonItemPro)item).IgnoreThisItemInUpdateFromChild)
						return true;
				}
			}

			return false;

		}

		/// <summary>
		/// Captures the first BleuPro parent outside design mode and keeps it even if the control
		/// is later moved; only DetachHandlers clears it.
		/// </summary>
		protected override void OnParentChanged(System.EventArgs e)
		{
			base.OnParentChanged(e);
			if ((ParentPanel == null))
			{
				if (this.Parent is BleuPro)
				{
					if (!Globals.DesignMode)
					{
                        ParentPanel = (BleuPro)Parent;
					}
				}
			}
		}

		/// <summary>
		/// The base click runs first. A parent whose layoutEnabled is false then stops all further
		/// handling; otherwise the parent's unexpand receives this button before the click is
		/// routed.
		/// </summary>
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);

			if (ParentPanel != null)
			{
				if (!ParentPanel.layoutEnabled)
				{
					return;
				}
			}

			if (ParentPanel != null)
			{
				ParentPanel.unexpand(this);
			}

			//arrow handling
			if (SubItems != null)
			{
				if (SubItems.Count > 0)
				{
					if (this.ShowSubItems)
					{
						// The face zone is the client area minus the arrow width on the right; at
						// 120 wide with SubItemsExpandWidth 16, it covers x 0 to 103, so a cursor
						// at x 110 counts as an arrow click.
						Rectangle r = new Rectangle(this.ClientRectangle.X, this.ClientRectangle.Y, this.ClientRectangle.Width - SubItemsExpandWidth, this.ClientRectangle.Height);
						Point p = Cursor.Position;
						p = this.PointToClient(p);
						if (!r.Contains(p))
						{
							OnClickOnArrow(new System.EventArgs());
							return;
						}

						// While the popup is open, a face click only returns and no sub-item runs.
						if (m_PopupSTATE == false)
						{
							PerformClickInButton();
						}

						return;
					}
				}
			}

			// Buttons without sub-items, or with ShowSubItems off, raise only ClickInButton.
			OnClickInButton(new System.EventArgs());

		}

		/// <summary>
		/// Raises ClickInButton, then executes the sub-item at position CommandId when that
		/// position is in range and the item is a ButtonItemPro. If that item's Cmd is 0 and
		/// another item follows, CommandId advances by one and the next item runs; CommandId 1 with
		/// a Cmd 0 first item executes the second and leaves CommandId at 2.
		/// </summary>
		public void PerformClickInButton()
		{
			OnClickInButton(new System.EventArgs());
			if (SubItems.Count > 0)
			{
				if (CommandId <= SubItems.Count && CommandId > 0)
				{
					if (SubItems[CommandId - 1] is ButtonItemPro)
					{
						ButtonItemPro itemPro = (ButtonItemPro)SubItems[CommandId - 1];

						if (itemPro.Cmd == 0)
						{
							if (SubItems.Count > CommandId)
							{
								CommandId++;
								itemPro = (ButtonItemPro)SubItems[CommandId - 1];
							}
						}

						itemPro.RaiseExecute(null);
					}
				}
			}
		}

		#region OnClickInButton

        public delegate void ClickInButtonHandler(object sender, EventArgs e);
		
        [Category("Torlevik"), Browsable(true), Description("Click en dehors de la flèche permettant de montrer les subitems")]
		public event ClickInButtonHandler ClickInButton;

		/// <summary>
		/// Raises ClickInButton with this button as sender; nothing happens when no handler is
		/// attached.
		/// </summary>
		internal virtual void OnClickInButton(System.EventArgs e)
		{
			if (ClickInButton != null)
			{
				ClickInButton(this, e);
			}
		}

		#endregion

		#region OnClickOnArrow

        public delegate void ClickOnArrowHandler(object sender, EventArgs e);
		[Category("Torlevik"), Browsable(true), Description("Click dans la flèche permettant de montrer les subitems")]
		public event ClickOnArrowHandler ClickOnArrow;

		internal virtual void OnClickOnArrow(System.EventArgs e)
		{
			if (ClickOnArrow != null)
			{
				ClickOnArrow(this, e);
			}
		}

		#endregion

		/// <summary>
		/// Unhooks the popup handlers, drops every subscriber of both click events, clears each
		/// ButtonItemPro sub-item's back-reference, empties SubItems and forgets ParentPanel, so a
		/// later click reaches no panel and executes no sub-item.
		/// </summary>
		internal void DetachHandlers()
		{
			this.PopupOpen -= PopupOpenHandler;
			this.PopupClose -= PopupCloseHandler;

			ClickInButton = null;
			ClickOnArrow = null;

			if (this.SubItems != null)
			{
				foreach (DevComponents.DotNetBar.ButtonItem item in this.SubItems)
				{
					if (item is ButtonItemPro)
					{
						((ButtonItemPro)item).parentButton = null;
					}
				}

				this.SubItems.Clear();
			}

			ParentPanel = null;
		}

	}


}

namespace RennoRio.Forms.Billing.BillingObjects
{
	using System.Windows.Forms;

	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Drawing;
	using System.Text;

	using System.ComponentModel;
	using RennoRio.MovableControls.Interfaces;
	using RennoRio.MovableControls;
	using RennoRio.Engine.Gescom;
	using MercatorApi;

	/// <summary>
	/// Class TouchList.
	/// </summary>
    [DesignerCategory("")]
    [ToolboxItem(false)]
    public class TouchList : UserControl, IMovableControl
	{
		#region Movable controls

		private IFormForMovableControls _Form;
		private Boolean _UserMode;
		internal Boolean afterDone;
		private List<MovableExpression> _ExpressionsToRefresh;

		#endregion

		#region AfterRead

		/// <summary>
		/// Delegate AfterReadHandler.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        public delegate void AfterReadHandler(Object sender, System.EventArgs e);

		[Category("Mercator"),
		Browsable(true),
		Description("After reading current record value")]
		/// <summary>
		/// Occurs when [after read].
		/// </summary>
		public event AfterReadHandler AfterRead;

		/// <summary>
		/// Called when [after read].
		/// </summary>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        public virtual void OnAfterRead(System.EventArgs e)
        {
            // A read-only engine forces the control to read-only. ReadOnly is never cleared here,
            // so it stays set after a later editable read.
            if (billingEngine.ReadOnly)
            {
                ReadOnly = true;
            }

			if (AfterRead != null)
			{
				AfterRead(this, e);
			}

			if (!billingEngine.ReadOnly)
			{
				// Buttons are built only when the engine is editable, and only after the AfterRead
				// handlers have run.
				AfficheItems();
			}
		}

		#endregion

		#region BeforeWrite

		/// <summary>
		/// Delegate BeforeWriteHandler.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		public delegate void BeforeWriteHandler(Object sender, System.EventArgs e);

		[Category("Mercator"),
		Browsable(true),
		Description("Before writing current record value")]
		/// <summary>
		/// Occurs when [before write].
		/// </summary>
		public event BeforeWriteHandler BeforeWrite;

		/// <summary>
		/// Called when [before write].
		/// </summary>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		public virtual void OnBeforeWrite(System.EventArgs e)
		{
			if (BeforeWrite != null)
			{
				BeforeWrite(this, e);
			}
		}

		#endregion

		#region AfterWrite

		/// <summary>
		/// Delegate AfterWriteHandler.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		public delegate void AfterWriteHandler(Object sender, System.EventArgs e);

		[Category("Mercator"),
		Browsable(true),
		Description("After writing current record value")]
		/// <summary>
		/// Occurs when [after write].
		/// </summary>
		public event AfterWriteHandler AfterWrite;

		/// <summary>
		/// Called when [after write].
		/// </summary>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		public virtual void OnAfterWrite(System.EventArgs e)
		{
			if (AfterWrite != null)
			{
				AfterWrite(this, e);
			}
		}

		#endregion

		#region AfterReadOnlyChange

		/// <summary>
		/// Occurs when [read only changed].
		/// </summary>
		public event EventHandler ReadOnlyChanged;

		/// <summary>
		/// Called when [read only changed].
		/// </summary>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		public virtual void OnReadOnlyChanged(System.EventArgs e)
		{
			if (ReadOnlyChanged != null)
			{
                ReadOnlyChanged(this, e);
			}
		}

		private bool _ReadOnly;
		/// <summary>
		/// Gets or sets a value indicating whether [read only].
		/// </summary>
		/// <value><c>true</c> if [read only]; otherwise, <c>false</c>.</value>
		public bool ReadOnly
		{
			get
			{
				return _ReadOnly;
			}
			set
			{
				// ReadOnlyChanged is raised only when the value actually changes. Assigning the
				// same value raises nothing.
				var prev = _ReadOnly != value;
				_ReadOnly = value;
				if (prev)
				{
					OnReadOnlyChanged(new System.EventArgs());
				}
			}
		}

		#endregion

		#region Custom Properties

		internal BillingEngine billingEngine;
		private int _LargeurBouton;
		private int _HauteurBouton;
		internal DataRow dataRow;

		string[] _Items;
		/// <summary>
		/// Gets or sets the items.
		/// </summary>
		/// <value>The items.</value>
		public string[] Items
		{
			get { return _Items; }
			set { _Items = value; }
		}

		bool _Intelligent;
		private IContainer components;
		internal Panel touchPanel;

        /// <summary>
        /// Affiches items.
        /// </summary>
		private void AfficheItems()
		{
			var sigStock = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.STOCK);
			if (_Items == null || _Items.Length == 0)
				return;

			var sbItems = new StringBuilder();
			// A first entry starting with "sql*" (in any case) marks the list as a query, not a
			// list of article codes. The first 6 characters of that entry are dropped and the
			// remaining entries are appended as further query lines.
			if (_Items.Length > 0 && _Items[0].ToLower().StartsWith("sql*"))
			{
				// _Intelligent is set here and never reset. Once a query list has been shown,
				// later calls take the query branch when adding buttons.
				_Intelligent = true;
				var premier = true;
				foreach (var itemQry in _Items)
				{
					if (premier)
					{
						// Substring(6) removes six characters, not the four of "sql*". A first
						// entry shorter than 6 characters throws here.
						sbItems.AppendLine(itemQry.Substring(6));
						premier = false;
						continue;
					}
					sbItems.AppendLine(itemQry);
				}
			}
			else
				foreach (var item in _Items)
				{
                    if (item.Trim() == "")
                        continue;
					if (sbItems.Length > 0)
						sbItems.Append(',');
					// Each code is trimmed, passed through Api.UnquoteSql and wrapped in single
					// quotes. Blank entries are skipped, so a list of only blanks leaves the
					// builder empty.
					sbItems.AppendFormat("'{0}'", Api.UnquoteSql(item.Trim()));
				}

			// The select prefix is inserted in front of the built text. The caller's query text or
			// the comma list is what follows the trailing "and". When the stock module has a
			// "Site" field, the query reads from the "..ArticleMercator Article" source. The
			// result is capped at 100 rows.
			sbItems.Insert(0, string.Format(
										  "Select Top 100 Article.Numero, Article.TypSto, Article.Cou01, Article.Site , Article.Lib1 as Description, Article.Lib2 as SubDescription from Article{1} where Article.Languef = '{0}' and ",
										  Globals.Langue, sigStock.FieldList.ContainsKey("Site") ? "..ArticleMercator Article" : ""));

			// Chargements des lignes de la liste
			var dsLignes = Api.Zselect(Globals.RepDataValue, sbItems.ToString());
			// A null result or zero rows leaves the panel without new buttons and skips the
			// layout.
			if (dsLignes == null || dsLignes.Tables[0].Rows.Count == 0)
				return;

			Api.TrimEndDataTable(dsLignes.Tables[0]);

			var ndx = 0;
			// For a code list, buttons follow the configured order, not the query's row order.
			// Codes with no matching row are skipped, and only the first matching row is used.
			if (!_Intelligent)
			{
				foreach (var item in _Items)
				{
                    if (item.Trim() == "")
                        continue;
					DataRow[] rows = dsLignes.Tables[0].Select(string.Format("Numero = '{0}'", Api.UnquoteSql(item.Trim())));
					if (rows.Length > 0)
						AddItemButton(rows[0], ref ndx);
				}
			}
			else
				foreach (DataRow row in dsLignes.Tables[0].Rows)
					AddItemButton(row, ref ndx);

			var tabIndx = 0;
			int ligneCourante = 0, largeur, nbBoutonsLigne;
			// The column count is the usable width, less a 30-pixel margin, divided by the button
			// pitch of width plus a 6-pixel gap, and it is never less than 1. For example, a width
			// of 251 with the default 92-pixel buttons gives (251 - 30) / 98 = 2.25, truncated to
			// 2 buttons per row.
			largeur = Math.Max((int)Math.Truncate((this.Width - 30d) / (_LargeurBouton + 6)), 1);
			nbBoutonsLigne = largeur;
			// Positions follow the order of touchPanel.Controls, which is the order AddItemButton
			// added the buttons. Each button sits 6 pixels in from the edge, and tabIndx wraps to
			// a new row after nbBoutonsLigne buttons.
			foreach (TouchSelector.ButtonTouchSelector button in touchPanel.Controls)
			{
				button.Location = new Point(6 + tabIndx * (_LargeurBouton + 6),
											  6 + ligneCourante * (_HauteurBouton + 6));
				tabIndx++;
				if (tabIndx == nbBoutonsLigne)
				{
					tabIndx = 0;
					ligneCourante++;
				}
			}
		}

        /// <summary>
        /// Adds an item button for the given row.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <param name="tabIndex">The tab index.</param>
        private void AddItemButton(System.Data.DataRow row, ref int tabIndex)
        {
            // Numero and Description are trimmed at the end. Cou01 is passed only when the result
            // has that column; otherwise null is passed.
            var ButtonTouch = new TouchSelector.ButtonTouchSelector(row["Numero"].ToString().TrimEnd(), TouchSelector.TouchSelectorNiveau.ART, this, row["Description"].ToString().TrimEnd(), row.Table.Columns.Contains("Cou01") ? row["Cou01"] : null);

			ButtonTouch.Size = new System.Drawing.Size(_LargeurBouton, _HauteurBouton);
			// ndx is shared by reference across all additions, so tab indexes run 0, 1, 2... in
			// the order buttons are added.
			ButtonTouch.TabIndex = tabIndex;
			tabIndex++;
			touchPanel.Controls.Add(ButtonTouch);
		}

		#region Event on button Touch added
		/// <summary>
		/// Occurs when [button touch added].
		/// </summary>
		public event TouchSelector.ButtonTouchAddedEventHandler ButtonTouchAdded;

		/// <summary>
		/// Called when [button touch added].
		/// </summary>
		/// <param name="buttonTouch">The button touch.</param>
		internal void RaiseButtonTouchAdded(TouchSelector.ButtonTouchSelector buttonTouch)
		{
			if (ButtonTouchAdded != null)
				ButtonTouchAdded(this, new TouchSelector.ButtonTouchAddedEventArgs(buttonTouch));
		}

		#endregion

		#region AfterItemButtonClick

		/// <summary>
		/// Delegate AfterItemButtonClickEventHandler
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="AfterItemButtonClickEventArgs"/> instance containing the event data.</param>
		public delegate void AfterItemButtonClickEventHandler(Object sender, AfterItemButtonClickEventArgs e);

        /// <summary>
        /// Occurs when [after item button click].
        /// </summary>
        public event AfterItemButtonClickEventHandler AfterItemButtonClick;

		/// <summary>
		/// Called when [after item button click].
		/// </summary>
		/// <param name="buttonTouch">The button touch.</param>
		/// <param name="drLignes">The dr lignes.</param>
		internal void RaiseAfterItemButtonClick(TouchSelector.ButtonTouchSelector buttonTouch, System.Data.DataRow drLignes)
		{
			if (AfterItemButtonClick != null)
				AfterItemButtonClick(this, new AfterItemButtonClickEventArgs(buttonTouch, drLignes));
		}

		/// <summary>
		/// Class AfterItemButtonClickEventArgs.
		/// </summary>
		public class AfterItemButtonClickEventArgs : System.EventArgs
		{
			private TouchSelector.ButtonTouchSelector _ButtonTouch;
			private System.Data.DataRow _DrLignes;

            /// <summary>
            /// Initializes a new instance of the <see cref="AfterItemButtonClickEventArgs"/> class.
            /// </summary>
            /// <param name="buttonTouch">The button touch.</param>
            /// <param name="drLignes">The dr lignes.</param>
            public AfterItemButtonClickEventArgs(TouchSelector.ButtonTouchSelector buttonTouch, System.Data.DataRow drLignes)
			{
				_ButtonTouch = buttonTouch;
				_DrLignes = drLignes;
			}

			/// <summary>
			/// Gets the button touch.
			/// </summary>
			/// <value>The button touch.</value>
			public TouchSelector.ButtonTouchSelector ButtonTouch
			{
				get
				{
					return _ButtonTouch;
				}
			}

			/// <summary>
			/// Gets the dr lignes.
			/// </summary>
			/// <value>The dr lignes.</value>
			public System.Data.DataRow DrLignes
			{
				get
				{
					return _DrLignes;
				}
			}
		}

		#endregion

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="TouchList"/> class.
		/// </summary>
		/// <param name="font">The font.</param>
        public TouchList(Font font)
		{
            // The constructor requires MovableStatic.Form to be a BillingForm. Any other form
            // makes this cast throw.
            billingEngine = ((BillingForm)RennoRio.MovableControls.Tools.MovableStatic.Form).BillingEngine;
			InitializeComponent();
			BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			if (font != null)
			{
                touchPanel.Font = font;
			}
			// Button size falls back to 92 by 92... rather, to 92 wide by 55 high when the
			// parameters are absent. Configured values go through Api.ValSafeInt.
			_LargeurBouton = Globals.ParamsMap.ContainsKey(Globals.LargeurBoutonTouch) ? Api.ValSafeInt(Globals.ParamsMap[Globals.LargeurBoutonTouch]) : 92;
			_HauteurBouton = Globals.ParamsMap.ContainsKey(Globals.HauteurBoutonTouch) ? Api.ValSafeInt(Globals.ParamsMap[Globals.HauteurBoutonTouch]) : 55;
        }
        /// <summary>
        /// Initializes the components.
        /// </summary>
		private void InitializeComponent()
		{
            this.touchPanel = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			//
			// touchPanel
			//
			this.touchPanel.AutoScroll = true;
			this.touchPanel.Dock = DockStyle.Fill;
            this.touchPanel.Location = new System.Drawing.Point(0, 0);
            this.touchPanel.Name = "panelListButtons";
            this.touchPanel.Size = new System.Drawing.Size(251, 292);
            this.touchPanel.TabIndex = 1;
			//
			// TouchList
			//
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.touchPanel);
			this.Name = "TouchList";
            this.Size = new System.Drawing.Size(251, 292);
			this.ResumeLayout(false);

		}
		#endregion

		internal static bool IsTouchListSupported()
		{
			// Support requires that option string and a VersionNumber of at least 860.
			return Globals.OptionsValue.Contains("ZAffiche Zoom Fiche Article Imb") &&
				   !(Globals.VersionNumber < 860);
        }

        #region IMovableControl

        /// <summary>
        /// Gets or sets the form.
        /// </summary>
        /// <value>The form.</value>
        public IFormForMovableControls Form
		{
			get
			{
				return _Form;
			}
			set
			{
				// Form can be set only once. Later assignments are ignored while a form is already
				// held.
				if (_Form == null)
					_Form = (value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [user mode].
		/// </summary>
		/// <value><c>true</c> if [user mode]; otherwise, <c>false</c>.</value>
		public bool UserMode
		{
			get
			{
				return _UserMode;
			}
			set
			{
				_UserMode = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [after done].
		/// </summary>
		/// <value><c>true</c> if [after done]; otherwise, <c>false</c>.</value>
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

		/// <summary>
		/// Gets or sets the expressions to refresh.
		/// </summary>
		/// <value>The expressions to refresh.</value>
		public System.Collections.Generic.List<RennoRio.MovableControls.MovableExpression> ExpressionsToRefresh
		{
			get
			{
				return _ExpressionsToRefresh;
			}
			set
			{
				_ExpressionsToRefresh = value;
			}
		}
		#endregion

		#region Dispose

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">If true, Dispose was called manually, otherwise by the Garbage Collector.</param>
        protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		#endregion

		#region IMovableControl Members

		string IMovableControl.Name
		{
			get
			{
				return this.Name;
			}
			set
			{
				this.Name = value;
			}
		}

		bool IMovableControl.Enabled
		{
			get
			{
				return this.Enabled;
			}
			set
			{
				this.Enabled = value;
			}
		}

		System.Windows.Forms.Control IMovableControl.Parent
		{
			get
			{
				return this.Parent;
			}
			set
			{
				this.Parent = value;
			}
		}

		bool IMovableControl.Focus()
		{
			return this.Focus();
		}

		#endregion
    }
}

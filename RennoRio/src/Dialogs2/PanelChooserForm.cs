/*
 * Lets the user pick one of four filter criteria with radio buttons, edit its values in a matching
 * user control, and get back that control's value string through SelectedValue. The constructor
 * lays out the form, sets the texts for the current language and creates the four panels at the
 * spot of the hidden placeholder group. If a filter string is given, it checks the matching radio
 * and loads that panel from the string. Each radio's CheckedChanged event shows or hides its
 * panel. OK serializes the checked criterion's panel, while the two other buttons close with
 * Cancel or No.
 */
namespace Dialogs2 {
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	
	using MercatorApi;
	using RennoRio;

	internal class PanelChooserForm : RennoRio._BaseClasses.BaseForm2007
	{
		#region Fields

		#region protected

		#region Champs auto-générés

		protected System.Windows.Forms.GroupBox optionGroup;
		protected System.Windows.Forms.RadioButton optionFour;
		protected System.Windows.Forms.RadioButton optionThree;
		protected System.Windows.Forms.RadioButton optionTwo;
		protected System.Windows.Forms.RadioButton optionOne;
		protected System.Windows.Forms.GroupBox panelHostGroup;
		protected DevComponents.DotNetBar.ButtonX okButton;
		protected RennoRio._BaseClasses.LabelX hintLabel;

		#endregion

		#endregion

		#region internal

		#region Champs auto-générés

		internal DevComponents.DotNetBar.ButtonX cancelButton;
		internal DevComponents.DotNetBar.ButtonX noButton;
		/// <summary>
		/// Four slots, filled in the constructor in Tag order, so slot Tag-1 belongs to the radio
		/// with that Tag.
		/// </summary>
		internal System.Windows.Forms.UserControl[] panels = new System.Windows.Forms.UserControl[4];

		#endregion

		#endregion

		#region private

		#region Champs auto-générés

		private System.ComponentModel.IContainer components;
		private DevComponents.DotNetBar.PanelEx messagePanel;
		private System.Windows.Forms.PictureBox iconPictureBox;
		private DevComponents.DotNetBar.Validator.Highlighter highlighter;

		#endregion

		#endregion

		#endregion

		#region Propriétés

		#region internal

		#region Champs auto-générés

		/// <summary>
		/// Stays null until OK is clicked, then holds the string from the checked criterion's
		/// panel; callers read it after the dialog closes with OK.
		/// </summary>
		internal string SelectedValue;

		#endregion

		#endregion

		#endregion

		#region Evénements

		#region Gestionnaires d'événements

		/// <summary>
		/// Tag "1" to "4" gives the panel index plus one. The event fires for both the radio being
		/// unchecked and the one being checked, so one panel is hidden and the other shown.
		/// </summary>
		private void OnOptionCheckedChanged(object sender, System.EventArgs e) {
			RadioButton rb = (RadioButton)sender;
			// Tags are the strings "1" to "4" set in InitializeComponent, so this gives 1 to 4.
			Int32 _index = Convert.ToInt32(rb.Tag);
			// Needs every panel created first; the constructor fills the array before any Checked
			// change made in code.
			this.panels[_index - 1].Visible = rb.Checked;
		}

		/// <summary>
		/// okButton has no DialogResult of its own, so this handler is the only path that closes
		/// the dialog with OK.
		/// </summary>
		protected virtual void OnOkClicked(object sender, System.EventArgs e) {
			// Cleared first so a value from an earlier click is never returned.
			SelectedValue = null;
			if (this.optionOne.Checked) {
				PageRangeControl _ucFiltreEvolution = (PageRangeControl)this.panels[0];
				SelectedValue = _ucFiltreEvolution.ToSettingString();
			} else if (this.optionTwo.Checked) {
				OptionsPanel _ucFiltreRegion = (OptionsPanel)this.panels[1];
				SelectedValue = _ucFiltreRegion.SerializeOptions();
			} else if (this.optionThree.Checked) {
				RangeInput _ucFiltreProduit = (RangeInput)this.panels[2];
				SelectedValue = _ucFiltreProduit.BuildValueString();
			} else if (this.optionFour.Checked) {
				DayMonthInput _ucFiltreObjectDiffusion = (DayMonthInput)this.panels[3];
				SelectedValue = _ucFiltreObjectDiffusion.BuildValueString();
			}

			// An empty value leaves DialogResult unset, so the dialog stays open and the user can
			// correct the input.
			if (String.IsNullOrEmpty(this.SelectedValue)) return;

			// Setting DialogResult on a form shown with ShowDialog closes it and returns this
			// value to the caller.
			this.DialogResult = DialogResult.OK;
		}

		#endregion

		#endregion

		#region Constructeur

		/// <summary>
		/// filter may be empty for a fresh choice, or a string whose second character is the
		/// criterion number, as returned earlier through SelectedValue.
		/// </summary>
		public PanelChooserForm(String filter) : base() {
			this.InitializeComponent();

			this.cancelButton.Text = Api.Iif_langue(Globals.Langue, 1);
			// This button closes with DialogResult.No, which callers can tell apart from Cancel.
			this.noButton.Text = _Divers.Iif_langue(Globals.Langue, "A&nnuler", "A&nnuler", "N&uevo");
			this.iconPictureBox.Image = _Divers.GetSystemImage(System.Windows.Forms.MessageBoxIcon.Question);
			this.messagePanel.Text = _Divers.Iif_langue(Globals.Langue, "Veuillez choisir dans quelle catégorie ou dans quel regroupement calculer les indicateurs.",
																						    "Please choose in what category or merger calculate the indicators.",
																						    "Seleccione en que categoria o agrupamiento calcular los indicadores.");
			this.optionGroup.Text = _Divers.Iif_langue(Globals.Langue, "Critère de filtrage", "Filter criterion", "Filtrar por");
			this.panelHostGroup.Text = _Divers.Iif_langue(Globals.Langue, "Valeurs", "Values", "Valores");
			// The radios take their colour from the hidden hintLabel so they match the label style
			// of the base form.
			this.optionFour.ForeColor = this.hintLabel.ForeColor;
			this.optionTwo.ForeColor = this.hintLabel.ForeColor;
			this.optionThree.ForeColor = this.hintLabel.ForeColor;
			this.optionOne.ForeColor = this.hintLabel.ForeColor;

			// Index i-1 must hold the control type that OnOkClicked and the loading code cast to:
			// 0 PageRangeControl, 1 OptionsPanel, 2 RangeInput, 3 DayMonthInput.
			for (Int32 _i = 1; _i <= 4; _i++) {
				if (_i == 1)
					this.panels[_i - 1] = new PageRangeControl();
				else if (_i == 2)
					this.panels[_i - 1] = new OptionsPanel();
				else if (_i == 3)
					this.panels[_i - 1] = new RangeInput();
				else
					this.panels[_i - 1] = new DayMonthInput();
				
				// The panels sit where the hidden panelHostGroup is, so they share its position
				// and tab order.
				this.panels[_i - 1].Location = this.panelHostGroup.Location;
				this.panels[_i - 1].TabIndex = this.panelHostGroup.TabIndex;
				// Only the first panel starts visible, matching optionOne being checked by
				// default.
				this.panels[_i - 1].Visible = _i == 1;
				// Added to the form itself, not to panelHostGroup, because that group is hidden
				// and would hide its children too.
				this.Controls.Add(this.panels[_i - 1]);
			}

			// A non-empty filter must be at least two characters; its second character selects the
			// criterion, e.g. "x3..." loads RangeInput. A null filter also throws here.
			if (filter != "") {
				// The starting value does not matter, since TryParse always overwrites it.
				Int32 _type = 1;
				// If parsing fails, _type is set to 0 and nothing is loaded.
				System.Boolean __tryparse = Int32.TryParse(filter.Substring(1, 1), out _type);

				// Type 1 sets no Checked value because optionOne is already checked.
				if (_type == 1) {
					PageRangeControl _ucFiltreEvolution = (PageRangeControl)this.panels[0];
					// The whole filter string is passed, including its leading characters, so each
					// panel parses its own format.
					_ucFiltreEvolution.LoadSettings(filter);
				} else if (_type == 2) {
					// Setting Checked raises OnOptionCheckedChanged, which swaps the visible
					// panel.
					this.optionTwo.Checked = true;
					OptionsPanel _ucFiltreRegion = (OptionsPanel)this.panels[1];
					_ucFiltreRegion.LoadOptions(filter);
				} else if (_type == 3) {
					this.optionThree.Checked = true;
					RangeInput _ucFiltreProduit = (RangeInput)this.panels[2];
					_ucFiltreProduit.SetValuesFromText(filter);
				} else if (_type == 4) {
					this.optionFour.Checked = true;
					DayMonthInput _ucFiltreObjectDiffusion = (DayMonthInput)this.panels[3];
					_ucFiltreObjectDiffusion.SetValuesFromText(filter);
				}
			}
		}

		#endregion

		#region Méthodes

		#region protected

		#region Méthodes auto-générées

		/// <summary>
		/// The panels are child controls of the form, so base.Dispose releases them along with the
		/// other controls.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (this.components != null)
					this.components.Dispose();
			}

			base.Dispose(disposing);
		}

		#endregion

		#endregion

		#region private

		#region Méthodes auto-générées

		/// <summary>
		/// cancelButton closes with Cancel and noButton with No, while okButton relies on
		/// OnOkClicked. AcceptButton makes Enter run OnOkClicked, and CancelButton makes Escape
		/// close with Cancel. optionOne starts checked, matching the first panel being the one
		/// shown at start.
		/// </summary>
		private void InitializeComponent() {
			this.cancelButton = new DevComponents.DotNetBar.ButtonX();
			this.okButton = new DevComponents.DotNetBar.ButtonX();
			this.messagePanel = new DevComponents.DotNetBar.PanelEx();
			this.iconPictureBox = new System.Windows.Forms.PictureBox();
			this.optionGroup = new System.Windows.Forms.GroupBox();
			this.optionFour = new System.Windows.Forms.RadioButton();
			this.optionThree = new System.Windows.Forms.RadioButton();
			this.optionTwo = new System.Windows.Forms.RadioButton();
			this.optionOne = new System.Windows.Forms.RadioButton();
			this.panelHostGroup = new System.Windows.Forms.GroupBox();
			this.highlighter = new DevComponents.DotNetBar.Validator.Highlighter();
			this.noButton = new DevComponents.DotNetBar.ButtonX();
			this.hintLabel = new RennoRio._BaseClasses.LabelX();
			((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).BeginInit();
			this.optionGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// cancelButton
			// 
			this.cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.cancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(293, 282);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(77, 24);
			this.cancelButton.TabIndex = 5;
			this.cancelButton.Text = "&Cancel";
			// 
			// okButton
			// 
			this.okButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.okButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
			this.okButton.Location = new System.Drawing.Point(102, 282);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(77, 24);
			this.okButton.TabIndex = 3;
			this.okButton.Text = "&OK";
			this.okButton.Click += new System.EventHandler(this.OnOkClicked);
			// 
			// messagePanel
			// 
			this.messagePanel.AntiAlias = false;
			this.messagePanel.CanvasColor = System.Drawing.SystemColors.Control;
			this.messagePanel.Location = new System.Drawing.Point(55, 19);
			this.messagePanel.Name = "messagePanel";
			this.messagePanel.Size = new System.Drawing.Size(380, 32);
			this.messagePanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.messagePanel.Style.BorderWidth = 0;
			this.messagePanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.messagePanel.Style.GradientAngle = 90;
			this.messagePanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
			this.messagePanel.Style.WordWrap = true;
			this.messagePanel.TabIndex = 0;
			// 
			// iconPictureBox
			// 
			this.iconPictureBox.BackColor = System.Drawing.Color.Transparent;
			this.iconPictureBox.Location = new System.Drawing.Point(12, 12);
			this.iconPictureBox.Name = "iconPictureBox";
			this.iconPictureBox.Size = new System.Drawing.Size(32, 32);
			this.iconPictureBox.TabIndex = 5;
			this.iconPictureBox.TabStop = false;
			// 
			// optionGroup
			// 
			this.optionGroup.Controls.Add(this.optionFour);
			this.optionGroup.Controls.Add(this.optionThree);
			this.optionGroup.Controls.Add(this.optionTwo);
			this.optionGroup.Controls.Add(this.optionOne);
			this.optionGroup.Location = new System.Drawing.Point(64, 85);
			this.optionGroup.Name = "optionGroup";
			this.optionGroup.Size = new System.Drawing.Size(371, 54);
			this.optionGroup.TabIndex = 1;
			this.optionGroup.TabStop = false;
			this.optionGroup.Text = "Filter criterion";
			// 
			// optionFour
			// 
			this.optionFour.AutoSize = true;
			this.optionFour.Location = new System.Drawing.Point(280, 20);
			this.optionFour.Name = "optionFour";
			this.optionFour.Size = new System.Drawing.Size(66, 17);
			this.optionFour.TabIndex = 3;
			this.optionFour.TabStop = true;
			this.optionFour.Tag = "4";
			this.optionFour.Text = "Diffusion";
			this.optionFour.UseVisualStyleBackColor = true;
			this.optionFour.CheckedChanged += new System.EventHandler(this.OnOptionCheckedChanged);
			// 
			// optionThree
			// 
			this.optionThree.AutoSize = true;
			this.optionThree.Location = new System.Drawing.Point(192, 20);
			this.optionThree.Name = "optionThree";
			this.optionThree.Size = new System.Drawing.Size(73, 17);
			this.optionThree.TabIndex = 2;
			this.optionThree.TabStop = true;
			this.optionThree.Tag = "3";
			this.optionThree.Text = "Product";
			this.optionThree.UseVisualStyleBackColor = true;
			this.optionThree.CheckedChanged += new System.EventHandler(this.OnOptionCheckedChanged);
			// 
			// optionTwo
			// 
			this.optionTwo.AutoSize = true;
			this.optionTwo.Location = new System.Drawing.Point(104, 20);
			this.optionTwo.Name = "optionTwo";
			this.optionTwo.Size = new System.Drawing.Size(80, 17);
			this.optionTwo.TabIndex = 1;
			this.optionTwo.TabStop = true;
			this.optionTwo.Tag = "2";
			this.optionTwo.Text = "Geography";
			this.optionTwo.UseVisualStyleBackColor = true;
			this.optionTwo.CheckedChanged += new System.EventHandler(this.OnOptionCheckedChanged);
			// 
			// optionOne
			// 
			this.optionOne.AutoSize = true;
			this.optionOne.Checked = true;
			this.optionOne.Location = new System.Drawing.Point(16, 20);
			this.optionOne.Name = "optionOne";
			this.optionOne.Size = new System.Drawing.Size(82, 17);
			this.optionOne.TabIndex = 0;
			this.optionOne.TabStop = true;
			this.optionOne.Tag = "1";
			this.optionOne.Text = "Evolution";
			this.optionOne.UseVisualStyleBackColor = true;
			this.optionOne.CheckedChanged += new System.EventHandler(this.OnOptionCheckedChanged);
			// 
			// panelHostGroup
			// 
			this.panelHostGroup.Location = new System.Drawing.Point(64, 161);
			this.panelHostGroup.Name = "panelHostGroup";
			this.panelHostGroup.Size = new System.Drawing.Size(371, 99);
			this.panelHostGroup.TabIndex = 2;
			this.panelHostGroup.TabStop = false;
			this.panelHostGroup.Text = "Values";
			this.panelHostGroup.Visible = false;
			// 
			// highlighter
			// 
			this.highlighter.ContainerControl = this;
			// 
			// noButton
			// 
			this.noButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.noButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
			this.noButton.DialogResult = System.Windows.Forms.DialogResult.No;
			this.noButton.Location = new System.Drawing.Point(196, 282);
			this.noButton.Name = "noButton";
			this.noButton.Size = new System.Drawing.Size(77, 24);
			this.noButton.TabIndex = 4;
			this.noButton.Text = "A&nnuler";
			// 
			// hintLabel
			// 
			this.hintLabel.BackgroundStyle.Class = "";
			this.hintLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.hintLabel.Location = new System.Drawing.Point(388, 302);
			this.hintLabel.Name = "hintLabel";
			this.hintLabel.Size = new System.Drawing.Size(76, 23);
			this.hintLabel.TabIndex = 6;
			this.hintLabel.Text = "Hidden filter";
			this.hintLabel.TextAlignment = System.Drawing.StringAlignment.Far;
			this.hintLabel.Visible = false;
			// 
			// PanelChooserForm
			// 
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(464, 323);
			this.Controls.Add(this.hintLabel);
			this.Controls.Add(this.noButton);
			this.Controls.Add(this.panelHostGroup);
			this.Controls.Add(this.optionGroup);
			this.Controls.Add(this.messagePanel);
			this.Controls.Add(this.iconPictureBox);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PanelChooserForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).EndInit();
			this.optionGroup.ResumeLayout(false);
			this.optionGroup.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		#endregion

		#endregion
	}
}

/*
 * A panel that shows a count input and seven check boxes inside one group box, with texts chosen
 * by the current language. SerializeOptions writes the count and the ticked states into a
 * slash-delimited string, and LoadOptions reads that string back into the same controls. The field
 * positions of both methods must stay aligned. The constructor must run InitializeComponent before
 * any text is assigned.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Dialogs2
{
	/// <summary>
	/// Kept out of the designer toolbox. It is meant to be placed by code.
	/// </summary>
	[global::System.ComponentModel.ToolboxItem(false)]
	internal class OptionsPanel
		: global::System.Windows.Forms.UserControl
	{
		//Control overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing)
		{
			// components is only disposed on an explicit Dispose, not from the finalizer path.
			if (disposing) {
				if ((components != null)) {
					components.Dispose();
				}
			}
			// The base class is disposed on both paths, so the child controls it owns are released
			// even when disposing is false.
			base.Dispose(disposing);
		}

		/// <summary>
		/// InitializeComponent must run first, because the label, check box and count fields are
		/// null until it creates them.
		/// </summary>
		public OptionsPanel()
		{
			// The texts set in InitializeComponent are only design-time defaults. The lines below
			// replace them with the text for the current language.
			InitializeComponent();
			// Each call passes Globals.Langue with three candidate texts in French, English and
			// German order, and every control below uses that same order.
			this.CriteriaLabel.Text =
				RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue,
				@"Tous les Français correspondant  à", "Frenchmen corresponding to", "Übereinstimmende Franzosen");

			this.Option1CheckBox.Text =
				RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue,
				@"Mobilisés entre","Mobilized between", "Mobilisiert zwischen  ");

			this.Option2CheckBox.Text =
				RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue,
				@"Morts entre", "Died between", "Gestorben zwischen");

			this.Option3CheckBox.Text =
				RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue,
				@"Décorés","Decorated", "Ausgezeichnet");

			this.Option4CheckBox.Text =
				RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue,
				@"Morts <=", "Died<=", "Verstorben <=");

			this.Option5CheckBox.Text =
				RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue,
				@"IdB<=","BoI<=","Index<=");

			this.Option6CheckBox.Text =
				RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue,
				@"Infir.", "Inval.", "Inv.");

			this.Option7CheckBox.Text =
				RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue,
				@"Personnel","Staff", "Personal");

            // The up/down buttons step by one within the 1 to 999 range set in
            // InitializeComponent.
            CountInput.Increment = 1;

			this.QueriesGroupBox.Text =
				RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue,
				"Questionnaires", "Queries", "Anfragen");
		}

		/// <summary>
		/// Reads the format written by SerializeOptions. Position 2 is the count, and positions 3
		/// to 9 are Option1 to Option7 in order.
		/// </summary>
		internal void LoadOptions(string options)
		{
			Int32 b = 0;
            // If the count field does not parse, b stays 0 and that value is still assigned to
            // CountInput.
            Boolean _b = Int32.TryParse(MercatorApi.Api.StrExtract(options, "/", "/", 2), out b );
			this.CountInput.Value = b;
			// Only the exact lowercase text "true" ticks a box. Any other text, including "True"
			// or an empty field, unticks it.
			this.Option1CheckBox.Checked = (MercatorApi.Api.StrExtract(options, "/", "/", 3) == "true");
			this.Option2CheckBox.Checked = (MercatorApi.Api.StrExtract(options, "/", "/", 4) == "true");
			this.Option3CheckBox.Checked = (MercatorApi.Api.StrExtract(options, "/", "/", 5) == "true");
			this.Option4CheckBox.Checked = (MercatorApi.Api.StrExtract(options, "/", "/", 6) == "true");
			this.Option5CheckBox.Checked = (MercatorApi.Api.StrExtract(options, "/", "/", 7) == "true");
			this.Option6CheckBox.Checked = (MercatorApi.Api.StrExtract(options, "/", "/", 8) == "true");
			this.Option7CheckBox.Checked = (MercatorApi.Api.StrExtract(options, "/", "/", 9) == "true");
        }

		internal string SerializeOptions()
		{
			// Produces "/count/opt1/.../opt7/" with lowercase true/false, e.g. count 5 with
			// options 1 and 3 ticked gives "/5/true/false/true/false/false/false/false/". The
			// field order here must match the positions read in LoadOptions.
			return "/" + this.CountInput.Value + "/" + ((Option1CheckBox.Checked) ? "true" : "false") + "/" + ((Option2CheckBox.Checked) ? "true" : "false") + "/" + ((Option3CheckBox.Checked) ? "true" : "false") + "/" + ((Option4CheckBox.Checked) ? "true" : "false") + "/" + ((Option5CheckBox.Checked) ? "true" : "false") + "/" + ((Option6CheckBox.Checked) ? "true" : "false") + "/" + ((Option7CheckBox.Checked) ? "true" : "false") + "/";
        }
		
		/// <summary>
		/// Creates every child control and adds it to the group box while layout is suspended.
		/// BeginInit/EndInit on CountInput make its MinValue 1, MaxValue 999 and starting Value 1
		/// apply as one batch. The label and count sit on the top row, options 1 to 4 at y 45 and
		/// options 5 to 7 at y 72, each 82 wide and spaced 88 apart.
		/// </summary>
		private void InitializeComponent()
		{
			this.QueriesGroupBox = new System.Windows.Forms.GroupBox();
			this.Option7CheckBox = new RennoRio._BaseClasses.CheckBoxXReadOnly();
			this.Option6CheckBox = new RennoRio._BaseClasses.CheckBoxXReadOnly();
			this.Option5CheckBox = new RennoRio._BaseClasses.CheckBoxXReadOnly();
			this.Option4CheckBox = new RennoRio._BaseClasses.CheckBoxXReadOnly();
			this.Option3CheckBox = new RennoRio._BaseClasses.CheckBoxXReadOnly();
			this.Option2CheckBox = new RennoRio._BaseClasses.CheckBoxXReadOnly();
			this.Option1CheckBox = new RennoRio._BaseClasses.CheckBoxXReadOnly();
			this.CountInput = new RennoRio._BaseClasses.IntegerInputReadOnly();
			this.CriteriaLabel = new RennoRio._BaseClasses.LabelX();
			this.QueriesGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.CountInput)).BeginInit();
			this.SuspendLayout();
			this.QueriesGroupBox.Controls.Add(this.Option7CheckBox);
			this.QueriesGroupBox.Controls.Add(this.Option6CheckBox);
			this.QueriesGroupBox.Controls.Add(this.Option5CheckBox);
			this.QueriesGroupBox.Controls.Add(this.Option4CheckBox);
			this.QueriesGroupBox.Controls.Add(this.Option3CheckBox);
			this.QueriesGroupBox.Controls.Add(this.Option2CheckBox);
			this.QueriesGroupBox.Controls.Add(this.Option1CheckBox);
			this.QueriesGroupBox.Controls.Add(this.CountInput);
			this.QueriesGroupBox.Controls.Add(this.CriteriaLabel);
			this.QueriesGroupBox.Location = new System.Drawing.Point(0, 0);
			this.QueriesGroupBox.Name = "QueriesGroupBox";
			this.QueriesGroupBox.Size = new System.Drawing.Size(371, 99);
			this.QueriesGroupBox.TabIndex = 0;
			this.QueriesGroupBox.TabStop = false;
			this.QueriesGroupBox.Text = "Anfragen";
			this.Option7CheckBox.BackgroundStyle.Class = "";
			this.Option7CheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.Option7CheckBox.Location = new System.Drawing.Point(197, 72);
			this.Option7CheckBox.Name = "Option7CheckBox";
			this.Option7CheckBox.Size = new System.Drawing.Size(82, 23);
			this.Option7CheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.Option7CheckBox.TabIndex = 8;
			this.Option7CheckBox.Text = "Personal";
			this.Option6CheckBox.BackgroundStyle.Class = "";
			this.Option6CheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.Option6CheckBox.Location = new System.Drawing.Point(109, 72);
			this.Option6CheckBox.Name = "Option6CheckBox";
			this.Option6CheckBox.Size = new System.Drawing.Size(82, 23);
			this.Option6CheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.Option6CheckBox.TabIndex = 7;
			this.Option6CheckBox.Text = "Inv.";
			this.Option5CheckBox.BackgroundStyle.Class = "";
			this.Option5CheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.Option5CheckBox.Location = new System.Drawing.Point(21, 72);
			this.Option5CheckBox.Name = "Option5CheckBox";
			this.Option5CheckBox.Size = new System.Drawing.Size(82, 23);
			this.Option5CheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.Option5CheckBox.TabIndex = 6;
			this.Option5CheckBox.Text = "Index<=";
			this.Option4CheckBox.BackgroundStyle.Class = "";
			this.Option4CheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.Option4CheckBox.Location = new System.Drawing.Point(285, 45);
			this.Option4CheckBox.Name = "Option4CheckBox";
			this.Option4CheckBox.Size = new System.Drawing.Size(82, 23);
			this.Option4CheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.Option4CheckBox.TabIndex = 5;
			this.Option4CheckBox.Text = "Verstorben <=";
			this.Option3CheckBox.BackgroundStyle.Class = "";
			this.Option3CheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.Option3CheckBox.Location = new System.Drawing.Point(197, 45);
			this.Option3CheckBox.Name = "Option3CheckBox";
			this.Option3CheckBox.Size = new System.Drawing.Size(82, 23);
			this.Option3CheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.Option3CheckBox.TabIndex = 4;
			this.Option3CheckBox.Text = "Ausgezeichnet";
			this.Option2CheckBox.BackgroundStyle.Class = "";
			this.Option2CheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.Option2CheckBox.Location = new System.Drawing.Point(109, 45);
			this.Option2CheckBox.Name = "Option2CheckBox";
			this.Option2CheckBox.Size = new System.Drawing.Size(82, 23);
			this.Option2CheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.Option2CheckBox.TabIndex = 3;
			this.Option2CheckBox.Text = "Gestorben zwischen";
			this.Option1CheckBox.BackgroundStyle.Class = "";
			this.Option1CheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.Option1CheckBox.Location = new System.Drawing.Point(21, 45);
			this.Option1CheckBox.Name = "Option1CheckBox";
			this.Option1CheckBox.Size = new System.Drawing.Size(82, 23);
			this.Option1CheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.Option1CheckBox.TabIndex = 2;
			this.Option1CheckBox.Text = "Mobilisiert zwischen  ";
			this.CountInput.BackgroundStyle.Class = "DateTimeInputBackground";
			this.CountInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.CountInput.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
			this.CountInput.Location = new System.Drawing.Point(162, 21);
			this.CountInput.MaxValue = 999;
			this.CountInput.MinValue = 1;
			this.CountInput.Name = "CountInput";
			this.CountInput.ShowUpDown = true;
			this.CountInput.Size = new System.Drawing.Size(62, 20);
			this.CountInput.TabIndex = 1;
			this.CountInput.Value = 1;
			this.CriteriaLabel.BackgroundStyle.Class = "";
			this.CriteriaLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.CriteriaLabel.Location = new System.Drawing.Point(6, 19);
			this.CriteriaLabel.Name = "CriteriaLabel";
			this.CriteriaLabel.Size = new System.Drawing.Size(135, 23);
			this.CriteriaLabel.TabIndex = 0;
			this.CriteriaLabel.Text = "Übereinstimmende Franzosen";
			this.CriteriaLabel.TextAlignment = System.Drawing.StringAlignment.Far;

			this.AutoScaleDimensions = new System.Drawing.SizeF(6.0F, 13.0F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.QueriesGroupBox);
			this.Name = "OptionsPanel";
			this.Size = new System.Drawing.Size(375, 99);
			this.QueriesGroupBox.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.CountInput)).EndInit();
			this.ResumeLayout(false);

        }

		/// <summary>
		/// This container is disposed by Dispose only when disposing is true.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox QueriesGroupBox;
		private RennoRio._BaseClasses.LabelX CriteriaLabel;
		/// <summary>
		/// Internal so other code in the assembly can read the ticked state; it is serialized at
		/// position 3.
		/// </summary>
		internal RennoRio._BaseClasses.CheckBoxXReadOnly Option1CheckBox;
		/// <summary>
		/// Its Value becomes the first field of the serialized string.
		/// </summary>
		internal RennoRio._BaseClasses.IntegerInputReadOnly CountInput;
		internal RennoRio._BaseClasses.CheckBoxXReadOnly Option7CheckBox;
		internal RennoRio._BaseClasses.CheckBoxXReadOnly Option6CheckBox;
		internal RennoRio._BaseClasses.CheckBoxXReadOnly Option5CheckBox;
		internal RennoRio._BaseClasses.CheckBoxXReadOnly Option4CheckBox;
		internal RennoRio._BaseClasses.CheckBoxXReadOnly Option3CheckBox;
		internal RennoRio._BaseClasses.CheckBoxXReadOnly Option2CheckBox;

	}

}

/*
 * Dialog that asks which source and destination sequencers, filters and minimum quantity to use
 * when generating countermarks, built on the automatic-procedure dialog it inherits. On load it
 * may lock the destination sequencer to a value read from Globals.ParamsMap. Each change of
 * destination narrows the source sequencer list to the identifiers listed in that destination's
 * CONTINUED_STREAM_ID. On OK it gathers the inherited where clause, both sequencer rows and the
 * minimum into GenerationResult, which is assigned only there, before closing with
 * DialogResult.OK.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
namespace RennoRio.Forms.Gescom.GescomDialogs
{
	/// <summary>
    /// Dialogue de création de nouvelles contremarques
	/// </summary>
	public class GescomAskCountermarksGeneration : GescomAskAutomaticProcedures
	{

        /// <summary>
        /// Set only by buttonOk_Click, just before the dialog result becomes OK.
        /// </summary>
        internal GescomAskCountermarksGenerationRet GenerationResult;

        /// <summary>
        /// True while OrigSequenceTree is bound to the list filtered from a destination's
        /// CONTINUED_STREAM_ID, so that losing that list rebinds the default list once instead of
        /// on every change.
        /// </summary>
        private Boolean _DataSourceVA = false;

        private System.ComponentModel.IContainer components;
        private GescomAskCountermarksGenerationPanel panelSpecif;

        /// <summary>
        /// Constructeur
        /// </summary>
        public GescomAskCountermarksGeneration(RennoRio.Engine.Gescom.Billing.TypeVAEnum typeVA)
            : base(typeVA, _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(698006), StringTable.StringPool.GetString(698061), StringTable.StringPool.GetString(698108)), 3, -4)
		{
			
			InitializeComponent();
			 
			// Runs after InitializeComponent, so it replaces the class name the designer writes
			// into Text with an empty caption.
			Text="";
		}
        /// <summary>
        /// Retourne le champ de saisie du minimum avant génération d'une contremarque.
        /// </summary>
        public RennoRio._BaseClasses.DoubleInputReadOnlyPro DoubleInputMinimum
        {
            // Hands out the panel's own input control rather than its value, so a caller can
            // preset or read the minimum; buttonOk_Click reads the same control's Value into
            // GenerationResult.Minimum.
            get {
                return panelSpecif.QuantityInput;
            }
        }

        private void me_Load(System.Object sender, System.EventArgs e)
        {
            panelSpecif.BackColor = this.BackColor;		// Car le BackColor n'est pas récupérable du designer (sans doute pour tout le GroupPanel)
            labelSequencDest.Text = MercatorController.xFunctions.xLibTypeDoc(StringTable.StringPool.GetString(12802), 4, Globals.Langue) + StringTable.StringPool.GetString(518576);
            if (Globals.ParamsMap[StringTable.StringPool.GetString(130688)] != StringTable.StringPool.GetString(131040))  // Liste déjà calculée ? -> On présélectionne alors ce séquenceur
            {
                
                // An empty entry means there is no sequencer to preselect, so the destination
                // stays editable.
                if (Globals.ParamsMap[StringTable.StringPool.GetString(130688)] != "")
                {
                    DestSequenceTree.SelectedValue = Globals.ParamsMap[StringTable.StringPool.GetString(130688)];
                    DestSequenceTree.Enabled = false;
                    // SelectedValue stays null when the stored identifier matches no item in the
                    // tree; the user is warned and OK is disabled.
                    if (DestSequenceTree.SelectedValue == null)
                    {
                        Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(131251), StringTable.StringPool.GetString(131352), StringTable.StringPool.GetString(131455)));
                        ButtonOk.Enabled = false;
                    }
                }
            }
            // Lets an installed customizer adjust the dialog last, after the defaults above are in
            // place.
            if (Globals.MainInstance.Customizer != null)
            {
                if (Globals.MainInstance.Customizer is RennoRio.ICustomizers.IDialogLoadCustomizer)
                {
                    RennoRio.ICustomizers.IDialogLoadCustomizer c = (RennoRio.ICustomizers.IDialogLoadCustomizer)Globals.MainInstance.Customizer;
                    c.DialogLoadCustomize(this);

                }

            }

        }

        /// <summary>
        /// Changement de séquenceur de destination
        /// </summary>
	    private void comboEditorSequenc2_SelectedValueChanged(System.Object sender, System.EventArgs e)
	    {
		    // Stays null when nothing is selected or no row matches, which sends control to the
		    // reset branch.
		    string sequencerOrig = null;
		    if (DestSequenceTree.SelectedValue != null)
		    {
                System.Data.DataRow[] dr = dt_sequenc.Select(string.Format("ID_SEQUENCE = {0}", MercatorApi.Api.UnquoteSql(DestSequenceTree.SelectedValue.ToString())));
                if (dr.Length > 0)
                {
                    // Only the first matching row is used.
                    sequencerOrig = dr[0]["CONTINUED_STREAM_ID"].ToString();
                    
                }
		    }
		    if (!string.IsNullOrEmpty(sequencerOrig)) {
                

                    //Mise a jour de la grilles avec uniquement avec les permis de "CONTINUED_STREAM_ID"
                    string[] arrayResult = sequencerOrig.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			    // Example: "12/15/" splits into "12" and "15"; the trailing separator yields no
			    // empty entry because of RemoveEmptyEntries.
			    string[] array = arrayResult;
			    StringBuilder selectVA;
			    selectVA = new StringBuilder();
			    // A value made only of '/' characters splits into nothing; the 1=2 filter then
			    // matches no row and the source list is empty.
			    if (array.Length == 0)
			    {
				    selectVA.Append("1=2"); // Ne doit aps se produire
			    }
			    else
			    {
				    selectVA.AppendFormat("ORIGINAL_STREAM_ID = \"{0}\"", _typeSequencOrig);
				    // Each identifier becomes an ID_SEQUENCE equality, with " OR " inserted before
				    // every term but the first.
				    for (int i = 0; i < array.Length; i++)
				    {
					    if (i > 0)
					    {
						    selectVA.Append(" OR ");
					    }
					    selectVA.AppendFormat("ID_SEQUENCE = \"{0}\"", MercatorApi.Api.UnquoteSql(array[i]).Trim());
				    }
				    selectVA.Append("");
			    }

			    OrigSequenceTree.DataSource = MercatorApi.Api.DataTableFilter(dt_sequenc, selectVA.ToString());
                            // Marks the filtered binding; then column 0 is fixed at 45 and column
                            // 1 takes the remaining width less 35, so a tree 300 wide gives 300 -
                            // 45 - 35 = 220.
                            _DataSourceVA = true;
                                // Colonne 1.
                                OrigSequenceTree.AdvTree.Columns[0].Width.Absolute = 45;
                                // Colonne 2.
                    OrigSequenceTree.AdvTree.Columns[1].Width.Absolute = this.OrigSequenceTree.Width - OrigSequenceTree.AdvTree.Columns[0].Width.Absolute - 35;


                        }
                        else
                        {
                            // Without a continuation list the source tree falls back to every row
                            // of the original stream type, but only if a filtered list was bound
                            // before.
                            if (_DataSourceVA)
                            {
                    OrigSequenceTree.DataSource = MercatorApi.Api.DataTableFilter(dt_sequenc, "ORIGINAL_STREAM_ID = " + _typeSequencOrig.ToString() + "");
                                _DataSourceVA = false;
                                                // Colonne 1.
                                                OrigSequenceTree.AdvTree.Columns[0].Width.Absolute = 45;
                                                // Colonne 2.
                    OrigSequenceTree.AdvTree.Columns[1].Width.Absolute = this.OrigSequenceTree.Width - OrigSequenceTree.AdvTree.Columns[0].Width.Absolute - 35;
                            }
                        }

                    }


	    /// <summary>
	    /// Appui sur "OK", calcule légère validation et Quitte
	    /// </summary>
        private void buttonOk_Click(System.Object sender, System.EventArgs e)
        {
            // getWhereClause comes from the base dialog; a null result is handled by moving focus
            // to OrigSequenceTree and keeping the dialog open.
            string w = getWhereClause();

            if (w == null)
            {
                _Divers.FocusError(OrigSequenceTree);
                return;
            }

            if (DestSequenceTree.SelectedValue == null)
            {
                _Divers.FocusError(DestSequenceTree);
                return;
            }

            // Indexing [0] requires each selected identifier to match a row of dt_sequenc.
            System.Data.DataRow drSeqOrig = dt_sequenc.Select(string.Format("ID_SEQUENCE = {0}", MercatorApi.Api.UnquoteSql(OrigSequenceTree.SelectedValue.ToString())))[0];
            System.Data.DataRow drSeqDest = dt_sequenc.Select(string.Format("ID_SEQUENCE = {0}", MercatorApi.Api.UnquoteSql(DestSequenceTree.SelectedValue.ToString())))[0];

            GenerationResult = new GescomAskCountermarksGenerationRet(drSeqOrig, drSeqDest, w, panelSpecif.QuantityInput.Value);

            // Setting DialogResult closes a modally shown form.
            DialogResult = System.Windows.Forms.DialogResult.OK;

	    }

        /// <summary>
        /// Résultat de la boite de dialogue
        /// </summary>
        public class GescomAskCountermarksGenerationRet
        {
            /// <summary>
            /// Holds the dialog's answer: the two sequencer rows, the where clause and the minimum,
            /// all fixed at construction; whereFilter alone is internal and can be reassigned
            /// within the assembly.
            /// </summary>
            private System.Data.DataRow _SequencOrig;
            private System.Data.DataRow _SequencDest;
            internal string whereFilter;
            private double _Minimum;

            public GescomAskCountermarksGenerationRet(System.Data.DataRow sequencOrig, System.Data.DataRow sequencDest, string whereClause, double minimum)
            {
                _SequencOrig = sequencOrig;
                _SequencDest = sequencDest;
                whereFilter = whereClause;
                _Minimum = minimum;
            }

            public System.Data.DataRow SequencOrig
            {
                get { return _SequencOrig; }
            }
            public System.Data.DataRow SequencDest
            {
                get { return _SequencDest; }
            }
            public string WhereClause
            {
                get { return whereFilter; }
            }
            public double Minimum
            { get { return _Minimum; } }
        }

        #region Code généré par le Concepteur Windows Form
        [System.Diagnostics.DebuggerStepThrough()]
        protected override void Dispose(bool disposing)
        {
            // Releases designer components only when called from Dispose, not from a finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        
        /// <summary>
        /// Designer layout: the date pickers and document inputs are wrapped in BeginInit/EndInit
        /// so their settings apply together, and each SetChildIndex(…, 0) moves a control to the
        /// front, so buttonMaximise, set last, ends frontmost.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.panelSpecif = new GescomAskCountermarksGenerationPanel();
            ((System.ComponentModel.ISupportInitialize)(this.DateEndPicker)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DateStartPicker)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DocMinInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DocMaxInput)).BeginInit();
            this.SuspendLayout();
            // 
            // ButtonCancel
            // 
            this.ButtonCancel.Location = new System.Drawing.Point(246, 438);
            // 
            // ButtonOk
            // 
            this.ButtonOk.Location = new System.Drawing.Point(163, 438);
            this.ButtonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // DateEndPicker
            // 
            this.DateEndPicker.BackgroundStyle.Class = "DateTimeInputBackground";
            this.DateEndPicker.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateEndPicker.ButtonDropDown.Visible = true;
            this.DateEndPicker.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
            this.DateEndPicker.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
            this.DateEndPicker.MonthCalendar.BackgroundStyle.Class = "";
            this.DateEndPicker.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateEndPicker.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            this.DateEndPicker.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            this.DateEndPicker.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.DateEndPicker.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.DateEndPicker.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.DateEndPicker.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            this.DateEndPicker.MonthCalendar.CommandsBackgroundStyle.Class = "";
            this.DateEndPicker.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateEndPicker.MonthCalendar.DisplayMonth = new System.DateTime(2009, 2, 1, 0, 0, 0, 0);
            this.DateEndPicker.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
            this.DateEndPicker.MonthCalendar.MarkedDates = new System.DateTime[0];
            this.DateEndPicker.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
            this.DateEndPicker.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.DateEndPicker.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            this.DateEndPicker.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.DateEndPicker.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.DateEndPicker.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateEndPicker.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
            // 
            // DateStartPicker
            // 
            this.DateStartPicker.BackgroundStyle.Class = "DateTimeInputBackground";
            this.DateStartPicker.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateStartPicker.ButtonDropDown.Visible = true;
            this.DateStartPicker.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
            this.DateStartPicker.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
            this.DateStartPicker.MonthCalendar.BackgroundStyle.Class = "";
            this.DateStartPicker.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateStartPicker.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            this.DateStartPicker.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            this.DateStartPicker.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.DateStartPicker.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.DateStartPicker.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.DateStartPicker.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            this.DateStartPicker.MonthCalendar.CommandsBackgroundStyle.Class = "";
            this.DateStartPicker.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateStartPicker.MonthCalendar.DisplayMonth = new System.DateTime(2009, 2, 1, 0, 0, 0, 0);
            this.DateStartPicker.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
            this.DateStartPicker.MonthCalendar.MarkedDates = new System.DateTime[0];
            this.DateStartPicker.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
            this.DateStartPicker.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.DateStartPicker.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            this.DateStartPicker.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.DateStartPicker.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.DateStartPicker.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateStartPicker.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
            // 
            // DocMinInput
            // 
            this.DocMinInput.Border.Class = "TextBoxBorder";
            this.DocMinInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // DocMaxInput
            // 
            this.DocMaxInput.Border.Class = "TextBoxBorder";
            this.DocMaxInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // textBoxTiers
            // 
            this.textBoxTiers.Border.Class = "TextBoxBorder";
            this.textBoxTiers.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // buttonMaximise
            // 
            this.buttonMaximise.Location = new System.Drawing.Point(446, 430);
            // 
            // OrigSequenceTree
            // 
            // 
            // 
            // 
            this.OrigSequenceTree.BackgroundStyle.Class = "TextBoxBorder";
            this.OrigSequenceTree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.OrigSequenceTree.ButtonDropDown.Visible = true;
            // 
            // DestSequenceTree
            // 
            // 
            // 
            // 
            this.DestSequenceTree.BackgroundStyle.Class = "TextBoxBorder";
            this.DestSequenceTree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DestSequenceTree.ButtonDropDown.Visible = true;
            this.DestSequenceTree.Location = new System.Drawing.Point(135, 392);
            this.DestSequenceTree.SelectedValueChanged += new System.EventHandler(this.comboEditorSequenc2_SelectedValueChanged);
            // 
            // labelSequencDest
            // 
            // 
            // 
            // 
            this.labelSequencDest.BackgroundStyle.Class = "";
            this.labelSequencDest.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelSequencDest.Location = new System.Drawing.Point(-2, 389);
            // 
            // panelSpecif
            // 
            this.panelSpecif.Location = new System.Drawing.Point(55, 339);
            this.panelSpecif.Name = "panelSpecif";
            this.panelSpecif.Size = new System.Drawing.Size(369, 47);
            this.panelSpecif.TabIndex = 12;
            // 
            // GescomAskCountermarksGeneration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(490, 474);
            this.Controls.Add(this.panelSpecif);
            this.DoubleBuffered = true;
            this.Name = "GescomAskCountermarksGeneration";
            this.Text = "GescomAskCountermarksGeneration";
            this.Load += new System.EventHandler(this.me_Load);
            this.Controls.SetChildIndex(this.labelSequencDest, 0);
            this.Controls.SetChildIndex(this.panelSpecif, 0);
            this.Controls.SetChildIndex(this.OrigSequenceTree, 0);
            this.Controls.SetChildIndex(this.DestSequenceTree, 0);
            this.Controls.SetChildIndex(this.ButtonOk, 0);
            this.Controls.SetChildIndex(this.ButtonCancel, 0);
            this.Controls.SetChildIndex(this.DateStartPicker, 0);
            this.Controls.SetChildIndex(this.DateEndPicker, 0);
            this.Controls.SetChildIndex(this.DocMinInput, 0);
            this.Controls.SetChildIndex(this.DocMaxInput, 0);
            this.Controls.SetChildIndex(this.textBoxTiers, 0);
            this.Controls.SetChildIndex(this.buttonMaximise, 0);
            ((System.ComponentModel.ISupportInitialize)(this.DateEndPicker)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DateStartPicker)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DocMinInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DocMaxInput)).EndInit();
            this.ResumeLayout(false);
        }
         
        #endregion

    }
}

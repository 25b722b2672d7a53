/*
 * Builds a dialog that collects filter choices for the V, A and P document types and turns them
 * into a SQL batch string, which the caller reads from resultQuery. The constructor fills the type
 * list and runs one batch. That batch's first table becomes DtAsk, and the whole DataSet goes to a
 * right-hand panel of extra filters. Selecting a type filters DtAsk into the journal list through
 * OnTypeSelectionChanged. The linked-documents and PDF boxes hide the range filters through
 * ActivateForListDocuments, and the maximise button opens or closes the right panel through
 * ToggleRightPanel. ButtonOk_Click reads every control, including the open right panel, and writes
 * resultQuery. An optional engine object may customise the dialog on Load and again on FormClosed.
 */
#pragma warning disable 1591

using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Dialogs2;
using RennoRio.Forms.Param;

namespace RennoRio.Forms.Hist.HistDialogs
{
	/// <summary>
	/// Callers pass the type, an optional customizer object and the fromMore flag, show the form,
	/// and after an OK result read resultQuery together with the public controls.
	/// </summary>
	public class HistAskDoc : _BaseClasses.BaseForm2007
	{
		/// <summary>
        /// Indique si le dialogue a un engine rattaché
		/// </summary>
		private object engine;

        /// <summary>
        /// Type du dialogue [facture|avoir]
        /// </summary>
		private HistFormTypes formType;

        //--------------------------------------------------------------------------------
        /// <summary>
        /// BoolOri
        /// </summary>
        private bool boolOri;

        //--------------------------------------------------------------------------------
        /// <summary>
        /// DataTable interrogatif
        /// </summary>
        private System.Data.DataTable DtAsk;

        /// <summary>
        /// Created only when the constructor's batch succeeds, so it stays null otherwise. It is
        /// docked right and hidden, and its initialized flag records whether it is open.
        /// </summary>
        private HistAskDocRightPanel panelRight;
        /// <summary>
        /// Holds designer components that Dispose releases; nothing in this form adds to it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DevComponents.DotNetBar.PanelEx panelEx1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private _BaseClasses.LabelX labelX6;
        private _BaseClasses.LabelX labelX7;
        private _BaseClasses.ListDates listDates1;
        /// <summary>
        /// The public controls let code outside the form, such as a customizer, read or change the
        /// filter values.
        /// </summary>
        public DevComponents.DotNetBar.ButtonX ButtonCancel;
        public DevComponents.DotNetBar.ButtonX ButtonOk;
        public _BaseClasses.MercatorDateTimeInput dateTimeInput2;
        public _BaseClasses.MercatorDateTimeInput dateTimeInput1;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private _BaseClasses.LabelX labelX1;
        public _BaseClasses.TorlevikListViewEx listViewType;
        public _BaseClasses.Integer64InputReadOnlyPro integerInputDocMin;
        public _BaseClasses.Integer64InputReadOnlyPro integerInputDocMax;
        private _BaseClasses.LabelX labelX4;
        public DevComponents.DotNetBar.Controls.TextBoxX textBoxTiers;
        public _BaseClasses.TorlevikListViewEx listViewJournaux;
        public _BaseClasses.CheckBoxXReadOnly checkBoxLies;
        public _BaseClasses.CheckBoxXReadOnly checkBoxPdf;
        public DevComponents.DotNetBar.ButtonX buttonMaximise;
        private _BaseClasses.TransferValue transferValue1;
        private _BaseClasses.TransferValue transferValue2;
        public _BaseClasses.CheckBoxXReadOnly checkBoxOri;

        /// <summary>
        /// Stays empty until OK succeeds. It then holds either the marker
        /// "StandartRecordingOfInvoice" or the built SQL text.
        /// </summary>
        internal string resultQuery = "";

        /// <summary>
        /// Kept so ActivateForListDocuments can restore the PDF box's visibility after the
        /// linked-documents box is unticked, without checking the options again.
        /// </summary>
        private bool showSequences = true;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="type"></param>
        /// <param name="customizer"></param>
        /// <param name="fromMore"></param>
        public HistAskDoc(HistFormTypes type, object customizer, bool fromMore)
        {
            // formType and engine are stored first because later constructor steps and the event
            // handlers read them.
            formType = type;
            engine = customizer;
            // InitializeComponent already subscribes OnTypeSelectionChanged to listViewType, so
            // every later selection change in this constructor runs that handler.
            InitializeComponent();

            this.pictureBox1.Image = _Divers.GetSystemImageQuestion();

            _Divers.ChangeForeColor(this.panelEx1);
            if(type == HistFormTypes.V)
            {
                this.panelEx1.Text = _Divers.Iif_langue(Globals.Langue, "Tirage - Paramètres", "Tirage - Parameters", "Tirage - Parámetros");
            }
            else if (type == HistFormTypes.A)
            {
                this.panelEx1.Text = _Divers.Iif_langue(Globals.Langue, "Avoirs - Paramètres", "Credits - Parameters", "Créditos - Parámetros");
            }
            else if (type == HistFormTypes.P)
            {
                this.panelEx1.Text = _Divers.Iif_langue(Globals.Langue, "Proformat - Paramètres", "Proforma - Parameters", "Proforma - Parámetros");
            }
            this.listViewType.UseCompatibleStateImageBehavior = false;//302600

            // Pro-formas list 4 document types. The others list 5, or 6 when the
            // MultipleTransferWithoutPaper option is set. Each item's Tag is its zero-based index,
            // which OnTypeSelectionChanged maps back to Coderes = Tag + 1.
            int TypeNumber = 5;
            if (type == HistFormTypes.P)
                // les proformat n'ont pas de tirage de transfert
                TypeNumber = 4;
            else if (Globals.OptionsValue.Contains("MultipleTransferWithoutPaper"))//374298++
                TypeNumber = 6;

            // Example: for V without the option, i runs 1 to 5, giving labels 1 to 5 with Tags 0
            // to 4.
            for (int i = 1; i <= TypeNumber; i++)
            {
                // The label comes from the type letter together with the 1-based position i.
                GreyableListViewItem item = new GreyableListViewItem(MercatorController.xFunctions.xLibTypeDoc(type.ToString(), i, Globals.Langue));
                item.Tag = i - 1;
                this.listViewType.Items.Add(item);
            }

            //--------------------------------------------------------
            // si c'est un document qui ne soit pas proformat on peut tirer un bordereau d'envoi approprié au besoins, sauf si on a pas la version minimum
            if (type != HistFormTypes.P)
            {
                // A seventh entry (Tag 6) is added only from version 850 on, outside the
                // MultipleTransferWithoutPaper option and the ModeCzech site. The form grows by 18
                // pixels so that one more row fits.
                if (Globals.VersionNumber >= 850)
                {
                    if (!Globals.OptionsValue.Contains("MultipleTransferWithoutPaper"))
                    {
                        // Mode Czeck OK
                        if (Globals.NomSiteValue != "ModeCzech")
                        {//288298
                            // Label number 7 is paired with Tag 6, so OnTypeSelectionChanged maps
                            // this entry to code 7.
                            GreyableListViewItem item = new GreyableListViewItem(MercatorController.xFunctions.xLibTypeDoc(type.ToString(), 7, Globals.Langue));
                            item.Tag = 6;
                            this.listViewType.Items.Add(item);
                            if (!Globals.DesignModeFlag)
                            {//330341 Grandeur du dialogue à 10 items au lieu de 9
                                this.Height += 18;
                            }
                        }
                    }
                }
            }
            // At run time these controls are pinned to the top so that the height changes made in
            // this constructor do not move or stretch them.
            if (!Globals.DesignModeFlag)
            {
                this.listViewType.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                this.listViewJournaux.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                this.labelX6.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                this.integerInputDocMin.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                this.transferValue1.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                this.integerInputDocMax.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                this.labelX7.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                this.dateTimeInput1.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                this.transferValue2.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                this.dateTimeInput2.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                // listDates1 keeps its bottom anchor as well as its top one. The OK, Cancel and
                // maximise buttons and the three check boxes are not re-anchored, so they keep the
                // designer's bottom anchor.
                this.listDates1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            }

            // ------------ Langue
            this.ButtonCancel.Text = MercatorApi.Api.Iif_langue(Globals.Langue, 1);
            if (type == HistFormTypes.V)
            {
                this.labelX4.Text = _Divers.Iif_langue(Globals.Langue, "Code tiers", "Entity", "Código entidad");
            }
            else if (type == HistFormTypes.A)
            {
                this.labelX4.Text = _Divers.Iif_langue(Globals.Langue, "Code client", "Client code", "Código cliente");
            }
            else if (type == HistFormTypes.P)
            {
                // Pro-formas send no third-party filter, so both the label and the text box are
                // hidden.
                this.labelX4.Visible = false;
                this.textBoxTiers.Visible = false;
            }
            this.labelX1.Text = _Divers.Iif_langue(Globals.Langue, "Type", "Type", "Tipo");
            this.labelX6.Text = _Divers.Iif_langue(Globals.Langue, "Intervalle de factures", "Intervalle de factures", "Intervalle de factures");
            this.labelX7.Text = _Divers.Iif_langue(Globals.Langue, "Intervalle de dates", "Dates interval", "Intervalle de dates");

            // Ampersands are removed so the label shows no mnemonic marker.
            this.checkBoxLies.Text = _Divers.Iif_langue(Globals.Langue, "Documents liés", "Linked documents", "Documentos ligados").Replace("&", "");
            this.checkBoxPdf.Text = _Divers.Iif_langue(Globals.Langue, "PDF", "PDF", "PDF");
            this.checkBoxOri.Text = _Divers.Iif_langue(Globals.Langue, "ORI", "ORI", "ORI");

            _Divers.InitDateInputs(this.dateTimeInput1, this.dateTimeInput2);

            // If the type is none of V, A or P, sqlAsk stays empty and the exec below names no
            // procedure.
            string sqlAsk = "";
            if (type == HistFormTypes.V)
            {
                sqlAsk = "usp_Facturation_Interro @Operation=0";
            }
            else if (type == HistFormTypes.A)
            {
                sqlAsk = "usp_Avoirs_Interro @Operation=0";
            }
            else if (type == HistFormTypes.P)
            {
                sqlAsk = "usp_Proformat_Interro @Operation=0";
            }
            // Values placed inside quotes pass through UnquoteSql before being put into the SQL
            // text, here and in every later filter.
            if (Globals.ParamsMap[Params.khDossierNumerisation] != "")
                sqlAsk = sqlAsk + ", @tabDossiers='" + MercatorApi.Api.UnquoteSql(Globals.ParamsMap[Params.khDossierNumerisation]) + "'";
            // Only V statements go through ParamSequencesForm.AppendSuffix, which may change
            // sqlAsk through the ref parameter.
            if (type == HistFormTypes.V)
                ParamSequencesForm.AppendSuffix(ref sqlAsk);

            // One batch returns several result sets. The first (Coderes, LibRes) becomes DtAsk,
            // the journal list keyed by type. The whole batch goes to the right panel, so at least
            // 6 tables are needed. Outside the VFP host, the journal list query adds one more
            // result set, chosen by D (0) or other (1).
            string sqlFormat = "create table #JeuAsk(Coderes int not null primary key, LibRes nvarchar(3)) exec {2}, @Langue='{0}', @UserNum={1}"
                + MercatorApi.Api.Iif(Globals.CurrentUser["RepCompt"].ToString() != "", ", @Rep='" + MercatorApi.Api.UnquoteSql(Globals.CurrentUser["RepCompt"].ToString()) + "'", "")
                + " exec usp_TypeDoc_Choix @Langue='{0}'"
                + MercatorApi.Api.Iif(Globals.CurrentUser["RepCompt"].ToString() != "", ", @Rep='" + MercatorApi.Api.UnquoteSql(Globals.CurrentUser["RepCompt"].ToString()) + "'", "")
                + " ";
            // {0} is the language, {1} the user number and {2} the procedure call built above. The
            // temporary table #JeuAsk is created in the same batch, before that procedure runs.
            // When RepCompt is not empty, its value is added as @Rep to both the interrogation
            // call and usp_TypeDoc_Choix.
            string sql = string.Format(sqlFormat, Globals.Langue, Globals.CurrentUser["UserNum"], sqlAsk);
            if (!Globals.HostedInVfpFlag)
            {
                // @Operation is 0 for V, and 1 for A and P.
                sql += string.Format(" exec usp_Journaux_Choix @Operation={0} ", type == HistFormTypes.V ? "0" : "1");
            }
            // The whole batch runs against the RepDataValue database in one call and returns every
            // result set in one DataSet.
            DataSet Ds = MercatorApi.Api.Zselect(Globals.RepDataValue, sql);
            // If the batch fails or returns too few tables, the dialog stays open but every action
            // control is disabled. DtAsk and panelRight then stay null.
            if (Ds == null || Ds.Tables.Count < 6)
            {
                this.ButtonOk.Enabled = false;
                this.listViewType.Enabled = false;
                this.listViewJournaux.Enabled = false;
                this.buttonMaximise.Enabled = false;
                this.checkBoxLies.Enabled = false;
                this.checkBoxPdf.Enabled = false;
            }
            else
            {
                MercatorApi.Api.TrimEndDataTable(Ds.Tables[0]);
                // DtAsk must be set before the first type item is selected below, because that
                // selection runs OnTypeSelectionChanged, which filters DtAsk.
                this.DtAsk = Ds.Tables[0];//437886

                // Each ControlStateSerializer is stored in its control's Tag, so anything that
                // reads Tag on these controls gets the serializer.
                this.listViewType.Tag = new ControlStateSerializer(this.listViewType);
                this.textBoxTiers.Tag = new ControlStateSerializer(this.textBoxTiers);
                this.listViewType.Tag = new ControlStateSerializer(this.listViewType);
                this.listViewJournaux.Tag = new ControlStateSerializer(this.listViewJournaux);
                this.integerInputDocMin.Tag = new ControlStateSerializer(this.integerInputDocMin);
                this.integerInputDocMax.Tag = new ControlStateSerializer(this.integerInputDocMax);
                this.dateTimeInput1.Tag = new ControlStateSerializer(this.dateTimeInput1);
                this.dateTimeInput2.Tag = new ControlStateSerializer(this.dateTimeInput2);
                this.checkBoxLies.Tag = new ControlStateSerializer(this.checkBoxLies);

                //----------------------------------------------------
                this.listViewJournaux.BeginUpdate();
                // BeginUpdate and EndUpdate wrap the column setup, so the list is redrawn once.
                this.listViewJournaux.View = View.Details;
                this.listViewJournaux.UseCompatibleStateImageBehavior = false;
                this.listViewJournaux.MultiSelect = false;
                this.listViewJournaux.FullRowSelect = true;
                this.listViewJournaux.GridLines = true;
                this.listViewJournaux.HeaderStyle = ColumnHeaderStyle.None;
                ColumnHeader columnCode = this.listViewJournaux.Columns.Add("Code", 50, HorizontalAlignment.Left);
                // The label column fills the remaining width: list width minus the 50-pixel code
                // column minus 21 pixels. For the designer width of 243 this gives 172.
                ColumnHeader columLib = this.listViewJournaux.Columns.Add("Libelle", this.listViewJournaux.Width - 21 - 50, HorizontalAlignment.Left);
                this.listViewJournaux.EndUpdate();

                //----------------------------------------
                if (this.listViewType.Items.Count > 0)
                {
                    // Selecting the first type raises SelectedIndexChanged, which fills the
                    // journal list and selects its first journal. The dialog therefore opens with
                    // a valid choice for OK.
                    this.listViewType.Items[0].Selected = true;
                }
                this.listViewType.ButtonOkToDisable = this.ButtonOk;

                // The PDF box is offered only when opened outside the "more" path and with the
                // StandartRecordingOfInvoice option.
                this.showSequences = !fromMore && Globals.MercatorOptions.IndexOf("StandartRecordingOfInvoice") > -1;
                this.checkBoxPdf.Visible = this.showSequences;

                //--------------------------------------------
                this.panelRight = new HistAskDocRightPanel(type, Ds);
                this.panelRight.Visible = false;
                this.panelRight.Dock = DockStyle.Right;
                // The panel's TabIndex comes right after the maximise button, so tabbing reaches
                // it after that button.
                this.panelRight.TabIndex = buttonMaximise.TabIndex + 1;
                this.Controls.Add(this.panelRight);

                // effet miroir 302600
                Engine.Gescom.Billing engineBilling = null;
                // Only V and A have a billing engine here. For P it stays null, so boolOri stays
                // false and the ORI box stays hidden.
                if (formType == HistFormTypes.V)
                    engineBilling = Globals.EngineBillingV;
                else if (formType == HistFormTypes.A)
                    engineBilling = Globals.EngineBillingA;

                if (engineBilling != null)
                {
                    // ORI is offered only when the engine has a non-empty InsertPiedsOriSql. Only
                    // then does the ORI box get a state serializer in its Tag.
                    if (!string.IsNullOrEmpty(engineBilling.InsertPiedsOriSql))
                    {
                        this.boolOri = true;
                        this.checkBoxOri.Tag = new ControlStateSerializer(this.checkBoxOri);
                    }
                }
                this.checkBoxOri.Visible = this.boolOri;
            }
        }
        public HistAskDocRightPanel Panel
        {
            get
            {
                return panelRight;
            }
        }

        private void HistAskDoc_Load(object sender, System.EventArgs e)
        {
            // Called first on Load, before the list colours are reset and any customizer runs.
            this.AdjustHeightForVfp();

            // The greyable items get their colours reset once the form is loading.
            this.listViewType.ResetItemColors();

            // Customizers are optional. They are called only when the engine object implements the
            // load or closed interface.
            if (this.engine != null)
            {
                if (this.engine is RennoRio.ICustomizers.IDialogLoadCustomizer) {
                    RennoRio.ICustomizers.IDialogLoadCustomizer customizer = (RennoRio.ICustomizers.IDialogLoadCustomizer)this.engine;
                    // The customizer receives the whole form, so it can change any control before
                    // the dialog is shown.
                    customizer.DialogLoadCustomize(this);
                }
            }
        }

        /// <summary>
        /// Passing true subscribes the handler and false unsubscribes it. The designer already
        /// subscribes once, so subscriptions add up: each true call adds one, and each false call
        /// removes one.
        /// </summary>
        internal void SetTypeSelectionHandler(bool b)
        {
            if (b)
                this.listViewType.SelectedIndexChanged += OnTypeSelectionChanged;
            else
                this.listViewType.SelectedIndexChanged -= OnTypeSelectionChanged;
        }

        //---------------------------------------------------------------------------
        /// <summary>
        /// sur changement du type de document
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void OnTypeSelectionChanged(object sender, EventArgs e)
        {
            int iSel = -1;
            // An int sender selects a type by its zero-based Tag directly. Otherwise only a single
            // selected item counts, and no selection leaves ORI disabled.
            if(sender is int)
            {
                // A caller can pass a boxed int as sender to refresh the journals for a given Tag
                // without changing the selection. For example, sender 1 loads the journals with
                // code 2.
                iSel = Convert.ToInt32(sender);
            }
            else if (this.listViewType.SelectedItems != null)
            {
                if (this.listViewType.SelectedItems.Count == 1)
                {
                    iSel = Convert.ToInt32(this.listViewType.SelectedItems[0].Tag);
                }
            }

            if (iSel > -1)            
            {
                this.listViewJournaux.Items.Clear();
                // Tags are zero-based, so the code is Tag plus 1. Tag 1 gives code 2, the only
                // code that enables ORI below.
                int cod = iSel + 1;
                // The journals come from the cached DtAsk table, filtered by type code and sorted
                // by label. This needs no new database round trip.
                DataTable dt_journaux = MercatorApi.Api.DataTableFilter(this.DtAsk, "Coderes=" + cod.ToString());
                // The empty filter keeps every filtered row, and the second argument sorts them by
                // LibRes.
                foreach (DataRow dr in dt_journaux.Select("", "LibRes"))
                {
                    // The first column's text is what ButtonOk_Click later sends as the journal
                    // code, so it must stay the CodeRes value.
                    GreyableListViewItem item = new GreyableListViewItem(new string[] {
                            dr["CodeRes"].ToString(),
                            dr["LibRes"].ToString()
                        });
                    this.listViewJournaux.Items.Add(item);
                }
                if (this.listViewJournaux.Items.Count > 0)
                {
                    this.listViewJournaux.Items[0].Selected = true;
                    // Colours are reset only when the list has items. An empty list leaves nothing
                    // selected, and OK then does nothing.
                    this.listViewJournaux.ResetItemColors();
                }
                //------------- contexte ORI
                this.checkBoxOri.Enabled = cod == 2;
            }
            else
            {
                // ORI is disabled when no single type is selected.
                this.checkBoxOri.Enabled = false;
            }

        }

        /// <summary>
        /// b is false while the linked-documents or PDF box is ticked, which hides the range and
        /// date filters those modes do not use. Link is true only when the sender is checkBoxLies.
        /// In that case the PDF box is toggled, and otherwise the linked box is. The right panel is
        /// closed through ToggleRightPanel so the form width stays consistent.
        /// </summary>
        private void ActivateForListDocuments(bool b, bool link)
        {
                // labelX6 and integerInputDocMin stay visible, because linked mode still sends the
                // minimum number as @Numdoc.
                this.labelX4.Visible = b;
                this.textBoxTiers.Visible = b;
                this.integerInputDocMax.Visible = b;
                this.transferValue1.Visible = b;
                this.labelX7.Visible = b;
                this.dateTimeInput1.Visible = b;
                this.dateTimeInput2.Visible = b;
                this.transferValue2.Visible = b;
                this.listDates1.Visible = b;
                if (!b)
                {
                    // panelRight is not null here, because both boxes that call this method are
                    // disabled when the panel was not built.
                    if (this.panelRight.Visible)
                        this.ToggleRightPanel(null, null);
                }
                // The maximise button is hidden with the other filters, so the right panel cannot
                // be reopened while either box is ticked.
                this.buttonMaximise.Visible = b;
            if(link)
            {
                // Ticking the linked box hides the PDF box. Unticking it brings the PDF box back
                // only if showSequences allowed it at construction.
                if (b)
                {//330341
                    this.checkBoxPdf.Visible = this.showSequences;
                }
                else
                {
                    this.checkBoxPdf.Visible = false;
                }
            }
            else
                this.checkBoxLies.Visible = b;
            if (!b)
            {
                // ORI is hidden in both modes and comes back only when boolOri is true.
                this.checkBoxOri.Visible = false;
            }
            else
            {
                this.checkBoxOri.Visible = this.boolOri;
            }
        }

        //---------------------------------------------------------------------------
        /// <summary>
        /// 437916
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBoxLies_CheckedChangedEx(object sender, DevComponents.DotNetBar.Controls.CheckBoxXChangeEventArgs e)
        {
            // The PDF and linked-documents boxes share this handler, and the sender tells them
            // apart.
            this.ActivateForListDocuments(!e.NewChecked.Checked, sender == this.checkBoxLies);
        }

        //---------------------------------------------------------------------------
        /// <summary>
        /// maximiser/minimiser
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void ToggleRightPanel(object sender, EventArgs e)
        {
            // The panel's initialized flag doubles as its open state: false means closed, so this
            // branch widens the form. Min and max size are both set to the new width, which is
            // what lets a FixedDialog change size at all. Left moves by half the panel width so
            // the wider form stays centred on the same spot; for a 300-pixel panel that is 150
            // pixels.
            if (!this.panelRight.initialized)
            {
                this.MinimumSize = new Size (this.Width + this.panelRight.Width, this.Height);
                this.MaximumSize = new Size (this.Width + this.panelRight.Width, this.Height);
                this.Left = this.Left - this.panelRight.Width / 2; 
            }
            else
            {
                // Closing subtracts the panel width again and shifts the form back right by half
                // of it, so an open/close pair restores the original size and position.
                this.MinimumSize = new Size(this.Width - this.panelRight.Width, this.Height );
                this.MaximumSize = new Size(this.Width - this.panelRight.Width, this.Height );
                this.Left = this.Left + this.panelRight.Width / 2; 
            }
            // The flag is flipped only after the size change, because both branches use its old
            // value. Visible then follows the new value, so the flag and the panel's visibility
            // stay equal.
            this.panelRight.initialized = !this.panelRight.initialized;
            this.panelRight.Visible = this.panelRight.initialized;
        }

        //---------------------------------------------------------------------------
        /// <summary>
        /// ok
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonOk_Click(object sender, EventArgs e)
        {
            // OK does nothing unless exactly one journal is selected, because every query branch
            // below reads SelectedItems[0].
            if (this.listViewJournaux.SelectedItems == null || this.listViewJournaux.SelectedItems.Count != 1)
                return;

            // DialogResult is set before the query is built. On a modal form this closes the
            // dialog once the handler returns, so resultQuery must be complete by the end of this
            // method.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            // With the PDF option ticked, the caller receives a marker string instead of SQL, and
            // the dialog closes with OK.
            if (checkBoxPdf.Checked)
            {
                this.resultQuery = "StandartRecordingOfInvoice";
                this.Close();
                return;
            }
            // "Create" is used when an edit-display parameter is set under the MFD or MCD
            // application kinds, or when an accounting edit parameter or the accounting module is
            // available. Otherwise the Edition procedure is called.
            string typeCreate;
            // The edit-display test is checked first. If it fails, the edit-accounting parameter
            // or the accounting module still select "Create".
            if (Globals.Params.ContainsKey(Params.kdEditDisplay) && Globals.Params[Params.kdEditDisplay] != "" && (Globals.ApplicationKind == MercatorAppl.MFD || Globals.ApplicationKind == MercatorAppl.MCD))
            {
                typeCreate = "Create";
            }
            else
            {
                if (Globals.Params.ContainsKey(Params.kdEditCompta) && Globals.Params[Params.kdEditCompta] != "" || Globals.MercatorComptaAvailable)
                {
                    typeCreate = "Create";
                }
                else
                    typeCreate = "Edition";
            }
            int cp = 0;
            if (this.listViewType.SelectedIndices != null)
            {
                if (this.listViewType.SelectedIndices.Count == 1)
                {
                    // cp is the 1-based list position, not the Tag. The two match for the numbered
                    // types, but when a seventh entry follows five types, its position is 5, so cp
                    // is 6, while its Tag is 6.
                    cp = this.listViewType.SelectedIndices[0] + 1;
                }
            }

            StringBuilder sbCreate;
            // Type 5 uses a smaller @Ouvert mask (63 instead of 255) and passes @immediat as well.
            // cp is the 1-based list position, so cp stays 0 when nothing is selected and the 255
            // variant is used.
            if (cp != 5)
                sbCreate = new StringBuilder("usp_Facturation_" + typeCreate + @" @AppNum=@appNum, @init=1, @UserNum=@userNum, @UserName=@userName, @langue=@langue, @rep=@rep, @CodeTyp='ECH', @Tiers='*',@LibLoc=N'*',@Ouvert=255");
            else
                sbCreate = new StringBuilder("usp_Facturation_" + typeCreate + @" @AppNum=@appNum, @init=1, @UserNum=@userNum, @UserName=@userName, @langue=@langue, @rep=@rep, @CodeTyp='ECH', @Tiers='*',@LibLoc=N'*',@Ouvert=63, @immediat=@immediat");
            if (!checkBoxLies.Checked)
            {
                // The journal code is padded to 5 characters to match the fixed-width codes it is
                // compared with.
                sbCreate.AppendFormat(", @Jalon=N'{0}'", MercatorApi.Api.UnquoteSql(this.listViewJournaux.SelectedItems[0].Text.PadRight(5)));

                string cod;
                string lib;
                // V sends only the third-party and mask filters. The other types also send a fixed
                // set of credit parameters, whose values are rewritten further down.
                if (this.formType == HistFormTypes.V)
                {
                    // A colon in the text means "code:label". The label starts three characters
                    // after the colon, so the colon is taken to be followed by two separator
                    // characters. For "C001:: Name", the colon is at index 4 and the label starts
                    // at index 7, giving "Name". Text without a colon becomes a prefix search
                    // ending in "**".
                    if (this.textBoxTiers.Text.IndexOf(":") > -1)
                    {
                        cod = this.textBoxTiers.Text.Substring(0, this.textBoxTiers.Text.IndexOf(":"));
                        lib = this.textBoxTiers.Text.Substring(Math.Min(this.textBoxTiers.Text.IndexOf(":") + 3, this.textBoxTiers.Text.Length));
                        sbCreate.AppendFormat(", @tiers=N'{0}', @Mask='{1}'", MercatorApi.Api.UnquoteSql(cod), MercatorApi.Api.UnquoteSql(lib));
                    }
                    else if (this.textBoxTiers.Text != "")
                    {
                        sbCreate.AppendFormat(", @Tiers=N'{0}**'", MercatorApi.Api.UnquoteSql(this.textBoxTiers.Text.Trim()));
                    }
                }
                else
                {
                    // Same "code:label" parsing as the V branch, with the extra parameters placed
                    // before @Tiers. Example: "C001:: X" gives @Tiers=N'C001' and @Mask='X'.
                    if (this.textBoxTiers.Text.IndexOf(":") > -1)
                    {
                        cod = this.textBoxTiers.Text.Substring(0, this.textBoxTiers.Text.IndexOf(":"));
                        lib = this.textBoxTiers.Text.Substring(Math.Min(this.textBoxTiers.Text.IndexOf(":") + 3, this.textBoxTiers.Text.Length));
                        sbCreate.AppendFormat(", @AvecDoc=0, @CodeDoc='DEF', @CodeImp='000', @Param1=63, @Calcul=0, @Tiers=N'{0}', @Mask='{1}'", MercatorApi.Api.UnquoteSql(cod), MercatorApi.Api.UnquoteSql(lib));
                    }
                    else if (this.textBoxTiers.Text != "")
                    {
                        sbCreate.AppendFormat(", @AvecDoc=0, @CodeDoc='DEF', @CodeImp='000', @Param1=63, @Calcul=0, @Tiers=N'{0}**'", MercatorApi.Api.UnquoteSql(this.textBoxTiers.Text.Trim()));
                    }
                }
                // 0 and 9999999999 are the inputs' own min and max, so a bound equal to either end
                // is left out and the procedure applies no limit on that side.
                if (this.integerInputDocMin.Value > 0)
                {
                    sbCreate.Append(", @NumDocMin=" + this.integerInputDocMin.Value.ToString() + "");
                }
                if (this.integerInputDocMax.Value < 9999999999)
                {
                    sbCreate.Append(", @NumDocMax=" + this.integerInputDocMax.Value.ToString() + "");
                }
                // Dates at or beyond 1900-01-01 and 2999-12-31 count as "no limit" and are not
                // sent.
                if (this.dateTimeInput1.Value > new DateTime(1900, 1, 1))
                {
                    sbCreate.AppendFormat(", @Datemin='{0}'", MercatorApi.Api.DateTimeSqlString(this.dateTimeInput1.Value));
                }
                if (this.dateTimeInput2.Value < new DateTime(2999, 12, 31))
                {
                    sbCreate.AppendFormat(", @Datemax='{0}'", MercatorApi.Api.DateTimeSqlString(this.dateTimeInput2.Value));
                }

                // The extra filters from the right panel are added only while that panel is open.
                // Hiding it discards them from the query without clearing them.
                if (this.panelRight != null)
                {
                    if (this.panelRight.Visible)
                    {
                        // The archive date range uses the same open-ended rule as the main dates.
                        if (this.panelRight.dateTimeInput3.Value > new DateTime(1900, 1, 1))
                        {
                            sbCreate.AppendFormat(", @Datearchmin='{0}'", MercatorApi.Api.DateTimeSqlString(this.panelRight.dateTimeInput3.Value));
                        }
                        if (this.panelRight.dateTimeInput4.Value < new DateTime(2999, 12, 31))
                        {
                            sbCreate.AppendFormat(", @Datearchmax='{0}'", MercatorApi.Api.DateTimeSqlString(this.panelRight.dateTimeInput4.Value));
                        }
                        // A combo box with no selection or an empty value sends nothing, so the
                        // procedure keeps its own default for that code.
                        if (this.panelRight.comboBoxDev.SelectedValue != null)
                        {
                            if (this.panelRight.comboBoxDev.SelectedValue.ToString() != "")
                            {
                                sbCreate.AppendFormat(", @CodeDevJal=N'{0}'", MercatorApi.Api.UnquoteSql(this.panelRight.comboBoxDev.SelectedValue.ToString()));
                            }
                        }
                        if (this.panelRight.comboBoxDepot.SelectedValue != null)
                        {
                            if (this.panelRight.comboBoxDepot.SelectedValue.ToString() != "")
                            {
                                sbCreate.AppendFormat(", @CodeDepJal=N'{0}'", MercatorApi.Api.UnquoteSql(this.panelRight.comboBoxDepot.SelectedValue.ToString()));
                            }
                        }
                        if (this.panelRight.comboBoxRep.SelectedValue != null)
                        {
                            if (this.panelRight.comboBoxRep.SelectedValue.ToString() != "")
                            {
                                sbCreate.AppendFormat(", @CodeRepJal=N'{0}'", MercatorApi.Api.UnquoteSql(this.panelRight.comboBoxRep.SelectedValue.ToString()));
                            }
                        }
                        if (this.panelRight.comboBoxUser.SelectedValue != null)
                        {
                            if (this.panelRight.comboBoxUser.SelectedValue.ToString() != "")
                            {
                                sbCreate.AppendFormat(", @CodeUseJal=N'{0}'", MercatorApi.Api.UnquoteSql(this.panelRight.comboBoxUser.SelectedValue.ToString()));
                            }
                        }
                        if (this.panelRight.comboBoxCondit.SelectedValue != null)
                        {
                            // A condition value of 0 means "no condition" and is not sent.
                            if (Convert.ToInt32(this.panelRight.comboBoxCondit.SelectedValue) != 0)
                            {
                                sbCreate.AppendFormat(", @CodeCond={0}", this.panelRight.comboBoxCondit.SelectedValue);
                            }
                        }
                        // The reference box follows the same colon rule as the third-party box,
                        // and fills both @NumRef and @LibRef.
                        if (this.panelRight.textBoxRef.Text.IndexOf(":") > -1)
                        {
                            cod = this.panelRight.textBoxRef.Text.Substring(0, this.panelRight.textBoxRef.Text.IndexOf(":"));
                            lib = this.panelRight.textBoxRef.Text.Substring(Math.Min(this.panelRight.textBoxRef.Text.IndexOf(":") + 3, this.panelRight.textBoxRef.Text.Length));
                            sbCreate.AppendFormat(", @NumRef=N'{0}', @LibRef=N'{1}'", MercatorApi.Api.UnquoteSql(cod), MercatorApi.Api.UnquoteSql(lib));
                        }
                        else if (this.panelRight.textBoxRef.Text != "")
                        {
                            sbCreate.AppendFormat(", @LibRef=N'{0}**'", MercatorApi.Api.UnquoteSql(this.panelRight.textBoxRef.Text.Trim()));
                        }
                        if (this.panelRight.documentTable != null)
                        {
                            foreach (DataRow dr in this.panelRight.documentTable.Rows)
                            {
                                // Each row's Tag column holds the text box that edits that
                                // information field. NumLib is turned into the number in the
                                // parameter names, such as @InfoChamp3.
                                DevComponents.DotNetBar.Controls.TextBoxX txt = (DevComponents.DotNetBar.Controls.TextBoxX)dr["Tag"];
                                // Example: NumLib 3 with text "AB:: x" gives @InfoNumLib3=N'AB'
                                // and @InfoChamp3=N'x'. The text "AB" alone gives
                                // @InfoChamp3=N'AB**'.
                                if (txt.Text.IndexOf(":") > -1)
                                {
                                    cod = txt.Text.Substring(0, txt.Text.IndexOf(":"));
                                    lib = txt.Text.Substring(Math.Min(txt.Text.IndexOf(":") + 3, txt.Text.Length));
                                    sbCreate.AppendFormat(", @InfoNumLib{2}=N'{0}', @InfoChamp{2}=N'{1}'", MercatorApi.Api.UnquoteSql(cod), MercatorApi.Api.UnquoteSql(lib), dr["NumLib"]);
                                }
                                else if (txt.Text != "")
                                {
                                    sbCreate.AppendFormat(", @InfoChamp{1}=N'{0}**'",
                                        MercatorApi.Api.UnquoteSql(txt.Text.Trim()), dr["NumLib"]);
                                }
                            }
                        }
                    }
                }
                // ORI mode applies only to the second type entry (cp == 2), when the billing
                // engine has an ORI footer statement and the box is ticked. The statement built so
                // far is then followed by a copy aimed at the CD procedure and the ECHCD type
                // code, with 63 turned into 103 inside the positional argument list. The same
                // string replacements are applied to the whole text again below.
                if (cp == 2 && this.boolOri && this.checkBoxOri.Checked)
                {
                    // The copy is taken before the BEGIN/COMMIT wrapping is added, so it holds
                    // only the bare procedure call.
                    string temp = sbCreate.ToString().Replace("@CodeTyp='ECH'", "@CodeTyp='ECHCD'").Replace("usp_Facturation_Create", "usp_FacturationCD_Create")
                        .Replace("','000','0',63,0", "','000','0',103,0");
                    // Both the normal call and its copy sit inside one transaction, so both are
                    // committed together.
                    sbCreate.Insert(0, "BEGIN TRANSACTION ");
                    sbCreate.AppendLine();
                    sbCreate.AppendLine(temp);
                    sbCreate.Append(" COMMIT TRANSACTION");
                }
                else
                {
                    // Without ORI, the credit-note extras are removed only when they carry both
                    // wildcard values, i.e. Tiers and Mask are both '*'.
                    sbCreate.Replace(", @AvecDoc=0, @CodeDoc='DEF', @CodeImp='000', @Param1=63, @Calcul=0, @Tiers=N'*', @Mask='*'", "");
                }
            }
            else
            {//437886
                // In linked-documents mode, only the journal code and the minimum number are sent.
                // The number is left-padded to 10 characters.
                sbCreate.Replace(sbCreate.ToString(), string.Format("usp_FacturationLie_Create @AppNum=@appNum, @init=1, @UserNum=@userNum, @UserName=@userName, @Operation={0}, @Langue='{1}', @rep=@rep", this.formType, Globals.Langue));
                // Example: a minimum number of 42 is sent as @Numdoc= followed by eight spaces and
                // 42, filling 10 characters.
                StringBuilder sbTemp = sbCreate.AppendFormat(", @Coderes=N'{0}', @Numdoc={1} ", MercatorApi.Api.UnquoteSql(this.listViewJournaux.SelectedItems[0].Text.PadRight(5)), this.integerInputDocMin.Value.ToString().PadLeft(10));
            }//438747

            // This parameter and the text after it are appended in every mode, before the type
            // rewrites below, so they end up in every statement.
            sbCreate.Append(", @ExecStepByStep=!@immediat !# Efface seulement le premier texte - s'il y en a un seul et pas quelqu'un en train de cliquer à fond la caisse (459291),  parce que le deletefirstTextInClipboard se produit en fait immédiatemnet, mais il y a un épinglage lorsqu'on laisse le mode direct, suite avec parfois un message que mercator est en train de traiter une opération etc... donc on ignore quand on est en direct");
            // Only non-D types (credit notes and pro-formas) are rewritten here, after the whole
            // statement is built. 63 becomes 67, 103 becomes 107, ECH/ECHCD become AVO/AVOCD and
            // the document code DEF becomes MCN. Replace is case-sensitive and only matches text
            // spelled exactly as in these patterns.
            if (this.formType != HistFormTypes.V)
            {
                //------ si pas un transfert
                sbCreate.Replace(", @Param1=63", ", @Param1=67");
                sbCreate.Replace("','000','0',103,0", "','000','0',107,0");
                sbCreate.Replace("@CodeTyp='ECH'", "@CodeTyp='AVO'");
                sbCreate.Replace("@CodeTyp='ECHCD'", "@CodeTyp='AVOCD'");
                sbCreate.Replace(", @CodeDoc='DEF'", ", @CodeDoc='MCN'");
            }
            // Linked mode skips the journal check because no journal filter is sent in that mode.
            if (!checkBoxLies.Checked)
            {
                // The check goes on its own line after the main statement. It names the same
                // padded journal code that was sent as @Jalon.
                sbCreate.AppendLine(" ");
                sbCreate.AppendFormat(" usp_Journaux_Verify @Code=N'{0}', @Langue='{1}'", MercatorApi.Api.UnquoteSql(this.listViewJournaux.SelectedItems[0].Text.PadRight(5)), Globals.Langue);
            }
            // The caller reads the SQL from resultQuery once the dialog returns OK.
            this.resultQuery = sbCreate.ToString();
        }

        private void HistAskDoc_Shown(object sender, EventArgs e)
        {
            // The panel is created after the form's styling, so its background is matched to the
            // form once the form is shown.
            if (this.panelRight != null)
            {
                this.panelRight.BackColor = this.BackColor;
            }
        }

        private void HistAskDoc_FormClosed(object sender, FormClosedEventArgs e)
        {
            // ----------- on releve l'engine à la racine 343115
            if (this.engine != null)
            {
                // The closed customizer gets the form after it has closed, when resultQuery and
                // the control values can still be read.
                if (this.engine is RennoRio.ICustomizers.IDialogClosedCustomizer)
                {
                    RennoRio.ICustomizers.IDialogClosedCustomizer customizer = (RennoRio.ICustomizers.IDialogClosedCustomizer)this.engine;
                    customizer.DialogClosedCustomize(this);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Only managed components are released when disposing. The base form then does its own
            // cleanup.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. It wires OK to ButtonOk_Click, the type list to OnTypeSelectionChanged,
        /// both the linked and PDF boxes to one shared handler, and maximise to ToggleRightPanel.
        /// Cancel returns DialogResult.Cancel, and the transfer controls pair the number inputs and
        /// the date inputs.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.ButtonCancel = new DevComponents.DotNetBar.ButtonX();
            this.ButtonOk = new DevComponents.DotNetBar.ButtonX();
            this.labelX6 = new _BaseClasses.LabelX();
            this.labelX7 = new _BaseClasses.LabelX();
            this.dateTimeInput2 = new _BaseClasses.MercatorDateTimeInput();
            this.dateTimeInput1 = new _BaseClasses.MercatorDateTimeInput();
            this.listDates1 = new _BaseClasses.ListDates();
            this.listViewType = new _BaseClasses.TorlevikListViewEx();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.labelX1 = new _BaseClasses.LabelX();
            this.integerInputDocMin = new _BaseClasses.Integer64InputReadOnlyPro();
            this.integerInputDocMax = new _BaseClasses.Integer64InputReadOnlyPro();
            this.labelX4 = new _BaseClasses.LabelX();
            this.textBoxTiers = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.listViewJournaux = new _BaseClasses.TorlevikListViewEx();
            this.checkBoxLies = new _BaseClasses.CheckBoxXReadOnly();
            this.checkBoxPdf = new _BaseClasses.CheckBoxXReadOnly();
            this.buttonMaximise = new DevComponents.DotNetBar.ButtonX();
            this.transferValue1 = new _BaseClasses.TransferValue();
            this.transferValue2 = new _BaseClasses.TransferValue();
            this.checkBoxOri = new _BaseClasses.CheckBoxXReadOnly();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateTimeInput2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateTimeInput1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.integerInputDocMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.integerInputDocMax)).BeginInit();
            this.SuspendLayout();
            // 
            // panelEx1
            // 
            this.panelEx1.AntiAlias = false;
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.Location = new System.Drawing.Point(55, 19);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(258, 36);
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderWidth = 0;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.Style.LineAlignment = System.Drawing.StringAlignment.Near;
            this.panelEx1.Style.WordWrap = true;
            this.panelEx1.TabIndex = 0;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Location = new System.Drawing.Point(12, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(32, 32);
            this.pictureBox1.TabIndex = 5;
            this.pictureBox1.TabStop = false;
            // 
            // ButtonCancel
            // 
            this.ButtonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.ButtonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.ButtonCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ButtonCancel.Location = new System.Drawing.Point(246, 545);
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.Size = new System.Drawing.Size(77, 24);
            this.ButtonCancel.TabIndex = 23;
            this.ButtonCancel.Text = "Annuler";
            // 
            // ButtonOk
            // 
            this.ButtonOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.ButtonOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.ButtonOk.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.ButtonOk.Location = new System.Drawing.Point(163, 545);
            this.ButtonOk.Name = "ButtonOk";
            this.ButtonOk.Size = new System.Drawing.Size(77, 24);
            this.ButtonOk.TabIndex = 22;
            this.ButtonOk.Text = "OK";
            this.ButtonOk.Click += new System.EventHandler(this.ButtonOk_Click);
            // 
            // labelX6
            // 
            this.labelX6.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.labelX6.BackgroundStyle.Class = "";
            this.labelX6.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX6.Location = new System.Drawing.Point(26, 207);
            this.labelX6.Name = "labelX6";
            this.labelX6.Size = new System.Drawing.Size(90, 23);
            this.labelX6.TabIndex = 12;
            this.labelX6.Text = "Intervalle de factures";
            this.labelX6.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX7
            // 
            this.labelX7.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.labelX7.BackgroundStyle.Class = "";
            this.labelX7.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX7.Location = new System.Drawing.Point(10, 239);
            this.labelX7.Name = "labelX7";
            this.labelX7.Size = new System.Drawing.Size(106, 23);
            this.labelX7.TabIndex = 15;
            this.labelX7.Text = "Intervalle de dates";
            this.labelX7.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // dateTimeInput2
            // 
            this.dateTimeInput2.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.dateTimeInput2.AutoAdvance = true;
            this.dateTimeInput2.BackgroundStyle.Class = "DateTimeInputBackground";
            this.dateTimeInput2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateTimeInput2.ButtonDropDown.Visible = true;
            this.dateTimeInput2.CustomFormat = "dd/MM/yyyy";
            this.dateTimeInput2.Format = DevComponents.Editors.eDateTimePickerFormat.Short;
            this.dateTimeInput2.IsPopupCalendarOpen = false;
            this.dateTimeInput2.Location = new System.Drawing.Point(255, 242);
            this.dateTimeInput2.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
            this.dateTimeInput2.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
            this.dateTimeInput2.MonthCalendar.BackgroundStyle.Class = "";
            this.dateTimeInput2.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            this.dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            this.dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            this.dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.Class = "";
            this.dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateTimeInput2.MonthCalendar.DisplayMonth = new System.DateTime(2009, 2, 1, 0, 0, 0, 0);
            this.dateTimeInput2.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
            this.dateTimeInput2.MonthCalendar.MarkedDates = new System.DateTime[0];
            this.dateTimeInput2.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
            this.dateTimeInput2.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.dateTimeInput2.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            this.dateTimeInput2.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.dateTimeInput2.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.dateTimeInput2.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateTimeInput2.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
            this.dateTimeInput2.Name = "dateTimeInput2";
            this.dateTimeInput2.Size = new System.Drawing.Size(90, 20);
            this.dateTimeInput2.TabIndex = 17;
            this.dateTimeInput2.Value = new System.DateTime(2099, 12, 31, 0, 0, 0, 0);
            // 
            // dateTimeInput1
            // 
            this.dateTimeInput1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.dateTimeInput1.AutoAdvance = true;
            this.dateTimeInput1.BackgroundStyle.Class = "DateTimeInputBackground";
            this.dateTimeInput1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateTimeInput1.ButtonDropDown.Visible = true;
            this.dateTimeInput1.CustomFormat = "dd/MM/yyyy";
            this.dateTimeInput1.Format = DevComponents.Editors.eDateTimePickerFormat.Short;
            this.dateTimeInput1.IsPopupCalendarOpen = false;
            this.dateTimeInput1.Location = new System.Drawing.Point(135, 242);
            this.dateTimeInput1.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
            this.dateTimeInput1.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
            this.dateTimeInput1.MonthCalendar.BackgroundStyle.Class = "";
            this.dateTimeInput1.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            this.dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            this.dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            this.dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.Class = "";
            this.dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateTimeInput1.MonthCalendar.DisplayMonth = new System.DateTime(2009, 2, 1, 0, 0, 0, 0);
            this.dateTimeInput1.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
            this.dateTimeInput1.MonthCalendar.MarkedDates = new System.DateTime[0];
            this.dateTimeInput1.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
            this.dateTimeInput1.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.dateTimeInput1.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            this.dateTimeInput1.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.dateTimeInput1.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.dateTimeInput1.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateTimeInput1.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
            this.dateTimeInput1.Name = "dateTimeInput1";
            this.dateTimeInput1.Size = new System.Drawing.Size(90, 20);
            this.dateTimeInput1.TabIndex = 16;
            this.dateTimeInput1.Value = new System.DateTime(2099, 12, 31, 0, 0, 0, 0);
            // 
            // listDates1
            // 
            this.listDates1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.listDates1.BackColor = System.Drawing.Color.Transparent;
            this.listDates1.Location = new System.Drawing.Point(135, 285);
            this.listDates1.MaxDateGeneral = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            this.listDates1.MercatorDateTimeInput1 = this.dateTimeInput1;
            this.listDates1.MercatorDateTimeInput2 = this.dateTimeInput2;
            this.listDates1.Name = "listDates1";
            this.listDates1.Size = new System.Drawing.Size(193, 199);
            this.listDates1.TabIndex = 18;
            // 
            // listViewType
            // 
            this.listViewType.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.listViewType.Border.Class = "ListViewBorder";
            this.listViewType.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.listViewType.ButtonOkToDisable = null;
            this.listViewType.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.listViewType.FullRowSelect = true;
            this.listViewType.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewType.LabelWrap = false;
            this.listViewType.Location = new System.Drawing.Point(135, 93);
            this.listViewType.MultiSelect = false;
            this.listViewType.Name = "listViewType";
            this.listViewType.ShowGroups = false;
            this.listViewType.Size = new System.Drawing.Size(90, 104);
            this.listViewType.TabIndex = 10;
            this.listViewType.UseCompatibleStateImageBehavior = false;
            this.listViewType.View = System.Windows.Forms.View.Details;
            this.listViewType.SelectedIndexChanged += new System.EventHandler(this.OnTypeSelectionChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Width = 88;
            // 
            // labelX1
            // 
            this.labelX1.BackgroundStyle.Class = "";
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX1.Location = new System.Drawing.Point(10, 93);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(106, 23);
            this.labelX1.TabIndex = 9;
            this.labelX1.Text = "Type";
            this.labelX1.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // integerInputDocMin
            // 
            this.integerInputDocMin.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.integerInputDocMin.Border.Class = "TextBoxBorder";
            this.integerInputDocMin.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.integerInputDocMin.Location = new System.Drawing.Point(135, 209);
            this.integerInputDocMin.MaxValue = 9999999999L;
            this.integerInputDocMin.MinValue = 0L;
            this.integerInputDocMin.Name = "integerInputDocMin";
            this.integerInputDocMin.Size = new System.Drawing.Size(90, 20);
            this.integerInputDocMin.TabIndex = 13;
            this.integerInputDocMin.Text = "0";
            this.integerInputDocMin.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // integerInputDocMax
            // 
            this.integerInputDocMax.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.integerInputDocMax.Border.Class = "TextBoxBorder";
            this.integerInputDocMax.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.integerInputDocMax.Location = new System.Drawing.Point(255, 210);
            this.integerInputDocMax.MaxValue = 9999999999L;
            this.integerInputDocMax.MinValue = 0L;
            this.integerInputDocMax.Name = "integerInputDocMax";
            this.integerInputDocMax.Size = new System.Drawing.Size(90, 20);
            this.integerInputDocMax.TabIndex = 14;
            this.integerInputDocMax.Text = "9999999999";
            this.integerInputDocMax.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.integerInputDocMax.Value = 9999999999L;
            // 
            // labelX4
            // 
            this.labelX4.BackgroundStyle.Class = "";
            this.labelX4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX4.Location = new System.Drawing.Point(12, 58);
            this.labelX4.Name = "labelX4";
            this.labelX4.Size = new System.Drawing.Size(106, 23);
            this.labelX4.TabIndex = 6;
            this.labelX4.Text = "Code tiers";
            this.labelX4.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // textBoxTiers
            // 
            this.textBoxTiers.Border.Class = "TextBoxBorder";
            this.textBoxTiers.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.textBoxTiers.Location = new System.Drawing.Point(135, 61);
            this.textBoxTiers.Name = "textBoxTiers";
            this.textBoxTiers.Size = new System.Drawing.Size(193, 20);
            this.textBoxTiers.TabIndex = 7;
            // 
            // listViewJournaux
            // 
            this.listViewJournaux.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.listViewJournaux.Border.Class = "ListViewBorder";
            this.listViewJournaux.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.listViewJournaux.ButtonOkToDisable = null;
            this.listViewJournaux.FullRowSelect = true;
            this.listViewJournaux.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewJournaux.LabelWrap = false;
            this.listViewJournaux.Location = new System.Drawing.Point(235, 93);
            this.listViewJournaux.MultiSelect = false;
            this.listViewJournaux.Name = "listViewJournaux";
            this.listViewJournaux.ShowGroups = false;
            this.listViewJournaux.Size = new System.Drawing.Size(243, 104);
            this.listViewJournaux.TabIndex = 11;
            this.listViewJournaux.UseCompatibleStateImageBehavior = false;
            this.listViewJournaux.View = System.Windows.Forms.View.Details;
            // 
            // checkBoxLies
            // 
            this.checkBoxLies.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.checkBoxLies.BackgroundStyle.Class = "";
            this.checkBoxLies.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkBoxLies.Location = new System.Drawing.Point(135, 499);
            this.checkBoxLies.Name = "checkBoxLies";
            this.checkBoxLies.Size = new System.Drawing.Size(128, 23);
            this.checkBoxLies.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.checkBoxLies.TabIndex = 19;
            this.checkBoxLies.Text = "Documents liés";
            this.checkBoxLies.CheckedChangedEx += new DevComponents.DotNetBar.Controls.CheckBoxXChangeEventHandler(this.checkBoxLies_CheckedChangedEx);
            // 
            // checkBoxPdf
            // 
            this.checkBoxPdf.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.checkBoxPdf.BackgroundStyle.Class = "";
            this.checkBoxPdf.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkBoxPdf.Location = new System.Drawing.Point(249, 499);
            this.checkBoxPdf.Name = "checkBoxPdf";
            this.checkBoxPdf.Size = new System.Drawing.Size(110, 23);
            this.checkBoxPdf.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.checkBoxPdf.TabIndex = 20;
            this.checkBoxPdf.Text = "PDF";
            this.checkBoxPdf.CheckedChangedEx += new DevComponents.DotNetBar.Controls.CheckBoxXChangeEventHandler(this.checkBoxLies_CheckedChangedEx);
            // 
            // buttonMaximise
            // 
            this.buttonMaximise.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonMaximise.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.buttonMaximise.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonMaximise.Image = Resources2.maximise;
            this.buttonMaximise.Location = new System.Drawing.Point(446, 537);
            this.buttonMaximise.Name = "buttonMaximise";
            this.buttonMaximise.Size = new System.Drawing.Size(32, 32);
            this.buttonMaximise.TabIndex = 24;
            this.buttonMaximise.Click += new System.EventHandler(this.ToggleRightPanel);
            // 
            // transferValue1
            // 
            this.transferValue1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.transferValue1.BackColor = System.Drawing.SystemColors.Control;
            this.transferValue1.Control1 = this.integerInputDocMin;
            this.transferValue1.Control2 = this.integerInputDocMax;
            this.transferValue1.Location = new System.Drawing.Point(232, 212);
            this.transferValue1.Name = "transferValue1";
            this.transferValue1.Size = new System.Drawing.Size(15, 16);
            this.transferValue1.TabIndex = 25;
            this.transferValue1.TabStop = false;
            // 
            // transferValue2
            // 
            this.transferValue2.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.transferValue2.BackColor = System.Drawing.SystemColors.Control;
            this.transferValue2.Control1 = this.dateTimeInput1;
            this.transferValue2.Control2 = this.dateTimeInput2;
            this.transferValue2.Location = new System.Drawing.Point(232, 244);
            this.transferValue2.Name = "transferValue2";
            this.transferValue2.Size = new System.Drawing.Size(15, 16);
            this.transferValue2.TabIndex = 26;
            this.transferValue2.TabStop = false;
            // 
            // checkBoxOri
            // 
            this.checkBoxOri.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.checkBoxOri.BackgroundStyle.Class = "";
            this.checkBoxOri.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkBoxOri.Location = new System.Drawing.Point(362, 499);
            this.checkBoxOri.Name = "checkBoxOri";
            this.checkBoxOri.Size = new System.Drawing.Size(116, 23);
            this.checkBoxOri.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.checkBoxOri.TabIndex = 21;
            this.checkBoxOri.Text = "ORI";
            // 
            // HistAskDoc
            // 
            this.AcceptButton = this.ButtonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.ButtonCancel;
            this.ClientSize = new System.Drawing.Size(490, 581);
            this.Controls.Add(this.checkBoxOri);
            this.Controls.Add(this.transferValue2);
            this.Controls.Add(this.transferValue1);
            this.Controls.Add(this.buttonMaximise);
            this.Controls.Add(this.checkBoxPdf);
            this.Controls.Add(this.checkBoxLies);
            this.Controls.Add(this.listViewJournaux);
            this.Controls.Add(this.textBoxTiers);
            this.Controls.Add(this.labelX4);
            this.Controls.Add(this.integerInputDocMax);
            this.Controls.Add(this.integerInputDocMin);
            this.Controls.Add(this.labelX1);
            this.Controls.Add(this.listViewType);
            this.Controls.Add(this.dateTimeInput2);
            this.Controls.Add(this.dateTimeInput1);
            this.Controls.Add(this.listDates1);
            this.Controls.Add(this.labelX7);
            this.Controls.Add(this.labelX6);
            this.Controls.Add(this.ButtonCancel);
            this.Controls.Add(this.ButtonOk);
            this.Controls.Add(this.panelEx1);
            this.Controls.Add(this.pictureBox1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HistAskDoc";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.HistAskDoc_FormClosed);
            this.Load += new System.EventHandler(this.HistAskDoc_Load);
            this.Shown += new System.EventHandler(this.HistAskDoc_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateTimeInput2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateTimeInput1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.integerInputDocMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.integerInputDocMax)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
#pragma warning restore 1591

/*
 * A WinForms user control that edits the settings of one reminder level: percentages, amounts,
 * execution kind, source, layout file and letter options, plus one sub-panel per language in a tab
 * control. The constructor builds the controls and fills the combo lists. The parent form must
 * then call InitializePage once, which gives every bound control's Source the level suffix and
 * stores the parent, so change handling only becomes active after that call. Toggling
 * autoRefreshCheckBox schedules a one-shot timer whose tick propagates InpIsNotLast flags to the
 * other levels in the shared reminder row, guarded by the static dispatching flag. The layout
 * button either sends an open command through the tunnel or opens the report designer with a
 * dataset taken from an open reminders form or from a cached default.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using RennoRio.ComInteropSharedThead;
using RennoRio.Reporting;
using RennoRio._BaseClasses;
using System.IO;
using System.Data;
using System.Reflection;
using RennoRio.Interfaces;
using Api = MercatorApi.Api;

namespace RennoRio.Forms.Param
{
    /// <summary>
    /// Reminder Settings
    /// <para>RennoRio.Forms.Param.ParamRemindersPanel</para>
    /// </summary>
    [ToolboxItem(false)]
    public class ParamRemindersPanel : UserControl
    {
        #region Private Fields

        /// <summary>
        /// Set by InitializePage and null before it, which keeps the change handler from scheduling
        /// anything. It supplies reminderTable and parameterTabs to the dispatch tick.
        /// </summary>
        private ParamRemindersForm remindersForm = null;

        /// <summary>
        /// This is static, so the default reminder dataset is built at most once and is then reused
        /// by every panel and every later edit.
        /// </summary>
        private static DataSet ds = null;

        /// <summary>
        /// The 1-based level this panel edits, -1 until InitializePage runs. It drives the Source
        /// suffixes, the tab caption and the bounds of both dispatch loops.
        /// </summary>
        private int remindersNumber = -1;

        /// <summary>
        /// This is static, so it is shared by every reminder panel. While one panel's tick writes
        /// flags that other tabs are bound to, their change handlers return early instead of
        /// starting another dispatch.
        /// </summary>
        private static bool dispatching = false;

        /// <summary>
        /// InitializeComponent never assigns this, and Dispose checks it for null before disposing
        /// it.
        /// </summary>
        private IContainer components = null;
        private TorlevikLabelX lblLevel1;
        private TorlevikLabelX lblLevel2;
        private TorlevikLabelX lblExecutionKind;
        private TorlevikLabelX lblSource;
        private TorlevikLabelX lblLayoutFile;
        private TorlevikLabelX lblAmount;
        private BindableDoubleInput txtInpPercent1;
        private BindableDoubleInput txtInpPercent2;
        private BindableDoubleInput txtInpAmount1;
        private BindableDoubleInput txtInpAmount2;
        private BindableComboBox cbtExecutionKind;
        private BindableComboBox cbtSource;
        private BindableTextBoxFile idExcecutableFile;
        private BindableCheckBox chkOption;
        private BindableCheckBox chkIsLast;
        private TabControlClassic tabControlClassic1;
        private TabPage tabLangue;
        private ParamRemindersPanel2 paramRemindersPanel21;
        /// <summary>
        /// Its CheckedChanged event is wired in InitializeComponent, and its Checked value at that
        /// moment picks which direction the dispatch tick propagates.
        /// </summary>
        internal BindableCheckBox autoRefreshCheckBox;
        private BindableComboBox cbtLetter;
        private TorlevikLabelX lblLetter;
        private BindableCheckBox chkLetter;

        #endregion

        #region Public Constructors

        /// <summary>
        /// <para>RennoRio.Forms.Param.ParamRemindersPanel</para>
        /// </summary>
        public ParamRemindersPanel()
        {
            // Must come first, because _Util_Initializations configures and fills the controls
            // created here.
            InitializeComponent();

            _Util_Initializations();
        }
        
        #endregion

        #region Protected Methods

        /// <summary>
        /// Clean up any resources being used.
        /// <para>RennoRio.Forms.Param.ParamRemindersPanel</para>
        /// </summary>
        /// <param name="disposing">Disposing.</param>
        protected override void Dispose(bool disposing)
        {
            // Only an explicit dispose releases the component container; the base class is
            // disposed in both cases.
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Our Event Handlers

        /// <summary>
        /// Our CheckedChanged event handler.
        /// </summary>
        private void _Util_DataSourceChanged(object sender, EventArgs e)
        {
            // Nothing is dispatched while another panel is dispatching, before InitializePage has
            // set remindersForm, or when there is no row to write to.
            if (dispatching || remindersForm == null || remindersForm.reminderTable.Rows.Count == 0)
                return;

            // Must use a timer here, since a focus out is currently on going.
            // This way, the controls being changed can be properly redrawn (dotNetBar3K Style)...

            TimerOneShot t = new TimerOneShot(new EventHandler(timerDispatch_Tick), autoRefreshCheckBox.Checked);
        }

        /// <summary>
        /// Handles the 
        /// <see cref="System.Windows.Forms.ComboBox.SelectedValueChanged"/> event.
        /// </summary>
        private void cbcmDay_SelectedValueChanged(object sender, EventArgs e)
        {
            // The letter combo is enabled only for source value 3. Source values are 1-based
            // positions in the list built in _Util_Initializations, so reordering that list
            // changes which entry this refers to.
            cbtLetter.Enabled = cbtSource.SelectedValue != null && Convert.ToInt32(cbtSource.SelectedValue) == 3;

            // A disabled letter combo also disables and unchecks the dependent checkbox.
            if (!cbtLetter.Enabled)
                cbcmDate_SelectedValueChanged(null, null);
        }

        /// <summary>
        /// Handles the 
        /// <see cref="System.Windows.Forms.ComboBox.SelectedValueChanged"/> event.
        /// </summary>
        private void cbcmDate_SelectedValueChanged(object sender, EventArgs e)
        {
            // A null or empty selection counts as no letter.
            chkLetter.Enabled = cbtLetter.SelectedValue != null && cbtLetter.SelectedValue.ToString() != "";

            // Clearing only a checked box means a disabled letter option is never left stored as
            // set.
            if (!chkLetter.Enabled)
                if (chkLetter.Checked)
                    chkLetter.Checked = false;
        }

        /// <summary>
        /// <para>RennoRio.Forms.Param.ParamRemindersPanel</para>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NewLayoutBtn_Click(object sender, EventArgs e)
        {
            #region Desktop Edition

            // Outside the Selnora ERP module, the file is opened through the tunnel only when the
            // text is not blank, names an existing file, and a tunnel instance exists. Otherwise
            // the click does nothing.
            if (!_Divers.IsModuleSelnora("ERP"))
            {
                if (idExcecutableFile.Text.Trim() != "")
                    if (System.IO.File.Exists(idExcecutableFile.Text) && Globals.TunnelInstance != null)
                    {
                        // The tunnel command has the form "Open|" followed by the trimmed path.
                        string cmd = String.Format("Open|{0}", idExcecutableFile.Text.Trim());
                        // The main form is brought forward and the tunnel switched to BeginInvoke
                        // before the command is sent.
                        Tools.ThreadMainForm.Activate();
                        Globals.TunnelInstance.UseBeginInvoke = true;
                        Globals.TunnelInstance.DoCmd(cmd);
                    }
            }

            #endregion

            #region Selnora Edition

            else
                if (idExcecutableFile.Text.Trim() != "")
                {
                    // The layout file must have the .mo6 extension before the designer opens it.
                    if (!idExcecutableFile.Text.ToUpper().EndsWith(".MO6"))
                        idExcecutableFile.Text = Api.ForceExt(idExcecutableFile.Text, ".mo6");
                    // Runs after the extension check, so the layout editor receives the corrected
                    // name.
                    _Util_EditLayout();
                }

            #endregion

            return;
        }
        
        #endregion

        #region Constructor Helpers

        /// <summary>
        /// Inizializes our Controls, subscribes to Events...
        /// <para>RennoRio.Forms.Param.ParamRemindersPanel</para>
        /// </summary>
        private void _Util_Initializations()
        {
        // Iif_langue picks one of three texts by Globals.Langue, in the English, French, Spanish
        // order used throughout this control.
        autoRefreshCheckBox.Text = _Divers.Iif_langue(Globals.Langue, " Activate automatic file generation", "Activer la génération automatique des fichiers", "Generación automatica de relevados");
            // Both amount inputs display values with the accounting picture format.
            txtInpAmount1.DisplayFormat = Globals.PictCpta;
            txtInpAmount2.DisplayFormat = Globals.PictCpta;
            List<TorlevikComboItem> ani = new List<TorlevikComboItem>();
            // Declared short and reused below for the source list, where it is reset to 1.
            short i = 1;
            // Combo values start at 1, and the position in the comma list is what gets stored.
            foreach (string s in _Divers.Iif_langue(Globals.Langue, "S,M,H", "W,M,J", "Semanas,Meses,Días").Split(',')) { ani.Add(new TorlevikComboItem(s, i)); i++; }

            // Members are set before DataSource, so items show their Text and store their Value.
            // For example, in English choosing "M" stores 2.
            cbtExecutionKind.DisplayMember = "Text";
            cbtExecutionKind.ValueMember = "Value";
            cbtExecutionKind.DataSource = ani;

            {
                string s;

                // Both variants have 13 entries, giving values 1 to 13. Value 3 is "C2" with the
                // Accounting option and "B2" without it, and that value enables the letter combo.
                if (Globals.OptionsValue.IndexOf("Accounting") > -1)
                    s = _Divers.Iif_langue(Globals.Langue,
                       "T,C1,C2,C3,B1,B2,B3,VISA,MC,AMEX,DINERS,MAESTRO,PAYPAL",
                       "S,C1,C2,C3,E1,E2,E3,VISA,MC,AMEX,DINERS,MAESTRO,PAYPAL",
                       "Estado,Cheque N°1,Cheque N°2,Cheque N°3,Efectivo N°1,Efectivo N°2,Efectivo N°3,VISA,MC,AMEX,DINERS,MAESTRO,PAYPAL");
                else
                    s = _Divers.Iif_langue(Globals.Langue,
                       "T,B3,B2,B1,B1,B2,B3,VISA,MC,AMEX,DINERS,MAESTRO,PAYPAL",
                       "S,E3,E2,E1,E1,E2,E3,VISA,MC,AMEX,DINERS,MAESTRO,PAYPAL",
                       "Estado,Efectivo N°3,Efectivo N°2,Efectivo N°1,Efectivo N°1,Efectivo N°2,Efectivo N°3,VISA,MC,AMEX,DINERS,MAESTRO,PAYPAL");

                // A new list is built, so the execution-kind combo keeps its own data source.
                ani = new List<TorlevikComboItem>();
                i = 1;
                foreach (string ss in s.Split(',')) { ani.Add(new TorlevikComboItem(ss, i)); i++; }

                cbtSource.DisplayMember = "Text";
                cbtSource.ValueMember = "Value";
                cbtSource.DataSource = ani;

                // The second custom button of the file box shows the designer image and raises
                // NewLayoutBtn_Click.
                idExcecutableFile.DialogPrompt = _Divers.Iif_langue(Globals.Langue, " Select the layout file to use", "Sélectionner le fichier format des courriers à utiliser", " Seleccionar el archivo a utilizar");
                idExcecutableFile.ButtonCustom2.Visible = true;
                idExcecutableFile.ButtonCustom2.Image = StringTable.Resources2.tinyreportdesigner;
                idExcecutableFile.ButtonCustom2Click += new EventHandler(NewLayoutBtn_Click);

                // Without the Accounting option the control is removed altogether. InitializePage
                // touches it only under the same condition.
                if (Globals.OptionsValue.IndexOf("Accounting") == -1) Controls.Remove(chkIsLast);

                // The designer tab takes the current language as its caption, because
                // InitializePage passes each tab's Text to the sub-panel as its language.
                tabLangue.Text = Globals.Langue.ToString();
                tabLangue.Name = "tp" + Globals.Langue.ToString();
            paramRemindersPanel21.Name = "paramRemindersControl1"+ Globals.Langue.ToString();

                // One tab and one sub-panel are added for every language other than the current
                // one, which uses the designer tab. Names are "tp" plus the language and
                // "paramRemindersControl1" plus the language.
                foreach (MercatorApi.ApiLangues ll in Enum.GetValues(typeof(MercatorApi.ApiLangues)))
                    if (ll != Globals.Langue)
                    {
                        // The caption is the language name, which InitializePage later hands to
                        // AppendToSources.
                        TabPage tp = new TabPage(ll.ToString());
                        tp.Name = "tp" + ll.ToString();
                        tp.Padding = new System.Windows.Forms.Padding(3);
                        tp.TabIndex = 0;
                        tp.UseVisualStyleBackColor = true;
                        tabControlClassic1.Controls.Add(tp);

                        // The sub-panel must be the tab's first control, since InitializePage
                        // casts Controls[0] of every tab to ParamRemindersPanel2.
                        ParamRemindersPanel2 fr = new ParamRemindersPanel2();
                        fr.Dock = DockStyle.Fill;
                        fr.Name = "paramRemindersControl1" + ll.ToString();
                        fr.TabIndex = 0;
                        tp.Controls.Add(fr);
                    }

                // In the Selnora ERP module, the file box accepts only .mo6 files, is bound to the
                // InpFileName field of the settings dataset, and uses the Ask storage mode.
                if (_Divers.IsModuleSelnora("ERP"))
                {
                    idExcecutableFile.Extensions = new string[] { "*.mo6" };
                    idExcecutableFile.Source = "remindersForm.DsSettings.ParamReminders.InpFileName";
                    idExcecutableFile.Storage = BindableTextBoxFile.StorageEnum.Ask;
                }

                // The letter controls start hidden in InitializeComponent, so they and their
                // change handlers exist only when Selnora is enabled on the reminders form.
                if(ParamRemindersForm.selnoraEnabled)
                {
                    lblLetter.Visible = true;
                    cbtLetter.Visible = true;
                    chkLetter.Visible = true;
                    cbtSource.SelectedValueChanged += cbcmDay_SelectedValueChanged;
                    // These calls set the initial enabled state, since the handlers only fire on
                    // later changes.
                    cbcmDay_SelectedValueChanged(null, null);
                    cbtLetter.SelectedValueChanged += cbcmDate_SelectedValueChanged;
                    cbcmDate_SelectedValueChanged(null, null);
                }
            }
        }

        #endregion

        #region Our Private Helpers

        /// <summary>
        /// Standard Layout
        /// </summary>
        void _Util_EditLayout()
        {
            // Stays null only if a return happens before one of the two branches below assigns it.
            DataSet dsDefaultRecords = null;

            #region Retrieve Receipt Data

            // Retrieve dsDefaultRecords from the current Reminders Frm
            List<Form> a = _Divers.OpenFormsByType(typeof(RennoRio.Forms.Accounting.AccountingRemindersForm));
            // An open reminders form supplies its current data, which takes precedence over the
            // cached default dataset.
            if (a.Count > 0)
                dsDefaultRecords = ((RennoRio.Forms.Accounting.AccountingRemindersForm)a[0]).BuildReminderDataSet(true);
            else
            {
                if (ds == null)
                {
                    // Only the column schema of the first table returned here is used, to widen
                    // the embedded schema below.
                    DataSet ds2 = Api.Zselect(Globals.RepDataValue, StringTable.StringPool.GetString(1530506));
                    // Returning before ds is assigned leaves the cache empty, so the next edit
                    // tries the query again.
                    if (ds2 == null) return;

                    ds = new DataSet();
                    // The schema is read from the embedded resource, and the using block closes
                    // the stream even when ReadXml throws.
                    using (Stream myStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("RennoRio.Forms.Accounting.Reminders.xml"))
                        try { XmlReadMode xrm = ds.ReadXml(myStream); }
                        catch (Exception ex) { Dialogs.Stop(ex.Message); return; }

                    // The first table of the embedded schema gets one extra column for each column
                    // the query returns, with the same name and type.
                    foreach (DataColumn col in ds2.Tables[0].Columns)
                        ds.Tables[0].Columns.Add(col.ColumnName, col.DataType);

                    // Called after the extra columns are added, so it works on the widened first
                    // table.
                    ReportingStatic.FillDataset(ds, "Reminders.xml");
                }
                // From here on the panel hands the shared cached instance to the editor, not a
                // copy.
                dsDefaultRecords = ds;
            }

            #endregion

            // The layout name is looked up as given, then under the main directory, then under the
            // letter template folder of the data directory. If none exists, the user is offered a
            // new file.
            if (Api.FileExists(idExcecutableFile.Text) || System.IO.File.Exists(Globals.MainDirectory + idExcecutableFile.Text) || System.IO.File.Exists(Globals.RepDataValue + @"\Template_Courriers\" + idExcecutableFile.Text))
            {
                // The report name depends on the language (Reminders.xml, Relances.xml or
                // Recordatorios.xml). The file text is passed as typed, even when it was found
                // under one of the two folders.
                ReportingStatic.MainReportingInstance.EditLayout(_Divers.Iif_langue(Globals.Langue, "Reminders.xml", "Relances.xml", "Recordatorios.xml"), idExcecutableFile.Text, dsDefaultRecords);
            }
            else
            {
                // Answering no leaves without opening the designer, and yes creates the layout
                // through EditLayoutInNewFile.
                if (!Dialogs.AnswerYesNo(String.Format(_Divers.Iif_langue(Globals.Langue,
                    "The following file does not exist: \"{0}\".\r\n Do you wish to create a new file ?",
                    "Le fichier suivant n'existe pas: \"{0}\".\r\n Voulez-vous en créer un nouveau ?",
                    "El siguiente archivo no existe: \"{0}\".\r\n Quiere crear un nuevo relevado?"), idExcecutableFile.Text)))
                    return;

                ReportingStatic.MainReportingInstance.EditLayoutInNewFile(_Divers.Iif_langue(Globals.Langue, "Reminders.xml", "Relances.xml", "Recordatorios.xml"), idExcecutableFile.Text, dsDefaultRecords);
            }
        }

        /// <summary>
        /// Handles the Tick event, used to postpone changes until after the focus has left,
        /// perfmoring the checklast
        /// </summary>
        private void timerDispatch_Tick(object sender, EventArgs e)
        {
            // The cast requires that this handler is only raised by a TimerOneShot.
            TimerOneShot timerDispatch = (TimerOneShot)sender;

            // The Tag carries the checkbox state captured when the one-shot timer was created. It
            // is not re-read here, because focus may have moved since.
            bool isNotLast = Convert.ToBoolean(timerDispatch.Tag);

            // prevents from changing this tabpage's DB values when dispatching modifications to the
            // other tabpages
            dispatching = true;

            // committing the tabpage DB fields' pending edits
            BindingContext[remindersForm.reminderTable].EndCurrentEdit();

            // Both loops write through the row at this panel's current position, so all levels
            // change on the same record.
            CurrencyManager cm = (CurrencyManager)this.BindingContext[remindersForm.reminderTable];
  
            // Example with remindersNumber 2 and a configured count of 4. Unchecked clears
            // InpIsNotLast3 and InpIsNotLast4, while checked sets InpIsNotLast1 to true. int.Parse
            // runs on every pass and throws if the mapped value is not an integer.
            if (!isNotLast)
            {
                // When this level is marked as last, every later level up to the configured
                // reminder count must not claim to be "not last", so their InpIsNotLast flags are
                // cleared. Levels are 1-based and tab i holds level i, hence TabPages[i - 1].
                for (int i = remindersNumber + 1; i <= int.Parse(Globals.ParamsMap[StringTable.StringPool.GetString(1515023)]); i++)
                {
                    ParamRemindersPanel prc = (ParamRemindersPanel)remindersForm.parameterTabs.TabPages[i - 1].Controls[0];

                    // Only a flag that is currently true is written, so columns already false are
                    // not touched.
                    if (Convert.ToBoolean(remindersForm.reminderTable.Rows[cm.Position]["InpIsNotLast" + i.ToString()]))
                        remindersForm.reminderTable.Rows[cm.Position]["InpIsNotLast" + i.ToString()] = false;
                }

            }
            else
            {
                // When this level is not last, every earlier level cannot be last either, so
                // levels remindersNumber - 1 down to 1 get InpIsNotLast set to true.
                for (int i = remindersNumber - 1; i >= 1; i--)
                {
                    ParamRemindersPanel prc = (ParamRemindersPanel)remindersForm.parameterTabs.TabPages[i - 1].Controls[0];

                    // Only a flag that is currently false is written, so the row changes only
                    // where needed.
                    if (Convert.ToBoolean(remindersForm.reminderTable.Rows[cm.Position]["InpIsNotLast" + i.ToString()]) == false)
                        remindersForm.reminderTable.Rows[cm.Position]["InpIsNotLast" + i.ToString()] = true;
                }
            }

            // This commits the flag changes made above to the table before the guard is lifted.
            BindingContext[remindersForm.reminderTable].EndCurrentEdit();

            // This must run after the second EndCurrentEdit. Otherwise the bound controls of the
            // other tabs would react to their own flag changes and dispatch again.
            dispatching = false;
        }

        #endregion

        /// <summary>
        /// Called once per panel after it has been placed in its tab page. remindersNumber is the
        /// 1-based level, isLastEnabled enables chkIsLast, and comboInput, when not null, feeds the
        /// letter combo.
        /// </summary>
        internal void InitializePage(ParamRemindersForm parentForm, int remindersNumber, bool isLastEnabled, DataTable comboInput)
        {
            // Outside design mode, both this panel and each language sub-panel are registered with
            // the parent's TouchControls.
            if (!Globals.DesignModeFlag)
                parentForm.TouchControls.Add(this);

            // Both fields are set before the bindings change, and a non-null remindersForm is what
            // lets later checkbox changes schedule a dispatch.
            this.remindersNumber = remindersNumber;

            this.remindersForm = parentForm;

            // Parent must already be set, because the hosting tab page is given the level caption.
            Parent.Text = _Divers.Iif_langue(Globals.Langue, "Reminder ", "Relance ", "Relance ") + remindersNumber.ToString();

            // The panel takes the application's form background colour.
            BackColor = Globals.FormBackColorValue;

            // combo cbtLetter
            if (comboInput != null)
            {
                // Items show the lngProcLetter column and store lngProcLetterId. When comboInput
                // is null, the combo keeps no data source.
                cbtLetter.DisplayMember = "lngProcLetter";
                cbtLetter.ValueMember = "lngProcLetterId";
                // Each panel binds its own copy of the table, so the letter combos of different
                // levels do not share a data source or a position.
                cbtLetter.DataSource = comboInput.Copy();
            }

            // setting the tabpage fields' database sources
            foreach (Control c in Controls)
            {
                // Stays null for controls that are not IBindableControl, and those are skipped by
                // both branches.
                String ctlSource = null;
                if (c is IBindableControl)
                    ctlSource = ((IBindableControl)c).Source;

                // Combo-driven sources get the level number appended directly, while all others
                // get ".In" plus the number. For example, "ComboSource" becomes "ComboSource2",
                // and "X" becomes "X.In2" for level 2. A second call would append again, so this
                // runs once per panel.
                if (c is IBindableControl && (ctlSource == "ComboSource" || ctlSource == "ComboDaysDelay"))
                    // for comboInput
                    ((IBindableControl)c).Source += remindersNumber.ToString();
                else
                    if (c is IBindableControl)
                        // for all other controls
                        ((IBindableControl)c).Source = ((IBindableControl)c).Source + ".In" + remindersNumber.ToString();
            }

            // Guarded by the same Accounting test that decides whether chkIsLast stays in
            // Controls.
            if (Globals.OptionsValue.IndexOf("Accounting") > -1)
                chkIsLast.Enabled = isLastEnabled;

            // setting the tabpage fields' database sources
            foreach (TabPage tp in tabControlClassic1.TabPages)
            {
                // Each language tab is expected to hold a ParamRemindersPanel2 as its first
                // control, as built in _Util_Initializations.
                ParamRemindersPanel2 prc = (ParamRemindersPanel2)tp.Controls[0];

                // Each sub-panel receives the level and its tab caption, which holds the language
                // name set in _Util_Initializations.
                prc.AppendToSources(remindersNumber, tp.Text);

                if (!Globals.DesignModeFlag)
                    parentForm.TouchControls.Add(prc);
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Designer layout. cbtLetter gets the Source "ComboSource" and chkLetter gets
        /// "ComboDaysDelay", the two values InitializePage suffixes without ".In". The percentage
        /// inputs are limited to 0 to 100, the letter controls start hidden, and
        /// autoRefreshCheckBox gets a fixed text that _Util_Initializations replaces.
        /// </summary>
        private void InitializeComponent()
        {
            this.cbtLetter = new BindableComboBox();
            this.lblLetter = new TorlevikLabelX();
            this.tabControlClassic1 = new TabControlClassic();
            this.tabLangue = new System.Windows.Forms.TabPage();
            this.paramRemindersPanel21 = new ParamRemindersPanel2();
            this.chkIsLast = new BindableCheckBox();
            this.chkOption = new BindableCheckBox();
            this.idExcecutableFile = new BindableTextBoxFile();
            this.cbtSource = new BindableComboBox();
            this.cbtExecutionKind = new BindableComboBox();
            this.txtInpAmount2 = new BindableDoubleInput();
            this.txtInpAmount1 = new BindableDoubleInput();
            this.txtInpPercent2 = new BindableDoubleInput();
            this.txtInpPercent1 = new BindableDoubleInput();
            this.lblAmount = new TorlevikLabelX();
            this.lblLayoutFile = new TorlevikLabelX();
            this.lblSource = new TorlevikLabelX();
            this.lblExecutionKind = new TorlevikLabelX();
            this.lblLevel2 = new TorlevikLabelX();
            this.lblLevel1 = new TorlevikLabelX();
            this.autoRefreshCheckBox = new BindableCheckBox();
            this.chkLetter = new BindableCheckBox();
            this.tabControlClassic1.SuspendLayout();
            this.tabLangue.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtInpAmount2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtInpAmount1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtInpPercent2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtInpPercent1)).BeginInit();
            this.SuspendLayout();
            // 
            // cbtLetter
            // 
            this.cbtLetter.DisplayMember = StringTable.StringPool.GetString(9748);
            this.cbtLetter.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbtLetter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbtLetter.FormattingEnabled = true;
            this.cbtLetter.ItemHeight = 14;
            this.cbtLetter.Location = new System.Drawing.Point(93, 330);
            this.cbtLetter.Name = StringTable.StringPool.GetString(962147);
            this.cbtLetter.Size = new System.Drawing.Size(170, 20);
            this.cbtLetter.Source = "ComboSource";
            this.cbtLetter.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.cbtLetter.TabIndex = 19;
            this.cbtLetter.Visible = false;
            // 
            // lblLetter
            // 
            this.lblLetter.BackgroundStyle.Class = "";
            this.lblLetter.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblLetter.Location = new System.Drawing.Point(3, 327);
            this.lblLetter.Name = StringTable.StringPool.GetString(962199);
            this.lblLetter.Size = new System.Drawing.Size(70, 23);
            this.lblLetter.TabIndex = 18;
            this.lblLetter.Text = StringTable.StringPool.GetString(962230);
            this.lblLetter.Text0 = "";
            this.lblLetter.TextAlignment = System.Drawing.StringAlignment.Far;
            this.lblLetter.TextE = StringTable.StringPool.GetString(962257);
            this.lblLetter.TextN = StringTable.StringPool.GetString(962284);
            this.lblLetter.Visible = false;
            // 
            // tabControlClassic1
            // 
            this.tabControlClassic1.Alignment = System.Windows.Forms.TabAlignment.Right;
            this.tabControlClassic1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tabControlClassic1.Controls.Add(this.tabLangue);
            this.tabControlClassic1.Location = new System.Drawing.Point(286, 23);
            this.tabControlClassic1.Multiline = true;
            this.tabControlClassic1.Name = StringTable.StringPool.GetString(1528984);
            this.tabControlClassic1.SelectedIndex = 0;
            this.tabControlClassic1.Size = new System.Drawing.Size(447, 396);
            this.tabControlClassic1.TabIndex = 20;
            // 
            // tabLangue
            // 
            this.tabLangue.BackColor = System.Drawing.Color.White;
            this.tabLangue.Controls.Add(this.paramRemindersPanel21);
            this.tabLangue.Location = new System.Drawing.Point(4, 4);
            this.tabLangue.Name = StringTable.StringPool.GetString(876744);
            this.tabLangue.Padding = new System.Windows.Forms.Padding(3);
            this.tabLangue.Size = new System.Drawing.Size(420, 388);
            this.tabLangue.TabIndex = 0;
            this.tabLangue.Text = StringTable.StringPool.GetString(10194);
            // 
            // paramRemindersPanel21
            // 
            this.paramRemindersPanel21.Dock = System.Windows.Forms.DockStyle.Fill;
            this.paramRemindersPanel21.Location = new System.Drawing.Point(3, 3);
            this.paramRemindersPanel21.Name = StringTable.StringPool.GetString(1530732);
            this.paramRemindersPanel21.Size = new System.Drawing.Size(414, 382);
            this.paramRemindersPanel21.TabIndex = 0;
            // 
            // chkIsLast
            // 
            this.chkIsLast.BackgroundStyle.Class = "";
            this.chkIsLast.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.chkIsLast.Location = new System.Drawing.Point(93, 273);
            this.chkIsLast.Name = StringTable.StringPool.GetString(901061);
            this.chkIsLast.Size = new System.Drawing.Size(154, 23);
            this.chkIsLast.Source = StringTable.StringPool.GetString(1247421);
            this.chkIsLast.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.chkIsLast.TabIndex = 17;
            this.chkIsLast.Text = StringTable.StringPool.GetString(962572);
            this.chkIsLast.TextE = StringTable.StringPool.GetString(962601);
            this.chkIsLast.TextN = StringTable.StringPool.GetString(962630);
            // 
            // chkOption
            // 
            this.chkOption.BackgroundStyle.Class = "";
            this.chkOption.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.chkOption.Location = new System.Drawing.Point(93, 244);
            this.chkOption.Name = StringTable.StringPool.GetString(1530775);
            this.chkOption.Size = new System.Drawing.Size(154, 23);
            this.chkOption.Source = StringTable.StringPool.GetString(1247434);
            this.chkOption.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.chkOption.TabIndex = 16;
            this.chkOption.Text = StringTable.StringPool.GetString(1530810);
            this.chkOption.TextE = StringTable.StringPool.GetString(1530847);
            this.chkOption.TextN = StringTable.StringPool.GetString(1530882);
            // 
            // idExcecutableFile
            // 
            this.idExcecutableFile.Border.Class = StringTable.StringPool.GetString(9106);
            this.idExcecutableFile.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.idExcecutableFile.ButtonCustom.Shortcut = (DevComponents.DotNetBar.eShortcut)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Enter);
            this.idExcecutableFile.ButtonCustom.Visible = true;
            this.idExcecutableFile.DialogPrompt = "";
            this.idExcecutableFile.Extensions = new string[] { StringTable.StringPool.GetString(1530929) };
            this.idExcecutableFile.InitialDirectory = StringTable.StringPool.GetString(9177);
            this.idExcecutableFile.Location = new System.Drawing.Point(93, 171);
            this.idExcecutableFile.Name = StringTable.StringPool.GetString(1434916);
            this.idExcecutableFile.Size = new System.Drawing.Size(170, 20);
            this.idExcecutableFile.Source = StringTable.StringPool.GetString(1248249);
            this.idExcecutableFile.TabIndex = 13;
            // 
            // cbtSource
            // 
            this.cbtSource.DisplayMember = StringTable.StringPool.GetString(9748);
            this.cbtSource.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbtSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbtSource.FormattingEnabled = true;
            this.cbtSource.ItemHeight = 14;
            this.cbtSource.Location = new System.Drawing.Point(93, 142);
            this.cbtSource.Name = StringTable.StringPool.GetString(1530936);
            this.cbtSource.Size = new System.Drawing.Size(170, 20);
            this.cbtSource.Source = StringTable.StringPool.GetString(1247408);
            this.cbtSource.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.cbtSource.TabIndex = 11;
            // 
            // cbtExecutionKind
            // 
            this.cbtExecutionKind.DisplayMember = StringTable.StringPool.GetString(9748);
            this.cbtExecutionKind.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbtExecutionKind.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbtExecutionKind.FormattingEnabled = true;
            this.cbtExecutionKind.ItemHeight = 14;
            this.cbtExecutionKind.Location = new System.Drawing.Point(93, 113);
            this.cbtExecutionKind.Name = StringTable.StringPool.GetString(885579);
            this.cbtExecutionKind.Size = new System.Drawing.Size(170, 20);
            this.cbtExecutionKind.Source = StringTable.StringPool.GetString(1530959);
            this.cbtExecutionKind.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.cbtExecutionKind.TabIndex = 9;
            // 
            // txtInpAmount2
            // 
            this.txtInpAmount2.Border.Class = StringTable.StringPool.GetString(9106);
            this.txtInpAmount2.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtInpAmount2.Location = new System.Drawing.Point(166, 84);
            this.txtInpAmount2.Name = StringTable.StringPool.GetString(1530974);
            this.txtInpAmount2.Size = new System.Drawing.Size(97, 20);
            this.txtInpAmount2.Source = StringTable.StringPool.GetString(1531015);
            this.txtInpAmount2.TabIndex = 7;
            this.txtInpAmount2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtInpAmount1
            // 
            this.txtInpAmount1.Border.Class = StringTable.StringPool.GetString(9106);
            this.txtInpAmount1.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtInpAmount1.Location = new System.Drawing.Point(166, 55);
            this.txtInpAmount1.Name = StringTable.StringPool.GetString(1531028);
            this.txtInpAmount1.Size = new System.Drawing.Size(97, 20);
            this.txtInpAmount1.Source = StringTable.StringPool.GetString(1531069);
            this.txtInpAmount1.TabIndex = 4;
            this.txtInpAmount1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtInpPercent2
            // 
            this.txtInpPercent2.Border.Class = StringTable.StringPool.GetString(9106);
            this.txtInpPercent2.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtInpPercent2.Location = new System.Drawing.Point(93, 84);
            this.txtInpPercent2.MaxValue = 100d;
            this.txtInpPercent2.MinValue = 0d;
            this.txtInpPercent2.Name = StringTable.StringPool.GetString(1531080);
            this.txtInpPercent2.Size = new System.Drawing.Size(54, 20);
            this.txtInpPercent2.Source = StringTable.StringPool.GetString(1531121);
            this.txtInpPercent2.TabIndex = 6;
            this.txtInpPercent2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtInpPercent1
            // 
            this.txtInpPercent1.Border.Class = StringTable.StringPool.GetString(9106);
            this.txtInpPercent1.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtInpPercent1.Location = new System.Drawing.Point(93, 55);
            this.txtInpPercent1.MaxValue = 100d;
            this.txtInpPercent1.MinValue = 0d;
            this.txtInpPercent1.Name = StringTable.StringPool.GetString(1531134);
            this.txtInpPercent1.Size = new System.Drawing.Size(54, 20);
            this.txtInpPercent1.Source = StringTable.StringPool.GetString(1531175);
            this.txtInpPercent1.TabIndex = 3;
            this.txtInpPercent1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblAmount
            // 
            this.lblAmount.BackgroundStyle.Class = "";
            this.lblAmount.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblAmount.Location = new System.Drawing.Point(177, 23);
            this.lblAmount.Name = StringTable.StringPool.GetString(704538);
            this.lblAmount.Size = new System.Drawing.Size(70, 23);
            this.lblAmount.TabIndex = 1;
            this.lblAmount.Text = StringTable.StringPool.GetString(916593);
            this.lblAmount.Text0 = "";
            this.lblAmount.TextAlignment = System.Drawing.StringAlignment.Center;
            this.lblAmount.TextE = StringTable.StringPool.GetString(916593);
            this.lblAmount.TextN = StringTable.StringPool.GetString(916593);
            // 
            // lblLayoutFile
            // 
            this.lblLayoutFile.BackgroundStyle.Class = "";
            this.lblLayoutFile.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblLayoutFile.Location = new System.Drawing.Point(3, 168);
            this.lblLayoutFile.Name = StringTable.StringPool.GetString(12517);
            this.lblLayoutFile.Size = new System.Drawing.Size(70, 23);
            this.lblLayoutFile.TabIndex = 12;
            this.lblLayoutFile.Text = StringTable.StringPool.GetString(978702);
            this.lblLayoutFile.Text0 = "";
            this.lblLayoutFile.TextAlignment = System.Drawing.StringAlignment.Far;
            this.lblLayoutFile.TextE = StringTable.StringPool.GetString(964202);
            this.lblLayoutFile.TextN = StringTable.StringPool.GetString(964202);
            // 
            // lblSource
            // 
            this.lblSource.BackgroundStyle.Class = "";
            this.lblSource.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblSource.Location = new System.Drawing.Point(3, 139);
            this.lblSource.Name = StringTable.StringPool.GetString(12353);
            this.lblSource.Size = new System.Drawing.Size(70, 23);
            this.lblSource.TabIndex = 10;
            this.lblSource.Text = StringTable.StringPool.GetString(1531186);
            this.lblSource.Text0 = "";
            this.lblSource.TextAlignment = System.Drawing.StringAlignment.Far;
            this.lblSource.TextE = StringTable.StringPool.GetString(1531203);
            this.lblSource.TextN = StringTable.StringPool.GetString(1531203);
            // 
            // lblExecutionKind
            // 
            this.lblExecutionKind.BackgroundStyle.Class = "";
            this.lblExecutionKind.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblExecutionKind.Location = new System.Drawing.Point(3, 110);
            this.lblExecutionKind.Name = StringTable.StringPool.GetString(9387);
            this.lblExecutionKind.Size = new System.Drawing.Size(70, 23);
            this.lblExecutionKind.TabIndex = 8;
            this.lblExecutionKind.Text = StringTable.StringPool.GetString(1531220);
            this.lblExecutionKind.Text0 = "";
            this.lblExecutionKind.TextAlignment = System.Drawing.StringAlignment.Far;
            this.lblExecutionKind.TextE = StringTable.StringPool.GetString(1531220);
            this.lblExecutionKind.TextN = StringTable.StringPool.GetString(1531233);
            // 
            // lblLevel2
            // 
            this.lblLevel2.BackgroundStyle.Class = "";
            this.lblLevel2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblLevel2.Location = new System.Drawing.Point(3, 81);
            this.lblLevel2.Name = StringTable.StringPool.GetString(9022);
            this.lblLevel2.Size = new System.Drawing.Size(70, 23);
            this.lblLevel2.TabIndex = 5;
            this.lblLevel2.Text = StringTable.StringPool.GetString(1531248);
            this.lblLevel2.Text0 = "";
            this.lblLevel2.TextAlignment = System.Drawing.StringAlignment.Far;
            this.lblLevel2.TextE = StringTable.StringPool.GetString(1531269);
            this.lblLevel2.TextN = StringTable.StringPool.GetString(1531292);
            // 
            // lblLevel1
            // 
            this.lblLevel1.BackgroundStyle.Class = "";
            this.lblLevel1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblLevel1.Location = new System.Drawing.Point(3, 52);
            this.lblLevel1.Name = StringTable.StringPool.GetString(8926);
            this.lblLevel1.Size = new System.Drawing.Size(70, 23);
            this.lblLevel1.TabIndex = 2;
            this.lblLevel1.Text = StringTable.StringPool.GetString(1531315);
            this.lblLevel1.Text0 = "";
            this.lblLevel1.TextAlignment = System.Drawing.StringAlignment.Far;
            this.lblLevel1.TextE = StringTable.StringPool.GetString(1531332);
            this.lblLevel1.TextN = StringTable.StringPool.GetString(1531351);
            // 
            // autoRefreshCheckBox
            // 
            this.autoRefreshCheckBox.BackgroundStyle.Class = "";
            this.autoRefreshCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.autoRefreshCheckBox.Location = new System.Drawing.Point(27, 23);
            this.autoRefreshCheckBox.Name = StringTable.StringPool.GetString(1531366);
            this.autoRefreshCheckBox.Size = new System.Drawing.Size(100, 23);
            this.autoRefreshCheckBox.Source = StringTable.StringPool.GetString(1531393);
            this.autoRefreshCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.autoRefreshCheckBox.TabIndex = 0;
            this.autoRefreshCheckBox.Text = "Generación automatica de relevados";
            this.autoRefreshCheckBox.CheckedChanged += new System.EventHandler(this._Util_DataSourceChanged);
            // 
            // chkLetter
            // 
            this.chkLetter.BackgroundStyle.Class = "";
            this.chkLetter.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.chkLetter.Location = new System.Drawing.Point(93, 356);
            this.chkLetter.Name = StringTable.StringPool.GetString(962029);
            this.chkLetter.Size = new System.Drawing.Size(89, 23);
            this.chkLetter.Source = "ComboDaysDelay";
            this.chkLetter.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.chkLetter.TabIndex = 20;
            this.chkLetter.Text = StringTable.StringPool.GetString(962105);
            this.chkLetter.TextE = StringTable.StringPool.GetString(962105);
            this.chkLetter.TextN = StringTable.StringPool.GetString(962124);
            this.chkLetter.Visible = false;
            // 
            // ParamRemindersPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkLetter);
            this.Controls.Add(this.cbtLetter);
            this.Controls.Add(this.lblLetter);
            this.Controls.Add(this.tabControlClassic1);
            this.Controls.Add(this.chkIsLast);
            this.Controls.Add(this.chkOption);
            this.Controls.Add(this.idExcecutableFile);
            this.Controls.Add(this.cbtSource);
            this.Controls.Add(this.cbtExecutionKind);
            this.Controls.Add(this.txtInpAmount2);
            this.Controls.Add(this.txtInpAmount1);
            this.Controls.Add(this.txtInpPercent2);
            this.Controls.Add(this.txtInpPercent1);
            this.Controls.Add(this.lblAmount);
            this.Controls.Add(this.lblLayoutFile);
            this.Controls.Add(this.lblSource);
            this.Controls.Add(this.lblExecutionKind);
            this.Controls.Add(this.lblLevel2);
            this.Controls.Add(this.lblLevel1);
            this.Controls.Add(this.autoRefreshCheckBox);
            this.Name = StringTable.StringPool.GetString(1531404);
            this.Size = new System.Drawing.Size(746, 436);
            this.tabControlClassic1.ResumeLayout(false);
            this.tabLangue.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtInpAmount2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtInpAmount1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtInpPercent2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtInpPercent1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}

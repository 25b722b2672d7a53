/*
 * Asks the user how a restocking run should be computed and packs the answers into a
 * GescomAskRestockRet, which the caller reads once the modal dialog returns OK. The constructor
 * keeps the stock and supplier filters and sets the translated labels and the default date range.
 * The Load handler then fills the warehouse list from the stocks table and the date-field list
 * from the billing engine's header and row field maps, and passes the populated form to an
 * optional load customizer. Ticking the customer-order box enables the date controls, and
 * validation reads the date field only while that box is ticked. An optional closed customizer
 * receives the form whenever it closes.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Collections.Generic;
using System.Windows.Forms;
using MercatorApi;
using RennoRio.Engine.Gescom.Tools;
using RennoRio;
using RennoRio._BaseClasses;
using FieldDescriptor = RennoRio.Engine.Gescom.Tools.FieldDescriptor;
using RennoRio.ICustomizers;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
namespace RennoRio.Forms.Gescom.GescomDialogs
{
    public partial class GescomAskRestock : BaseForm2007
    {
        /// <summary>
        /// Stays null until ButtonValidate_Click passes both checks, and is assigned only there.
        /// </summary>
        internal GescomAskRestockRet result;
        /// <summary>
        /// Both filters are passed unchanged into the result. filter_stock also decides, in the
        /// constructor, whether CheckAllRowMat is shown.
        /// </summary>
        string filter_stock, filter_fou;

        private IContainer components = null;
        protected internal DevComponents.DotNetBar.PanelEx TextPanel;
        private System.Windows.Forms.PictureBox PictureBox;
        private RennoRio._BaseClasses.TransferValue TransferValueDates;
        private DevComponents.DotNetBar.ButtonX ButtonCancel;
        private DevComponents.DotNetBar.ButtonX ButtonValidate;
        private RennoRio._BaseClasses.CheckBoxX CheckStockMin;
        private RennoRio._BaseClasses.CheckBoxX CheckStockMax;
        private RennoRio._BaseClasses.CheckBoxX CheckCommCli;
        private DevComponents.DotNetBar.Controls.ComboBoxEx DateBox;
        private RennoRio._BaseClasses.MercatorDateTimeInput TorlevikDateTimeInput2;
        private RennoRio._BaseClasses.MercatorDateTimeInput TorlevikDateTimeInput1;
        private RennoRio._BaseClasses.CheckBoxX CheckAllRowMat;
        private DevComponents.DotNetBar.Controls.ComboBoxEx DepotBox;
        private RennoRio._BaseClasses.ListDates ListDates;
        /// <summary>
        /// isProd is used only for the visibility of CheckAllRowMat. Each label is one of three
        /// inline strings, chosen through Globals.Langue.
        /// </summary>
        public GescomAskRestock(bool isProd, string filter_stock, string filter_fou)
        {
            this.filter_stock = filter_stock;
            this.filter_fou = filter_fou;

            // The controls are created here, so the lines below that set images, texts and values
            // must come after this call or they would hit null fields.
            InitializeComponent();
            PictureBox.Image = _Divers.GetSystemImageQuestion();
            _Divers.ChangeForeColor(TextPanel);
            TextPanel.Text = _Divers.Iif_langue(Globals.Langue, "Pour attribuer le stock à recomplèter utilisez les choix de la première page de l'assistant décisionnel.", "To attribute the missing restock utilize the options of the first page of the decisionnel assistant.", "Para atribuir el stock à recompletar utiliza los parámetros de la primera página del assistente de decisão.");
            ButtonCancel.Text = Api.Iif_langue(Globals.Langue, 1);
            CheckStockMin.Text = _Divers.Iif_langue(Globals.Langue, "Prendre les produits en dessous de leur stock mini (dépasser le stock max).", "Take products below their min stock (pass over the max stock).", "Reapprovisionar os produtos abaixo do seu stock mínimo.");
            CheckStockMax.Text = _Divers.Iif_langue(Globals.Langue, "Prendre tous les produits jusqu'à leur stock maxi.", "Take all products until their max stock.", "Reapprovisionar todos os produtos até seu stock máximo.");
            CheckCommCli.Text = _Divers.Iif_langue(Globals.Langue, "Prendre la commande client (rajouter les articles des commandes clients).", "Take in count the client order (add the quantity asked by client to the needs).", "Reapprovisionamento segundo as encomendas clientes.");
            CheckAllRowMat.Text = _Divers.Iif_langue(Globals.Langue, "Également sur les articles non suivis en stocks.", "Also those elements not followed in stock.", "Incluir os artigos não seguidos no stock.");
            // The checkbox is shown only for production with a non-empty stock filter. It is
            // checked by default, so when it is hidden the result still carries AllRowMat = true.
            CheckAllRowMat.Visible = isProd && filter_stock != "";
            // The start date defaults to 1900-01-01. If "datecreation" is present but fails to
            // parse, TryParse leaves dd at DateTime.MinValue, not 1900-01-01.
            DateTime dd = new System.DateTime(1900, 1, 1);
            // The key check avoids a missing-key exception, and the empty-string check keeps the
            // 1900-01-01 default when the parameter exists but is blank.
            if (Globals.ParamsMap.ContainsKey("datecreation") && Globals.ParamsMap["datecreation"] != "")
                DateTime.TryParse(Globals.ParamsMap["datecreation"], out dd);
            TorlevikDateTimeInput1.Value = dd;
            // This replaces the designer's 2099-12-31, so the default range runs from the creation
            // date (or 1900-01-01) to 2999-12-31.
            TorlevikDateTimeInput2.Value = new System.DateTime(2999, 12, 31);

        }

        /// <summary>
        /// Runs once, before the form is first shown, and in a fixed order: warehouses, then the
        /// date list, then the load customizer.
        /// </summary>
        private void FrmSearch_Load(object sender, EventArgs e)
        {
            // The third column is 1 for warehouses listed in the user's Fil_Stocks and 0
            // otherwise. When the user has no such filter, every warehouse gets 1. Rows are sorted
            // by libelle, so Rows[0] is the first warehouse alphabetically.
            string sql = "select distinct idstock,libelle,adresse, " + Api.Iif(Globals.CurrentUser["Fil_Stocks"].ToString() != "", "case when stocks.idstock in (" + Globals.CurrentUser["Fil_Stocks"].ToString() + ") then 1 else 0 end", "1") +
                " from stocks order by libelle";
            // The result can be null. The check below treats a null result and an empty table
            // alike.
            DataSet ds = Api.Zselect(Globals.RepDataValue, sql);
            // With no warehouses the dialog can only be cancelled. The date list stays unfilled
            // and the load customizer is not called.
            if (ds == null || ds.Tables[0].Rows.Count == 0)
            {
                ButtonValidate.Enabled = false;
                return;
            }
            Api.TrimEndDataTable(ds.Tables[0]);
            // DisplayMember and ValueMember are set before DataSource, so the list shows libelle
            // and SelectedValue returns idstock as soon as the table is bound.
            DepotBox.DisplayMember = "libelle";
            DepotBox.ValueMember = "idstock";
            DepotBox.DataSource = ds.Tables[0];
            // The default warehouse is selected only when it exists in the list; otherwise the
            // first row is used. UnquoteSql keeps a quote in the identifier from breaking the
            // DataTable.Select filter.
            if (ds.Tables[0].Select(string.Format("idstock = '{0}'", Api.UnquoteSql(Globals.DepotDefCustom))).Length > 0)
                DepotBox.SelectedValue = Globals.DepotDefCustom;
            else
                DepotBox.SelectedValue = ds.Tables[0].Rows[0]["idstock"];

            #region Date choice box
            // Items hold a display text and a value. The value is what ButtonValidate_Click copies
            // into FieldDate.
            List<TorlevikComboItem> ComboList = new List<TorlevikComboItem>();
            // The blank first item lets SelectedValue = "" below select it. Validation rejects
            // only null, so a blank date field passes.
            ComboList.Add(new TorlevikComboItem("", ""));
            // The header map is read before the row map, so all header date fields appear above
            // all row date fields, each group in its dictionary's order.
            foreach (Dictionary<string, FieldDescriptor> FieldDic in new[] { Globals.EngineBillingVInstance.FieldListPieds, Globals.EngineBillingVInstance.FieldListLignes })
            {
                string prefix; string _suff;
                // Identity decides which list is being read. Header fields get the "c." prefix and
                // row fields "l.", so the value tells the caller where the field comes from. For
                // example, the delivery date on a row yields "l.dateliv".
                if (ReferenceEquals(FieldDic, Globals.EngineBillingVInstance.FieldListPieds))
                {
                    prefix = "c.";
                    _suff = " (" + _Divers.Iif_langue(Globals.Langue, "Entête document", "Document header", "Cabeçalho doc.") + ")";
                }
                else
                {
                    prefix = "l.";
                    _suff = " (" + _Divers.Iif_langue(Globals.Langue, "Ligne document", "Document row", "Linha doc.") + ")";
                }
                // Only fields marked IsDatetime are listed, and the NumOrder key is skipped
                // whatever its type. For example, a header map holding datecreation and a non-date
                // field adds just one item, with value "c.datecreation".
                foreach (var FieldPair in FieldDic)
                    if ((FieldPair.Key) != "NumOrder")
                        if (FieldPair.Value.IsDatetime)
                        {
                            TorlevikComboItem ItemCombo;
                            // Only datecreation and dateliv have translated labels. Other date
                            // fields show their key through Api.Proper.
                            if (FieldPair.Key == "datecreation")
                                ItemCombo = new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "Date création", "Creation date", "Date création") + _suff, prefix + FieldPair.Key);
                            else if (FieldPair.Key == "dateliv")
                                ItemCombo = new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "Date livraison", "Delivery date", "Data entrega") + _suff, prefix + FieldPair.Key);
                            else
                                ItemCombo = new TorlevikComboItem(Api.Proper(FieldPair.Key) + _suff, prefix + FieldPair.Key);
                            ComboList.Add(ItemCombo);
                        }
            }

            // "Value" and "Text" must match the property names of TorlevikComboItem, or binding
            // cannot resolve display and selected values.
            DateBox.ValueMember = "Value";
            DateBox.DisplayMember = "Text";
            DateBox.DataSource = ComboList;
            DateBox.SelectedValue = "";
            #endregion
            {
                // The customizer runs after the warehouse and date lists are filled, so it sees
                // and can change populated controls.
                if (Globals.MainInstance.Customizer != null && Globals.MainInstance.Customizer is IDialogLoadCustomizer)
                {
                    // Only the load interface is checked here. A customizer that implements just
                    // the closed interface is ignored on load.
                    IDialogLoadCustomizer cust = (IDialogLoadCustomizer)Globals.MainInstance.Customizer;
                    cust.DialogLoadCustomize(this);
                }
            }

        }
        /// <summary>
        /// The date field, the date range and its transfer control are usable only while customer
        /// orders are taken into account.
        /// </summary>
        private void cbCmdComplet_CheckedChangedEx(object sender, DevComponents.DotNetBar.Controls.CheckBoxXChangeEventArgs e)
        {
            DateBox.Enabled = e.NewChecked.Checked;
            TorlevikDateTimeInput1.Enabled = e.NewChecked.Checked;
            TorlevikDateTimeInput2.Enabled = e.NewChecked.Checked;
            TransferValueDates.Enabled = e.NewChecked.Checked;
        }
        /// <summary>
        /// This keeps ListDates in step with the first date input. It therefore follows
        /// CheckCommCli too, through the handler above.
        /// </summary>
        private void TorlevikDateTimeInput1_EnabledChanged(object sender, EventArgs e)
        {
            ListDates.Enabled = TorlevikDateTimeInput1.Enabled;
        }
        /// <summary>
        /// ButtonValidate has no DialogResult of its own, so a failed check leaves the form open,
        /// with focus moved to the faulty box. Because it is the AcceptButton, pressing Enter runs
        /// this same handler. Example: with CheckCommCli unchecked and a warehouse selected, the
        /// date box is skipped and the result gets FieldDate "".
        /// </summary>
        private void ButtonValidate_Click(object sender, EventArgs e)
        {
            // A warehouse is required in every case.
            if (DepotBox.SelectedValue == null) { _Divers.FocusError(DepotBox); return; }
            // A date field is checked only when the customer-order option enables it.
            if (DateBox.Enabled)
                if (DateBox.SelectedValue == null) { _Divers.FocusError(DateBox); return; }
            // When the date box is disabled, the field is "" but both dates are still passed. The
            // customer filter is always null here.
            result = new GescomAskRestockRet(
                CheckStockMin.Checked
                ,CheckStockMax.Checked
                ,CheckCommCli.Checked
                ,DateBox.Enabled ? DateBox.SelectedValue.ToString() : ""
                ,TorlevikDateTimeInput1.Value
                ,TorlevikDateTimeInput2.Value,
                CheckAllRowMat.Checked,
                DepotBox.SelectedValue.ToString(),
                this.filter_stock, this.filter_fou, null);
            // Setting DialogResult closes the modal dialog. On Cancel, result stays null, so
            // callers must check for OK before reading it.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>
        /// Fires after the form has closed, whether by OK, Cancel or the window's close box, so a
        /// customizer can read result here and find it null when the user did not validate.
        /// </summary>
        private void FrmSearch_FormClosed(object sender, FormClosedEventArgs e)
        {
            {

                // The closed customizer runs on every close, including Cancel.
                if (Globals.MainInstance.Customizer != null && Globals.MainInstance.Customizer is IDialogClosedCustomizer)
                {
                    IDialogClosedCustomizer cust = (IDialogClosedCustomizer)Globals.MainInstance.Customizer;
                    cust.DialogClosedCustomize(this);
                }
            }
        }

 
        /// <summary>
        /// components is never assigned in this class, so that branch does nothing unless something
        /// else sets it. The child controls are disposed by the base Form through its Controls
        /// collection.
        /// </summary>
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
        /// <summary>
        /// Builds and places every control and wires five handlers: validate click, customer-order
        /// toggle, first date's EnabledChanged, form Load and FormClosed. The date box, both date
        /// inputs, TransferValueDates and ListDates start disabled to match CheckCommCli starting
        /// unchecked. TransferValueDates and ListDates are both linked to the two date inputs.
        /// ButtonCancel carries DialogResult.Cancel and is the CancelButton, so Escape closes the
        /// form without touching result.
        /// </summary>
        private void InitializeComponent()
        {
            this.TextPanel = new DevComponents.DotNetBar.PanelEx();
            this.PictureBox = new System.Windows.Forms.PictureBox();
            this.ButtonCancel = new DevComponents.DotNetBar.ButtonX();
            this.ButtonValidate = new DevComponents.DotNetBar.ButtonX();
            this.CheckStockMin = new RennoRio._BaseClasses.CheckBoxX();
            this.CheckStockMax = new RennoRio._BaseClasses.CheckBoxX();
            this.CheckCommCli = new RennoRio._BaseClasses.CheckBoxX();
            this.DateBox = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.TransferValueDates = new RennoRio._BaseClasses.TransferValue();
            this.TorlevikDateTimeInput1 = new RennoRio._BaseClasses.MercatorDateTimeInput();
            this.TorlevikDateTimeInput2 = new RennoRio._BaseClasses.MercatorDateTimeInput();
            this.CheckAllRowMat = new RennoRio._BaseClasses.CheckBoxX();
            this.DepotBox = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.ListDates = new RennoRio._BaseClasses.ListDates();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TorlevikDateTimeInput1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TorlevikDateTimeInput2)).BeginInit();
            this.SuspendLayout();
            // 
            // TextPanel
            // 
            this.TextPanel.AntiAlias = false;
            this.TextPanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.TextPanel.Location = new System.Drawing.Point(53, 17);
            this.TextPanel.Name = "TextPanel";
            this.TextPanel.Size = new System.Drawing.Size(410, 36);
            this.TextPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.TextPanel.Style.BorderWidth = 0;
            this.TextPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ButtonText;
            this.TextPanel.Style.GradientAngle = 90;
            this.TextPanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
            this.TextPanel.Style.WordWrap = true;
            this.TextPanel.TabIndex = 0;
            // 
            // PictureBox
            // 
            this.PictureBox.BackColor = System.Drawing.Color.Transparent;
            this.PictureBox.Location = new System.Drawing.Point(10, 10);
            this.PictureBox.Name = "PictureBox";
            this.PictureBox.Size = new System.Drawing.Size(32, 32);
            this.PictureBox.TabIndex = 11;
            this.PictureBox.TabStop = false;
            // 
            // ButtonCancel
            // 
            this.ButtonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.ButtonCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ButtonCancel.Location = new System.Drawing.Point(294, 253);
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.Size = new System.Drawing.Size(77, 24);
            this.ButtonCancel.TabIndex = 12;
            this.ButtonCancel.Text = "Annuler";
            // 
            // ButtonValidate
            // 
            this.ButtonValidate.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.ButtonValidate.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.ButtonValidate.Location = new System.Drawing.Point(211, 253);
            this.ButtonValidate.Name = "ButtonValidate";
            this.ButtonValidate.Size = new System.Drawing.Size(77, 24);
            this.ButtonValidate.TabIndex = 11;
            this.ButtonValidate.Text = "Valider";
            this.ButtonValidate.Click += new System.EventHandler(this.ButtonValidate_Click);
            // 
            // CheckStockMin
            // 
            this.CheckStockMin.BackgroundStyle.Class = "";
            this.CheckStockMin.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.CheckStockMin.Checked = true;
            this.CheckStockMin.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CheckStockMin.CheckValue = "V";
            this.CheckStockMin.Location = new System.Drawing.Point(83, 59);
            this.CheckStockMin.Name = "CheckStockMin";
            this.CheckStockMin.Size = new System.Drawing.Size(99, 23);
            this.CheckStockMin.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.CheckStockMin.TabIndex = 1;
            this.CheckStockMin.Text = "Reapprovisionar os produtos abaixo do seu stock mínimo.";
            // 
            // CheckStockMax
            // 
            this.CheckStockMax.BackgroundStyle.Class = "";
            this.CheckStockMax.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.CheckStockMax.Location = new System.Drawing.Point(201, 59);
            this.CheckStockMax.Name = "CheckStockMax";
            this.CheckStockMax.Size = new System.Drawing.Size(99, 23);
            this.CheckStockMax.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.CheckStockMax.TabIndex = 2;
            this.CheckStockMax.Text = "Reapprovisionar todos os produtos até seu stock máximo.";
            // 
            // CheckCommCli
            // 
            this.CheckCommCli.BackgroundStyle.Class = "";
            this.CheckCommCli.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.CheckCommCli.Location = new System.Drawing.Point(83, 88);
            this.CheckCommCli.Name = "CheckCommCli";
            this.CheckCommCli.Size = new System.Drawing.Size(135, 23);
            this.CheckCommCli.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.CheckCommCli.TabIndex = 3;
            this.CheckCommCli.Text = "Reapprovisionamento segundo as encomendas clientes.";
            this.CheckCommCli.CheckedChangedEx += new DevComponents.DotNetBar.Controls.CheckBoxXChangeEventHandler(this.cbCmdComplet_CheckedChangedEx);
            // 
            // DateBox
            // 
            this.DateBox.DisplayMember = "Text";
            this.DateBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.DateBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.DateBox.Enabled = false;
            this.DateBox.FormattingEnabled = true;
            this.DateBox.ItemHeight = 14;
            this.DateBox.Location = new System.Drawing.Point(220, 91);
            this.DateBox.Name = "DateBox";
            this.DateBox.Size = new System.Drawing.Size(132, 20);
            this.DateBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.DateBox.TabIndex = 4;
            // 
            // TransferValueDates
            // 
            this.TransferValueDates.BackColor = System.Drawing.SystemColors.Control;
            this.TransferValueDates.Control1 = this.TorlevikDateTimeInput1;
            this.TransferValueDates.Control2 = this.TorlevikDateTimeInput2;
            this.TransferValueDates.Enabled = false;
            this.TransferValueDates.Location = new System.Drawing.Point(453, 93);
            this.TransferValueDates.Name = "TransferValueDates";
            this.TransferValueDates.Size = new System.Drawing.Size(15, 16);
            this.TransferValueDates.TabIndex = 6;
            this.TransferValueDates.TabStop = false;
            // 
            // TorlevikDateTimeInput1
            // 
            this.TorlevikDateTimeInput1.AutoAdvance = true;
            this.TorlevikDateTimeInput1.BackgroundStyle.Class = "DateTimeInputBackground";
            this.TorlevikDateTimeInput1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TorlevikDateTimeInput1.ButtonDropDown.Visible = true;
            this.TorlevikDateTimeInput1.CustomFormat = "yyyy-MM-dd";
            this.TorlevikDateTimeInput1.Enabled = false;
            this.TorlevikDateTimeInput1.Format = DevComponents.Editors.eDateTimePickerFormat.Custom;
            this.TorlevikDateTimeInput1.IsPopupCalendarOpen = false;
            this.TorlevikDateTimeInput1.Location = new System.Drawing.Point(358, 91);
            this.TorlevikDateTimeInput1.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
            this.TorlevikDateTimeInput1.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
            this.TorlevikDateTimeInput1.MonthCalendar.BackgroundStyle.Class = "";
            this.TorlevikDateTimeInput1.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TorlevikDateTimeInput1.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            this.TorlevikDateTimeInput1.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            this.TorlevikDateTimeInput1.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.TorlevikDateTimeInput1.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.TorlevikDateTimeInput1.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.TorlevikDateTimeInput1.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            this.TorlevikDateTimeInput1.MonthCalendar.CommandsBackgroundStyle.Class = "";
            this.TorlevikDateTimeInput1.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TorlevikDateTimeInput1.MonthCalendar.DisplayMonth = new System.DateTime(2009, 2, 1, 0, 0, 0, 0);
            this.TorlevikDateTimeInput1.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
            this.TorlevikDateTimeInput1.MonthCalendar.MarkedDates = new System.DateTime[0];
            this.TorlevikDateTimeInput1.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
            this.TorlevikDateTimeInput1.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.TorlevikDateTimeInput1.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            this.TorlevikDateTimeInput1.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.TorlevikDateTimeInput1.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.TorlevikDateTimeInput1.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TorlevikDateTimeInput1.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
            this.TorlevikDateTimeInput1.Name = "TorlevikDateTimeInput1";
            this.TorlevikDateTimeInput1.Size = new System.Drawing.Size(90, 20);
            this.TorlevikDateTimeInput1.TabIndex = 5;
            this.TorlevikDateTimeInput1.Value = new System.DateTime(2099, 12, 31, 0, 0, 0, 0);
            this.TorlevikDateTimeInput1.EnabledChanged += new System.EventHandler(this.TorlevikDateTimeInput1_EnabledChanged);
            // 
            // TorlevikDateTimeInput2
            // 
            this.TorlevikDateTimeInput2.AutoAdvance = true;
            this.TorlevikDateTimeInput2.BackgroundStyle.Class = "DateTimeInputBackground";
            this.TorlevikDateTimeInput2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TorlevikDateTimeInput2.ButtonDropDown.Visible = true;
            this.TorlevikDateTimeInput2.CustomFormat = "yyyy-MM-dd";
            this.TorlevikDateTimeInput2.Enabled = false;
            this.TorlevikDateTimeInput2.Format = DevComponents.Editors.eDateTimePickerFormat.Custom;
            this.TorlevikDateTimeInput2.IsPopupCalendarOpen = false;
            this.TorlevikDateTimeInput2.Location = new System.Drawing.Point(474, 91);
            this.TorlevikDateTimeInput2.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
            this.TorlevikDateTimeInput2.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
            this.TorlevikDateTimeInput2.MonthCalendar.BackgroundStyle.Class = "";
            this.TorlevikDateTimeInput2.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TorlevikDateTimeInput2.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            this.TorlevikDateTimeInput2.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            this.TorlevikDateTimeInput2.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.TorlevikDateTimeInput2.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.TorlevikDateTimeInput2.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.TorlevikDateTimeInput2.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            this.TorlevikDateTimeInput2.MonthCalendar.CommandsBackgroundStyle.Class = "";
            this.TorlevikDateTimeInput2.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TorlevikDateTimeInput2.MonthCalendar.DisplayMonth = new System.DateTime(2009, 2, 1, 0, 0, 0, 0);
            this.TorlevikDateTimeInput2.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
            this.TorlevikDateTimeInput2.MonthCalendar.MarkedDates = new System.DateTime[0];
            this.TorlevikDateTimeInput2.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
            this.TorlevikDateTimeInput2.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.TorlevikDateTimeInput2.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            this.TorlevikDateTimeInput2.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.TorlevikDateTimeInput2.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.TorlevikDateTimeInput2.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TorlevikDateTimeInput2.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
            this.TorlevikDateTimeInput2.Name = "TorlevikDateTimeInput2";
            this.TorlevikDateTimeInput2.Size = new System.Drawing.Size(90, 20);
            this.TorlevikDateTimeInput2.TabIndex = 7;
            this.TorlevikDateTimeInput2.Value = new System.DateTime(2099, 12, 31, 0, 0, 0, 0);
            // 
            // CheckAllRowMat
            // 
            this.CheckAllRowMat.BackgroundStyle.Class = "";
            this.CheckAllRowMat.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.CheckAllRowMat.Checked = true;
            this.CheckAllRowMat.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CheckAllRowMat.CheckValue = "V";
            this.CheckAllRowMat.Location = new System.Drawing.Point(83, 127);
            this.CheckAllRowMat.Name = "CheckAllRowMat";
            this.CheckAllRowMat.Size = new System.Drawing.Size(214, 23);
            this.CheckAllRowMat.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.CheckAllRowMat.TabIndex = 9;
            this.CheckAllRowMat.Text = "Sur les articles non suivis en stocks";
            // 
            // DepotBox
            // 
            this.DepotBox.DisplayMember = "Text";
            this.DepotBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.DepotBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.DepotBox.FormattingEnabled = true;
            this.DepotBox.ItemHeight = 14;
            this.DepotBox.Location = new System.Drawing.Point(101, 172);
            this.DepotBox.Name = "DepotBox";
            this.DepotBox.Size = new System.Drawing.Size(160, 20);
            this.DepotBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.DepotBox.TabIndex = 10;
            // 
            // ListDates
            // 
            this.ListDates.BackColor = System.Drawing.Color.Transparent;
            this.ListDates.Enabled = false;
            this.ListDates.Location = new System.Drawing.Point(358, 115);
            this.ListDates.MercatorDateTimeInput1 = this.TorlevikDateTimeInput1;
            this.ListDates.MercatorDateTimeInput2 = this.TorlevikDateTimeInput2;
            this.ListDates.Name = "ListDates";
            this.ListDates.Size = new System.Drawing.Size(193, 126);
            this.ListDates.TabIndex = 8;
            // 
            // FrmSearch
            // 
            this.AcceptButton = this.ButtonValidate;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.ButtonCancel;
            this.ClientSize = new System.Drawing.Size(582, 291);
            this.Controls.Add(this.ListDates);
            this.Controls.Add(this.DepotBox);
            this.Controls.Add(this.CheckAllRowMat);
            this.Controls.Add(this.TransferValueDates);
            this.Controls.Add(this.TorlevikDateTimeInput2);
            this.Controls.Add(this.TorlevikDateTimeInput1);
            this.Controls.Add(this.DateBox);
            this.Controls.Add(this.CheckCommCli);
            this.Controls.Add(this.CheckStockMax);
            this.Controls.Add(this.CheckStockMin);
            this.Controls.Add(this.TextPanel);
            this.Controls.Add(this.PictureBox);
            this.Controls.Add(this.ButtonCancel);
            this.Controls.Add(this.ButtonValidate);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmSearch";
            this.ShowIcon = false;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmSearch_FormClosed);
            this.Load += new System.EventHandler(this.FrmSearch_Load);
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TorlevikDateTimeInput1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TorlevikDateTimeInput2)).EndInit();
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Holds the choices made in the dialog. Values are fixed at construction, except
        /// StringUpdate, which the caller may set.
        /// </summary>
        public partial class GescomAskRestockRet
        {
            /// <summary>
            /// The fields are internal, so code in the same assembly can overwrite them, even
            /// though the public properties below only read them.
            /// </summary>
            internal bool StockMinFlag;
            internal bool StockMaxFlag;
            internal bool CommCliFlag;
            internal string FieldDateValue;
            internal DateTime StartDateValue, EndDateValue;
            internal bool AllRowMatFlag;
            internal string IdDepotValue;
            internal string FilterStockValue;
            internal string FilterFouValue;
            internal string FilterCliValue;

            /// <summary>
            /// Not assigned by this dialog; only the StringUpdate setter fills it.
            /// </summary>
            RennoRio.Delegates.GenericDelegateString1String _StringUpdate;
            /// <summary>
            /// Argument order must match the call in ButtonValidate_Click: the first date is the
            /// range start, the second the end, then the AllRowMat flag, the warehouse id and the
            /// three filters.
            /// </summary>
            public GescomAskRestockRet(bool stockMin, bool stockMax, bool commCli, string fieldDate, DateTime date1, DateTime date2, bool allRowMat, string id_depot, string filter_stock, string filter_fou, string filter_cli)
            {
                this.StockMinFlag = stockMin;
                this.StockMaxFlag = stockMax;
                this.CommCliFlag = commCli;
                this.FieldDateValue = fieldDate;
                this.StartDateValue = date1;
                this.EndDateValue = date2;
                this.AllRowMatFlag = allRowMat;
                this.IdDepotValue = id_depot;
                this.FilterStockValue = filter_stock;
                this.FilterFouValue = filter_fou;
            }
            public bool StockMin
            {
                get { return StockMinFlag; }
            }
            public bool StockMax
            {
                get { return StockMaxFlag; }
            }
            public bool CommCli
            {
                get { return CommCliFlag; }
            }
            public string FieldDate
            {
                get { return FieldDateValue; }
            }
            /// <summary>
            /// Returns the first date input's value when validated. With untouched defaults this is
            /// the creation-date parameter or 1900-01-01.
            /// </summary>
            public DateTime date1
            {
                get { return StartDateValue; }
            }
            /// <summary>
            /// With untouched defaults this is 2999-12-31, as set in the dialog's constructor.
            /// </summary>
            public DateTime date2
            {
                get { return EndDateValue; }
            }
            public bool AllRowMat
            {
                get { return AllRowMatFlag; }
            }
            /// <summary>
            /// Always non-null when the result comes from this dialog, because validation returns
            /// before building the result when no warehouse is selected.
            /// </summary>
            public string IdDepot
            {
                get { return IdDepotValue; }
            }
            public string FilterStock
            {
                get { return FilterStockValue; }
            }
            public string FilterFou
            {
                get { return FilterFouValue; }
            }
            public string FilterCli
            {
                get { return FilterCliValue; }
            }
            /// <summary>
            /// The only writable member. It returns null until a caller assigns a delegate.
            /// </summary>
            public RennoRio.Delegates.GenericDelegateString1String StringUpdate
            {
                get { return _StringUpdate; }
                set { _StringUpdate = value; }
            }
        }
    }
}

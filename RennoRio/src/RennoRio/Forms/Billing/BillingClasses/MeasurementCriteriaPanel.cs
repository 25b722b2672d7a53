/*
 * Shows and edits a stock item's measurement criteria for one billing line: a count and up to
 * three criteria are multiplied by the item's width factor and divided by its length factor to
 * give a total quantity. LoadCriteria must run first. It stores the engine, the target row and an
 * optional grid cell in fields, sets up each criterion field from the item row, then computes the
 * first total. Each change to the count or a criterion reruns UpdateTotal through the shared
 * ValueChanged handler. The OK click writes the count and criteria back to the line row and sends
 * the total to the row's quantity column or to a grid cell.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Text;
using System.Linq;
using DevComponents.DotNetBar;
using RennoRio.Engine.Gescom;
using RennoRio.GridPro;
using RennoRio.Sig;

namespace RennoRio.Forms.Billing.BillingClasses{
    /// <summary>
    /// Kept out of the designer toolbox; it is only usable after LoadCriteria has supplied the
    /// engine and rows.
    /// </summary>
    [ToolboxItem(false)]
    public class MeasurementCriteriaPanel : System.Windows.Forms.UserControl {
        /// <summary>
        /// Column names and label texts, read from the string pool once per type; these first two
        /// name the item's length and width factor columns.
        /// </summary>
        private static readonly string _FAC_LONGUEUR = StringTable.StringPool.GetString(842549);
        private static readonly string _FAC_LARGEUR = StringTable.StringPool.GetString(842566);
        /// <summary>
        /// Each criterion uses four names: the item's label column, its editable flag, the line
        /// column holding its value (the _BLF_ one) and the item's default value.
        /// </summary>
        private static readonly string _CRITERE1 = StringTable.StringPool.GetString(842583);
        private static readonly string _CRITERE1_MODIFIABLE = StringTable.StringPool.GetString(842600);
        private static readonly string _BLF_CRITERE1 = StringTable.StringPool.GetString(842619);
        private static readonly string _CRITERE1_PAR_DEFAUT = StringTable.StringPool.GetString(842632);
        private static readonly string _CRITERE2 = StringTable.StringPool.GetString(842651);
        private static readonly string _CRITERE2_MODIFIABLE = StringTable.StringPool.GetString(842668);
        private static readonly string _BLF_CRITERE2 = StringTable.StringPool.GetString(842687);
        private static readonly string _CRITERE2_PAR_DEFAUT = StringTable.StringPool.GetString(842700);
        private static readonly string _CRITERE3 = StringTable.StringPool.GetString(842719);
        private static readonly string _CRITERE3_MODIFIABLE = StringTable.StringPool.GetString(842736);
        private static readonly string _BLF_CRITERE3 = StringTable.StringPool.GetString(842755);
        private static readonly string _CRITERE3_PAR_DEFAUT = StringTable.StringPool.GetString(842768);
        /// <summary>
        /// Suffix appended to every visible criterion label.
        /// </summary>
        private static readonly string _CRITERES = StringTable.StringPool.GetString(518576);
        /// <summary>
        /// _MESURES or _MESURES_N is chosen by language to start the total label; _MESURES_UNITE
        /// follows the item price.
        /// </summary>
        private static readonly string _MESURES = StringTable.StringPool.GetString(842787);
        private static readonly string _MESURES_N = StringTable.StringPool.GetString(842802);
        private static readonly string _MESURES_UNITE = StringTable.StringPool.GetString(842819);
        /// <summary>
        /// Line column holding the count; it is read only in embedded mode and written on OK when
        /// present.
        /// </summary>
        private static readonly string _BLF_NB = StringTable.StringPool.GetString(239881);

        /// <summary>
        /// Set by LoadCriteria and read again in okButton_Click for quantityColumn, so loading must
        /// happen before OK is clicked.
        /// </summary>
        private BillingEngine engine;
        /// <summary>
        /// Row that okButton_Click writes into; in embedded mode it also supplies the starting
        /// count and criteria.
        /// </summary>
        private DataRow lineRow;
        /// <summary>
        /// Null means the total goes into lineRow's quantity column; otherwise the total goes into
        /// this grid cell.
        /// </summary>
        private DataGridViewDoubleTextBoxCell amountCell;
        /// <summary>
        /// Both factors start at 1 and are replaced only by nonzero item values.
        /// </summary>
        private double widthFactor = 1;
        /// <summary>
        /// Divisor in UpdateTotal, while widthFactor multiplies. Example: count 3, every criterion
        /// 1, widthFactor 1 and lengthFactor 2 give 1.5 before rounding.
        /// </summary>
        private double lengthFactor = 1;
        

        /// <summary>
        /// Field initializers have already set both factors to 1, so any ValueChanged raised by the
        /// designer's Value assignments divides by 1.
        /// </summary>
        public MeasurementCriteriaPanel() {
            InitializeComponent();
        }//MesuresParApp

        /// <summary>
        /// Fills the panel from itemRow, the stock item, and targets targetRow for saving. embedded
        /// chooses between values already on the line and the item's defaults; cell, when not null,
        /// receives the total in place of the row's quantity column.
        /// </summary>
        internal void LoadCriteria(BillingEngine billingEngine, DataRow itemRow, DataRow targetRow, Boolean embedded, DataGridViewDoubleTextBoxCell cell){
            // Stored before any field is configured, because okButton_Click later needs all three.
            this.engine = billingEngine;
            this.lineRow = targetRow;
            this.amountCell = cell;

            // A factor rounding to zero at N_DEC_Q places is ignored and the default 1 kept, so
            // the total is neither zeroed nor divided by zero.
            if(Math.Round(Convert.ToDouble(itemRow[_FAC_LONGUEUR]), Globals.N_DEC_Q) != 0){
                // Only the test is rounded; the unrounded item value is what gets stored.
                this.lengthFactor = Convert.ToDouble(itemRow[_FAC_LONGUEUR]);
            }//if
            if(Math.Round(Convert.ToDouble(itemRow[_FAC_LARGEUR]), Globals.N_DEC_Q) != 0){
                this.widthFactor = Convert.ToDouble(itemRow[_FAC_LARGEUR]);
            }//if

            // The stock module resolves the item's display name for the current language.
            SigStock stock = (SigStock)_SigsStatic.SigByModule(_SigEnum.STOCK);
            this.itemNameLabel.Text = stock.ResolveLocalizedText(itemRow, Globals.Langue.ToString());

            //Criteres Mesures
            if(itemRow[_CRITERE1].ToString() != ""){
                this.criterion1Label.Visible = true;
                this.criterion1Input.Visible = true;

                // Label reads as the item's own criterion name followed by the _CRITERES suffix.
                this.criterion1Label.Text = itemRow[_CRITERE1].ToString() + _CRITERES;
                // Read-only criteria are greyed; editable ones take the count field's color so all
                // inputs match.
                this.criterion1Input.ReadOnly = !Convert.ToBoolean(itemRow[_CRITERE1_MODIFIABLE]);
                if(this.criterion1Input.ReadOnly) {
                    this.criterion1Input.ForeColor = System.Drawing.Color.Gray;
                } else {
                    this.criterion1Input.ForeColor = this.countInput.ForeColor;
                }//if
                // Same display format as the count and total inputs, so all quantities show the
                // same precision.
                this.criterion1Input.DisplayFormat = Globals.PictQ;
                if(embedded) {
                    // Embedded, the value comes from the invoice line, read only when that column
                    // exists; otherwise the field keeps its designer value.
                    if(targetRow.Table.Columns.Contains(_BLF_CRITERE1 )) {
                        this.criterion1Input.Value = Convert.ToDouble(targetRow[_BLF_CRITERE1 ]);
                    }
                } else {
                    // Outside a line, a default rounding to zero leaves the field at its designer
                    // value 1 rather than zeroing the total.
                    if(Math.Round(Convert.ToDouble(itemRow[_CRITERE1_PAR_DEFAUT]), Globals.N_DEC_Q) != 0) {
                        this.criterion1Input.Value = Convert.ToDouble(itemRow[_CRITERE1_PAR_DEFAUT]);
                    }
                }//if
            } else {
                this.criterion1Label.Visible = false;
                this.criterion1Input.Visible = false;
                // A hidden criterion is forced to 1 so it drops out of the product in UpdateTotal;
                // any other value would scale the total with no visible field.
                this.criterion1Input.Value = 1;
            }//if

            // Criteria 2 and 3 repeat the criterion 1 steps with their own columns, so any change
            // to one block should be mirrored in the other two.
            if(itemRow[_CRITERE2].ToString() != ""){
                this.criterion2Label.Visible = true;
                this.criterion2Input.Visible = true;

                this.criterion2Label.Text = itemRow[_CRITERE2].ToString() + _CRITERES;
                this.criterion2Input.ReadOnly = !Convert.ToBoolean(itemRow[_CRITERE2_MODIFIABLE]);
                if(this.criterion2Input.ReadOnly) {
                    this.criterion2Input.ForeColor = System.Drawing.Color.Gray;
                } else {
                    this.criterion2Input.ForeColor = this.countInput.ForeColor;
                }//if
                this.criterion2Input.DisplayFormat = Globals.PictQ;
                if(embedded) {
                    if(targetRow.Table.Columns.Contains(_BLF_CRITERE2)) {
                        this.criterion2Input.Value = Convert.ToDouble(targetRow[_BLF_CRITERE2]);
                    }
                } else {
                    if(Math.Round(Convert.ToDouble(itemRow[_CRITERE2_PAR_DEFAUT]), Globals.N_DEC_Q) != 0) {
                        this.criterion2Input.Value = Convert.ToDouble(itemRow[_CRITERE2_PAR_DEFAUT]);
                    }
                }//if
            } else {
                this.criterion2Label.Visible = false;
                this.criterion2Input.Visible = false;
                this.criterion2Input.Value = 1;
            }//if

            if(itemRow[_CRITERE3].ToString() != ""){
                this.criterion3Label.Visible = true;
                this.criterion3Input.Visible = true;

                this.criterion3Label.Text = itemRow[_CRITERE3].ToString() + _CRITERES;
                this.criterion3Input.ReadOnly = !Convert.ToBoolean(itemRow[_CRITERE3_MODIFIABLE]);
                if(this.criterion3Input.ReadOnly) {
                    this.criterion3Input.ForeColor = System.Drawing.Color.Gray;
                } else {
                    this.criterion3Input.ForeColor = this.countInput.ForeColor;
                }//if
                this.criterion3Input.DisplayFormat = Globals.PictQ;
                if(embedded) {
                    if(targetRow.Table.Columns.Contains(_BLF_CRITERE3)) {
                        this.criterion3Input.Value = Convert.ToDouble(targetRow[_BLF_CRITERE3]);
                    }
                } else {
                    if(Math.Round(Convert.ToDouble(itemRow[_CRITERE3_PAR_DEFAUT]), Globals.N_DEC_Q) != 0) {
                        this.criterion3Input.Value = Convert.ToDouble(itemRow[_CRITERE3_PAR_DEFAUT]);
                    }
                }//if
            } else {
                this.criterion3Label.Visible = false;
                this.criterion3Input.Visible = false;
                this.criterion3Input.Value = 1;
            }//if

            // The price column is picked by the engine's TypeVA, so the item row must hold a
            // FAC_PRIX column for each value TypeVA can take.
            this.totalLabel.Text = _Divers.Iif_langue(Globals.Langue, _MESURES, _MESURES_N, _MESURES) + itemRow["FAC_PRIX" + billingEngine.TypeVA.ToString()].ToString() + _MESURES_UNITE;

            // Count and total share Globals.PictQ with the criteria, set here rather than in the
            // designer.
            this.countInput.DisplayFormat = Globals.PictQ;
            this.totalInput.DisplayFormat = Globals.PictQ;

            // The separator takes the item name's color, so it stays consistent with whatever
            // color that label has.
            this.separatorLine.LineColor = this.itemNameLabel.ForeColor;

            // Embedded in the lines editor the panel hosts no dialog: Cancel is hidden, OK is
            // centred and both DialogResults are cleared so a click does not close a parent form.
            if(embedded) {
                // The count is loaded only when embedded; a standalone panel starts from the
                // designer's count of 1.
                if(targetRow.Table.Columns.Contains(_BLF_NB)) {
                    this.countInput.Value = Convert.ToDouble(targetRow[_BLF_NB]);
                }
                this.okButton.Size = new System.Drawing.Size(96, 22);
                this.cancelButton.Visible = false;
                // Centres the narrowed OK button. With the designer width of 219 this gives (219 -
                // 96) / 2 = 61 by integer division.
                this.okButton.Left = (this.Width - 96) / 2;
                this.okButton.DialogResult = DialogResult.None;
                this.cancelButton.DialogResult = DialogResult.None;
            } else {
                // As a standalone dialog the designer's single border is dropped.
                this.BorderStyle = BorderStyle.None;
            }//if

            // Recomputed once after all fields are set, since the ValueChanged calls made while
            // loading saw partial values.
            this.UpdateTotal();
        }//MesuresParApp_Load

        /// <summary>
        /// Called from every ValueChanged and once at the end of LoadCriteria. It writes only
        /// totalInput, which has no ValueChanged handler, so setting the total does not call back
        /// into this method.
        /// </summary>
        private void UpdateTotal(){
            // Total = widthFactor * count * c1 * c2 * c3 / lengthFactor, rounded to N_DEC_Q
            // places. Example: widthFactor 1, count 2, criteria 3, 1.5, 1, lengthFactor 1 gives 9.
            // Both factors keep 1 unless the item gives a nonzero value, so the division never
            // runs by zero from that source.
            this.totalInput.Value = Math.Round(this.widthFactor * this.countInput.Value * this.criterion1Input.Value * this.criterion2Input.Value * this.criterion3Input.Value / this.lengthFactor, Globals.N_DEC_Q);
        }//surface

        /// <summary>
        /// Each column is written only if the line's table has it, so tables lacking count or
        /// criterion columns are left unchanged.
        /// </summary>
        private void okButton_Click(Object sender,EventArgs e){
            // When a column is absent, its value stays only in the panel and is not stored on the
            // line.
            if(this.lineRow.Table.Columns.Contains(_BLF_NB)) {
                this.lineRow[_BLF_NB] = this.countInput.Value;
            }//if

            if(this.lineRow.Table.Columns.Contains(_BLF_CRITERE1)) {
                this.lineRow[_BLF_CRITERE1] = this.criterion1Input.Value;
            }
            if(this.lineRow.Table.Columns.Contains(_BLF_CRITERE2)) {
                this.lineRow[_BLF_CRITERE2] = this.criterion2Input.Value;
            }//if
            if(this.lineRow.Table.Columns.Contains(_BLF_CRITERE3)) {
                this.lineRow[_BLF_CRITERE3] = this.criterion3Input.Value;
            }//if
            // With no grid cell the total goes straight into the line row's quantity column; with a
            // cell it goes into the grid instead.
            if(this.amountCell == null) {
                // The total is stored as a double in the column that the engine names as the line
                // quantity.
                this.lineRow[this.engine.quantityColumn] = this.totalInput.Value;
            } else {
                this.amountCell.Value = this.totalInput.Value;
                // The grid that owns the cell is used both to commit the edit and to locate the
                // column and current row for the event.
                DataGridView c = this.amountCell.DataGridView;
                // The edit is committed before the Enter event is raised so the lines editor sees
                // the new amount. The grid's parent must be a LinesEditor and the grid must have a
                // current row, or the cast or index fails.
                c.EndEdit();
                ((BillingObjects.LinesEditor)this.amountCell.DataGridView.Parent).RaiseEnterPressed(c, new DataGridViewCellEventArgs(c.Columns[this.engine.quantityColumn].Index, c.CurrentRow.Index));

            }//if
        }//CmdOK_Click

        /// <summary>
        /// Shared by count and all three criteria, so any edit refreshes the total.
        /// </summary>
        private void Input_ValueChanged(Object sender,EventArgs e){
            this.UpdateTotal();
        }//Mesure

        /// <summary>
        /// Releases the designer container's components before the base control disposes its child
        /// controls.
        /// </summary>
        protected override void Dispose(Boolean disposing) {
            if(disposing) {
                if(this.components != null) {
                    this.components.Dispose();
                }//if
            }//if
            base.Dispose(disposing);
        }//Dispose

        /// <summary>
        /// The designer starts the count and criteria at 1 and makes the total read-only. Only the
        /// count and criterion inputs subscribe to Input_ValueChanged, and only OK has a Click
        /// handler.
        /// </summary>
        private void InitializeComponent(){
			this.countInput = new RennoRio._BaseClasses.BindableDoubleInput();
			this.itemNameLabel = new RennoRio._BaseClasses.TorlevikLabelX();
			this.countLabel = new RennoRio._BaseClasses.TorlevikLabelX();
			this.criterion1Label = new DevComponents.DotNetBar.LabelX();
			this.criterion1Input = new RennoRio._BaseClasses.BindableDoubleInput();
			this.criterion2Label = new DevComponents.DotNetBar.LabelX();
			this.criterion2Input = new RennoRio._BaseClasses.BindableDoubleInput();
			this.criterion3Label = new DevComponents.DotNetBar.LabelX();
			this.criterion3Input = new RennoRio._BaseClasses.BindableDoubleInput();
			this.totalLabel = new DevComponents.DotNetBar.LabelX();
			this.totalInput = new RennoRio._BaseClasses.BindableDoubleInput();
			this.separatorLine = new RennoRio._BaseClasses.MercatorLine();
			this.cancelButton = new DevComponents.DotNetBar.ButtonX();
			this.okButton = new DevComponents.DotNetBar.ButtonX();
			((System.ComponentModel.ISupportInitialize)(this.countInput)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.criterion1Input)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.criterion2Input)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.criterion3Input)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.totalInput)).BeginInit();
			this.SuspendLayout();
			this.countInput.Border.Class = "TextBoxBorder";
			this.countInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.countInput.Location = new System.Drawing.Point(98, 104);
			this.countInput.Name = "txtDoubleInputBox3";
			this.countInput.Size = new System.Drawing.Size(89, 20);
			this.countInput.Source = "txtDoubleInputBox3";
			this.countInput.TabIndex = 2;
			this.countInput.Text = "0";
			this.countInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.countInput.Value = 1;
			this.countInput.ValueChanged += new System.EventHandler(this.Input_ValueChanged);
			this.itemNameLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.itemNameLabel.BackColor = System.Drawing.Color.White;
			this.itemNameLabel.BackgroundStyle.Class = "";
			this.itemNameLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.itemNameLabel.Location = new System.Drawing.Point(13, 9);
			this.itemNameLabel.Name = "LblNom1";
			this.itemNameLabel.Size = new System.Drawing.Size(195, 59);
			this.itemNameLabel.TabIndex = 0;
			this.itemNameLabel.Text = "LblNom1";
			this.itemNameLabel.Text0 = "";
			this.itemNameLabel.TextAlignment = System.Drawing.StringAlignment.Center;
			this.itemNameLabel.TextLineAlignment = System.Drawing.StringAlignment.Near;
			this.countLabel.BackColor = System.Drawing.Color.White;
			this.countLabel.BackgroundStyle.Class = "";
			this.countLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.countLabel.Location = new System.Drawing.Point(3, 101);
			this.countLabel.Name = "LblNomLigne1";
			this.countLabel.Size = new System.Drawing.Size(76, 23);
			this.countLabel.TabIndex = 1;
			this.countLabel.Text = "LblNomLigne1 :";
			this.countLabel.Text0 = "";
			this.countLabel.TextAlignment = System.Drawing.StringAlignment.Far;
			this.countLabel.TextE = "LblNomLigne1 :";
			this.countLabel.TextN = "LblNomLigne1 :";
			this.criterion1Label.BackColor = System.Drawing.Color.White;
			this.criterion1Label.BackgroundStyle.Class = "";
			this.criterion1Label.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.criterion1Label.Location = new System.Drawing.Point(3, 142);
			this.criterion1Label.Name = "LblSousDetail1";
			this.criterion1Label.Size = new System.Drawing.Size(76, 23);
			this.criterion1Label.TabIndex = 3;
			this.criterion1Label.Text = "LblSous : ";
			this.criterion1Label.TextAlignment = System.Drawing.StringAlignment.Far;
			this.criterion1Input.Border.Class = "TextBoxBorder";
			this.criterion1Input.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.criterion1Input.Location = new System.Drawing.Point(98, 145);
			this.criterion1Input.Name = "txtDoubleInputBox1";
			this.criterion1Input.Size = new System.Drawing.Size(89, 20);
			this.criterion1Input.Source = "txtDoubleInputBox1";
			this.criterion1Input.TabIndex = 4;
			this.criterion1Input.Text = "0";
			this.criterion1Input.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.criterion1Input.Value = 1;
			this.criterion1Input.ValueChanged += new System.EventHandler(this.Input_ValueChanged);
			this.criterion2Label.BackColor = System.Drawing.Color.White;
			this.criterion2Label.BackgroundStyle.Class = "";
			this.criterion2Label.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.criterion2Label.Location = new System.Drawing.Point(3, 168);
			this.criterion2Label.Name = "LblSousDetail2";
			this.criterion2Label.Size = new System.Drawing.Size(76, 23);
			this.criterion2Label.TabIndex = 5;
			this.criterion2Label.Text = "gb.g.Static.CRITERES2 :";
			this.criterion2Label.TextAlignment = System.Drawing.StringAlignment.Far;
			this.criterion2Input.Border.Class = "TextBoxBorder";
			this.criterion2Input.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.criterion2Input.Location = new System.Drawing.Point(98, 171);
			this.criterion2Input.Name = "txtDoubleInputBox2";
			this.criterion2Input.Size = new System.Drawing.Size(89, 20);
			this.criterion2Input.Source = "txtDoubleInputBox2";
			this.criterion2Input.TabIndex = 6;
			this.criterion2Input.Text = "0";
			this.criterion2Input.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.criterion2Input.Value = 1;
			this.criterion2Input.ValueChanged += new System.EventHandler(this.Input_ValueChanged);
			this.criterion3Label.BackColor = System.Drawing.Color.White;
			this.criterion3Label.BackgroundStyle.Class = "";
			this.criterion3Label.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.criterion3Label.Location = new System.Drawing.Point(3, 194);
			this.criterion3Label.Name = "LblSousDetail3";
			this.criterion3Label.Size = new System.Drawing.Size(76, 23);
			this.criterion3Label.TabIndex = 7;
			this.criterion3Label.Text = "LblSous : ";
			this.criterion3Label.TextAlignment = System.Drawing.StringAlignment.Far;
			this.criterion3Input.Border.Class = "TextBoxBorder";
			this.criterion3Input.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.criterion3Input.Location = new System.Drawing.Point(98, 197);
			this.criterion3Input.Name = "txtDoubleInputBox4";
			this.criterion3Input.Size = new System.Drawing.Size(89, 20);
			this.criterion3Input.Source = "txtDoubleInputBox4";
			this.criterion3Input.TabIndex = 8;
			this.criterion3Input.Text = "0";
			this.criterion3Input.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.criterion3Input.Value = 1;
			this.criterion3Input.ValueChanged += new System.EventHandler(this.Input_ValueChanged);
			this.totalLabel.BackColor = System.Drawing.Color.White;
			this.totalLabel.BackgroundStyle.Class = "";
			this.totalLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.totalLabel.Location = new System.Drawing.Point(3, 238);
			this.totalLabel.Name = "LblMesures";
			this.totalLabel.Size = new System.Drawing.Size(76, 23);
			this.totalLabel.TabIndex = 10;
			this.totalLabel.Text = "Mesures gb.MesuresExtJF.IN/gb.g.Static.M2 :";
			this.totalLabel.TextAlignment = System.Drawing.StringAlignment.Far;
			this.totalInput.Border.Class = "TextBoxBorder";
			this.totalInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.totalInput.Location = new System.Drawing.Point(98, 241);
			this.totalInput.Name = "txtTotalMesures";
			this.totalInput.ReadOnly = true;
			this.totalInput.Size = new System.Drawing.Size(89, 20);
			this.totalInput.Source = "txtDoubleInputBox5";
			this.totalInput.TabIndex = 11;
			this.totalInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.separatorLine.BackColor = System.Drawing.Color.White;
			this.separatorLine.Location = new System.Drawing.Point(98, 225);
			this.separatorLine.Name = "Line1";
			this.separatorLine.Orientation = RennoRio._BaseClasses.LineOrientation.Horiz;
			this.separatorLine.Size = new System.Drawing.Size(89, 10);
			this.separatorLine.TabIndex = 9;
			this.separatorLine.TabStop = false;
			this.separatorLine.Text = "Line1";
			this.cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.cancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(112, 279);
			this.cancelButton.Name = "CmdAnnuler";
			this.cancelButton.Size = new System.Drawing.Size(77, 24);
			this.cancelButton.TabIndex = 13;
			this.cancelButton.Text = "gb.g.Static.CANCEL";
			this.okButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.okButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(29, 279);
			this.okButton.Name = "CmdOK";
			this.okButton.Size = new System.Drawing.Size(77, 24);
			this.okButton.TabIndex = 12;
			this.okButton.Text = "gb.g.Static.OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.separatorLine);
			this.Controls.Add(this.totalLabel);
			this.Controls.Add(this.totalInput);
			this.Controls.Add(this.criterion3Label);
			this.Controls.Add(this.criterion3Input);
			this.Controls.Add(this.criterion2Label);
			this.Controls.Add(this.criterion2Input);
			this.Controls.Add(this.criterion1Label);
			this.Controls.Add(this.criterion1Input);
			this.Controls.Add(this.countLabel);
			this.Controls.Add(this.countInput);
			this.Controls.Add(this.itemNameLabel);
			this.Name = "MeasurementCriteriaPanel";
			this.Size = new System.Drawing.Size(219, 314);
			((System.ComponentModel.ISupportInitialize)(this.countInput)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.criterion1Input)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.criterion2Input)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.criterion3Input)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.totalInput)).EndInit();
			this.ResumeLayout(false);

        }//MesuresApp

        private IContainer components;
        private RennoRio._BaseClasses.TorlevikLabelX itemNameLabel;
        private RennoRio._BaseClasses.TorlevikLabelX countLabel;
        private LabelX criterion1Label;
		private LabelX criterion2Label;
		private LabelX criterion3Label;
		private LabelX totalLabel;
		private RennoRio._BaseClasses.MercatorLine separatorLine;
		/// <summary>
		/// Cancel has no Click handler; outside embedded mode, its DialogResult of Cancel is the
		/// only effect of clicking it.
		/// </summary>
		internal ButtonX cancelButton;
        private RennoRio._BaseClasses.BindableDoubleInput countInput;
        private RennoRio._BaseClasses.BindableDoubleInput criterion1Input;
        private RennoRio._BaseClasses.BindableDoubleInput criterion2Input;
        private RennoRio._BaseClasses.BindableDoubleInput criterion3Input;
        private RennoRio._BaseClasses.BindableDoubleInput totalInput;
        /// <summary>
        /// When standalone, OK keeps the designer's DialogResult.OK, so a hosting dialog can see
        /// that the user confirmed.
        /// </summary>
        internal ButtonX okButton;
    }//Class MeasurementCriteriaPanel
}//Namespace RennoRio.Forms.Billing.BillingClasses

/*
 * Shows a touch payment panel for a document, with one editable PaymentLineControl per payment
 * line in an AdvTree of at most nine nodes, a column of payment-method buttons built from
 * Engine.PAIEM, and, when HasPayTermColumns, a column of currency buttons built from dt_devises.
 * The constructor scales the layout to the given font and builds the buttons. OnAfterRead loads
 * the stored lines and binds the summary inputs once, guarded by isAlreadyReadOnce. Button clicks
 * change the selected line and then call FocusOrAddEmptyNode and UpdateAmounts. UpdateAmounts
 * writes every line back into the numbered footer columns of Engine.PIEDS (PIEMON, CODAPA, IDDEV,
 * CONVERT), sums them into doubleInput1, and sets DeltaValue against REGLE. The selected method
 * and currency fields are shared state that seed each new line.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Validator;
using DevComponents.Editors;
using Dialogs2;
using MercatorApi;
using MercatorController;
using MercatorPayTerm;
using RennoRio._BaseClasses;
using RennoRio.MovableControls.Interfaces;

namespace RennoRio.Forms.Billing.BillingObjects
{
    [ToolboxItem(false)]
    public class PaymentsTouch : Payments, IControlWithFocusForEnterStop
    {
        /// <summary>
        /// Text of the currently selected payment-method button. It is passed with
        /// _selectedSequence when a line is created or reassigned in FocusOrAddEmptyNode.
        /// </summary>
        string lastMode = null;
        /// <summary>
        /// selectedIdDev, selectedLibDev, selectedCrs and selectedDisplayFormat are changed only by
        /// ButtonDevises_Click, and AddPayNode hands them to every new line. They stay null or 0
        /// until a currency button is clicked, even though the constructor marks the MONNAIE button
        /// as selected.
        /// </summary>
        string selectedIdDev = null;
        string selectedLibDev = null;
        double selectedCrs = 0;
        string selectedDisplayFormat = null;
        /// <summary>
        /// Set at the end of the first OnAfterRead. Until then OnAfterRead still loads lines, and
        /// UpdateAmounts stops after the base call so that it never writes an empty tree over the
        /// stored footer.
        /// </summary>
        bool isAlreadyReadOnce = false;

        /// <summary>
        /// PAIEM id of the selected method, where -1 means none. EnsureDefaultNode uses it only
        /// when it is greater than 0.
        /// </summary>
        int _selectedSequence = -1;
        /// <summary>
        /// Decimal count of the selected currency. It keeps 2 until a currency button is clicked.
        /// </summary>
        int _selectedCurrencyDecimals = 2;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panelCurrencies;
        private System.Windows.Forms.Panel panelPayType;
        private System.Windows.Forms.Panel advHeader;
        private DevComponents.AdvTree.AdvTree advMovement;
        private DevComponents.AdvTree.NodeConnector nodeConnector1;
        private DevComponents.DotNetBar.ElementStyle elementStyle1;
        private RennoRio._BaseClasses.TextBoxX textPayString;
        private RennoRio._BaseClasses.TorlevikLabelX lblCash;
        private RennoRio._BaseClasses.TextBoxX textSumPay;
        private RennoRio._BaseClasses.MercatorLine torlevikLine1;
        private RennoRio._BaseClasses.DoubleInputReadOnlyPro doubleInput1;
        private RennoRio._BaseClasses.TorlevikLabelX lblPayReceived;
        private RennoRio._BaseClasses.TorlevikLabelX lblDiff;
        private RennoRio._BaseClasses.BindableDoubleInput doubleInput2;
        private RennoRio._BaseClasses.TorlevikLabelX lblTotal;
        internal RennoRio._BaseClasses.BindableDoubleInput secondInput;
        private RennoRio._BaseClasses.BindableIntegerInput integerInput1;
        private RennoRio._BaseClasses.TorlevikLabelX lblSequence;
        private RennoRio._BaseClasses.BindableDoubleInput doubleInput3;
        private RennoRio._BaseClasses.TorlevikLabelX label5CentsArrondi;

        /// <summary>
        /// Init(font) runs before InitializeComponent. Sizes and positions are then scaled from the
        /// designer's 8.25 pt baseline. For example, a 12 pt font turns a 131-wide label into
        /// Truncate(131*12/8.25) = 190.
        /// </summary>
        public PaymentsTouch(Font font) : base()
        {
            Init(font);
            InitializeComponent();

            if (font != null)
            {
                Size labelSize = lblPayReceived.Size;
                Size cashLabelSize = lblCash.Size;
                Size sequenceInputSize = integerInput1.Size;
                lblTotal.Font = font;
                lblDiff.Font = font;
                lblPayReceived.Font = font;
                lblCash.Font = font;
                integerInput1.Font = font;
                lblSequence.Font = font;
                // At other sizes, secondInput gets a bold font at 12/8 of the given size; a 12 pt
                // font gives 18 pt. At exactly 8.25 it is set to 12 pt bold.
                if (font.Size != 8.25F)
                {
                    labelSize = new Size((int)(Math.Truncate(labelSize.Width * font.Size / 8.25)), (int)(Math.Truncate(labelSize.Height * font.Size / 8.25)));
                    cashLabelSize = new Size((int)(Math.Truncate(cashLabelSize.Width * font.Size / 8.25)), (int)(Math.Truncate(cashLabelSize.Height * font.Size / 8.25)));
                    secondInput.Font = new Font(font.FontFamily, (float)((font.Size * 12F) / 8F), FontStyle.Bold);
                    secondInput.Width = (int)(Math.Truncate(secondInput.Width * font.Size / 8.25));
                }
                else
                {
                    secondInput.Font = new Font(font.FontFamily, 12F, FontStyle.Bold);
                }
                lblTotal.Size = labelSize;
                lblDiff.Size = labelSize;
                lblPayReceived.Size = labelSize;
                lblCash.Size = cashLabelSize;
                // doubleInput1 copies the font and width of secondInput, so the two value boxes
                // stay the same size and line up.
                doubleInput1.Font = secondInput.Font;
                doubleInput1.Width = secondInput.Width;
                doubleInput2.Font = font;
                // Once the widths change, the header is restacked top to bottom from
                // doubleInput2's bottom edge. Each control's Top is taken from the one above it,
                // so this order of assignments has to stay as it is.
                if (font.Size != 8.25F)
                {
                    doubleInput2.Width = (int)(Math.Truncate(doubleInput2.Width * font.Size / 8.25));
                    doubleInput2.Left = lblTotal.Left + lblTotal.Width + 6;
                    secondInput.Left = doubleInput2.Left;
                    doubleInput1.Left = doubleInput2.Left;
                    torlevikLine1.Left = doubleInput2.Left;
                    torlevikLine1.Width = doubleInput2.Width;
                    lblDiff.Top = doubleInput2.Top + doubleInput2.Height + 11 + 25;
                    secondInput.Top = doubleInput2.Top + doubleInput2.Height + 11 + 23;
                    lblPayReceived.Top = lblDiff.Top + lblDiff.Height + 9;
                    doubleInput1.Top = lblPayReceived.Top - 2;
                    torlevikLine1.Top = doubleInput1.Top + doubleInput1.Height + 12;
                    int fontWidth = (int)(Math.Truncate(textSumPay.Width * font.Size / 8.25));
                    textSumPay.Font = new Font(font.FontFamily, (float)((font.Size * 18F) / 8F), FontStyle.Bold);
                    textSumPay.Width = fontWidth;
                    textPayString.Font = textSumPay.Font;
                    textPayString.Width = fontWidth;
                    lblCash.Top = torlevikLine1.Top + 27;
                    textSumPay.Top = torlevikLine1.Top + 18;
                    // Aligns the right edge of textSumPay with the right edge of doubleInput1.
                    // textPayString then takes the same Left.
                    textSumPay.Left = (doubleInput1.Left + doubleInput1.Width) - textSumPay.Width;
                    textPayString.Top = textSumPay.Top + textSumPay.Height + 12;
                    textPayString.Left = textSumPay.Left;
                    lblSequence.Top = textPayString.Top + textPayString.Height + 24;
                    integerInput1.Top = lblSequence.Top - 3;
                    integerInput1.Width = (int)(Math.Truncate(sequenceInputSize.Width * font.Size / 8.25));
                }
                else
                {
                    textSumPay.Font = new Font(font.FontFamily, 18F, FontStyle.Bold);
                    textPayString.Font = textSumPay.Font;
                }
                // The header width follows the right edge of textSumPay plus a 39-pixel margin, so
                // the scaled text boxes are not clipped.
                advHeader.Width = textSumPay.Left + textSumPay.Width + 39;
            }
            // The currency column is shown only when PIEDS carries the pay-term columns.
            panelCurrencies.Visible = HasPayTermColumns;
            advMovement.AllowDrop = false;
            int defaultSequence = Convert.ToInt32(Engine.SEQUENC["DEFAUT"]);
            int i = 0;
            // Rows whose PAIEM is 0 get no button, and i counts only the buttons created. The
            // vertical position is 16 + i*(height+5), which gives y = 16, 51, 86 at the default
            // height of 30.
            foreach (DataRow dr in Engine.PAIEM.Rows)
            {
                if (Convert.ToInt32(dr["PAIEM"]) != 0)
                {
                    PaymentMethodButton mybtn = new PaymentMethodButton(Convert.ToInt32(dr["PAIEM"]));
                    mybtn.AccessibleRole = AccessibleRole.PushButton;
                    mybtn.ColorTable = eButtonColor.MagentaWithBackground;
                    mybtn.Name = "PayTypeButton" + i;
                    Size mySize = new Size(200, 30);
                    if (font != null)
                    {
                        mybtn.Font = font;
                        mySize = new Size((int)(Math.Truncate(mySize.Width * font.Size / 8.25)), (int)(Math.Truncate(mySize.Height * font.Size / 8.25)));
                    }
                    mybtn.Size = mySize;
                    mybtn.Location = new Point(0, 16 + i * (mySize.Height + 5));
                    mybtn.Style = eDotNetBarStyle.Metro;
                    mybtn.TabIndex = i;
                    mybtn.Text = dr["STOTDF"].ToString();
                    // With DEFAUT 0, the first created button is selected. Otherwise the button
                    // whose id equals DEFAUT is selected. If no id matches, no button is marked
                    // and _selectedSequence stays -1.
                    if ((defaultSequence == 0 && i == 0) || (defaultSequence > 0 && mybtn.PayMethodId == defaultSequence))
                    {
                        mybtn.Image = Resources2.selected;
                        _selectedSequence = mybtn.PayMethodId;
                        lastMode = mybtn.Text;
                    }
                    mybtn.Click += new EventHandler(ButtonPayType_Click);
                    this.panelPayType.Controls.Add(mybtn);
                    if (i == 0)
                    {
                        // The panel width is taken from the first button plus 8 pixels. Every
                        // later button has the same size.
                        this.panelPayType.Width = mySize.Width + 8;
                    }
                    i++;
                }
            }

            if (HasPayTermColumns)
            {
                i = 0;
                // Builds one button per currency row, marks the one whose iddev equals the MONNAIE
                // parameter, and sizes the panel from the first button.
                foreach (DataRow dr in dt_devises.Rows)
                {
                    CurrencyButton mybtn = new CurrencyButton(dr["iddev"].ToString(), Convert.ToInt32(dr["monart"]));
                    mybtn.AccessibleRole = AccessibleRole.PushButton;
                    mybtn.ColorTable = eButtonColor.MagentaWithBackground;
                    mybtn.Name = "CurButton" + i;
                    Size mySize = new Size(80, 30);
                    if (font != null)
                    {
                        mybtn.Font = font;
                        mySize = new Size((int)(Math.Truncate(mySize.Width * font.Size / 8.25)), (int)(Math.Truncate(mySize.Height * font.Size / 8.25)));
                    }
                    mybtn.Size = mySize;
                    mybtn.Location = new Point(0, 16 + i * (mySize.Height + 5));
                    mybtn.Style = eDotNetBarStyle.Metro;
                    mybtn.TabIndex = i;
                    mybtn.Text = dr["angcourt"].ToString();
                    if (dr["iddev"].ToString() == Globals.ParamsMap["MONNAIE"])
                    {
                        mybtn.Image = Resources2.selected;
                    }
                    mybtn.Click += new EventHandler(ButtonDevises_Click);
                    this.panelCurrencies.Controls.Add(mybtn);
                    if (i == 0)
                    {
                        this.panelCurrencies.Width = mySize.Width + 8;
                    }
                    i++;
                }
            }

            // The sequence input is hidden when PIEDS has no SEQDEV column, or when HPOS.CONF10 is
            // missing or "0". Otherwise it steps by 1 from 0 and is editable only when neither the
            // control nor the engine is read-only.
            if (!(Engine.PIEDS.Table.Columns.Contains("SEQDEV")) || (!Globals.ParamsMap.ContainsKey("HPOS.CONF10") || Globals.ParamsMap["HPOS.CONF10"] == "0"))
            {
                integerInput1.Visible = false;
                lblSequence.Visible = false;
            }
            else
            {
                integerInput1.Increment = 1;
                integerInput1.MinValue = 0;
                integerInput1.IsInputReadOnly = (ReadOnly || Engine.ReadOnly);
                integerInput1.ShowUpDown = !integerInput1.IsInputReadOnly;
            }
            // doubleInput3 and its label show only when manageArr5cents is set. UpdateAmounts
            // fills doubleInput3 in that mode.
            label5CentsArrondi.Visible = manageArr5cents;
            doubleInput3.Visible = manageArr5cents;
        }

        /// <summary>
        /// The first call builds the lines and the bindings. Every call ends with UpdateAmounts, so
        /// the footer is written back from the tree after each read.
        /// </summary>
        public override void OnAfterRead(EventArgs e)
        {
            base.OnAfterRead(e);
            if (isAlreadyReadOnce == false)
            {
                advMovement.BeginUpdate();
                // A new document gets a single line that uses the default method.
                if (Engine.IsNew)
                {
                    EnsureDefaultNode();
                }
                else
                {
                    // Slot 9 is read only when manageArr5cents is off, the same as the slot count
                    // UpdateAmounts writes. Slots whose CODAPA is 0 are skipped, so stored slots 1
                    // and 3 become nodes 1 and 2, and the next UpdateAmounts writes them back to
                    // slots 1 and 2.
                    for (int i = 1; i <= (manageArr5cents ? 8 : 9); i++)
                    {
                        string s = i.ToString();
                        if (Convert.ToInt32(Engine.PIEDS["CODAPA" + s]) != 0)
                        {
                            // EnsureDefaultNode appends a line with the current default method.
                            // The lines below then overwrite its amount and method with the stored
                            // slot.
                            EnsureDefaultNode();
                            PaymentLineControl pm = (PaymentLineControl)advMovement.Nodes[advMovement.Nodes.Count - 1].HostedControl;
                            pm.SetAmount(Convert.ToDouble(Engine.PIEDS["PIEMON" + s]), Engine.DisplayFormat);
                            pm.SetItemIndex(Convert.ToInt32(Engine.PIEDS["CODAPA" + s]), xFunctions.xLookupLocalString(Engine.PAIEM, "PAIEM=" + Engine.PIEDS["CODAPA" + s].ToString(), "STOTDF"));

                            if (HasPayTermColumns)
                            {
                                // Escapes the stored IDDEV value before putting it in the Select
                                // filter. If no currency row matches, the line keeps the currency
                                // it was given when created.
                                DataRow[] drDevise = dt_devises.Select(string.Format("iddev='{0}'", Api.UnquoteSql(Engine.PIEDS["IDDEV" + s].ToString())));
                                if (drDevise.Length > 0)
                                {
                                    var decimalArrondis = Convert.ToInt32(drDevise[0]["monart"]);
                                    // Builds the display format "1 ", then pool string 4744 only
                                    // when there are decimals, then one '-' per decimal. This is
                                    // the same format CurrencyButton builds.
                                    pm.SetCurrency(Engine.PIEDS["IDDEV" + s].ToString(), drDevise[0]["angcourt"].ToString(), decimalArrondis, "1 " + (decimalArrondis > 0 ? StringPool.GetString(4744) : "") + Api.Replicate("-", decimalArrondis), Convert.ToDouble(Engine.PIEDS["CONVERT" + s]));
                                }
                            }
                        }
                    }
                    if (advMovement.Nodes.Count < 9 && Engine.IsNew)
                    {
                        FocusOrAddEmptyNode();
                    }
                }
                advMovement.EndUpdate();
                // Selects the last line so that button clicks apply to it.
                if (advMovement.Nodes.Count > 0)
                {
                    advMovement.SelectedNode = advMovement.Nodes[advMovement.Nodes.Count - 1];
                }
                // Bindings are created only once, because of the isAlreadyReadOnce guard. The
                // summary inputs are display-only.
                doubleInput2.CreateBinding(Engine.PIEDS.Table);
                secondInput.CreateBinding(Engine.PIEDS.Table);
                doubleInput2.Enabled = false;
                secondInput.Enabled = false;
                integerInput1.CreateBinding(Engine.PIEDS.Table);
                string payTerm;
                // Each pay-term column holds one character per position. A '1' at index i-1 calls
                // AfterPayTermDebit(i), so "1100000000" locks positions 1 and 2. An empty value is
                // replaced by ten zeros and stored back.
                foreach (string Item in PayTerm.AllPayTerms)
                {
                    if (Engine.PIEDS.Table.Columns.Contains(Item))
                    {
                        payTerm = Engine.PIEDS[Item].ToString();
                        if (payTerm == "")
                        {
                            payTerm = "0000000000";
                            Engine.PIEDS[Item] = payTerm;
                        }
                        for (int i = 1; i <= 9; i++)
                        {
                            if (payTerm[i - 1] == '1')
                            {
                                AfterPayTermDebit(i);
                            }
                        }
                    }
                }
                isAlreadyReadOnce = true;
            }
            UpdateAmounts();
        }

        /// <summary>
        /// Appends a line only while there are fewer than nine. The method comes from the current
        /// selection if there is one, else from SEQUENC DEFAUT, else from the first PAIEM row. At
        /// nine lines it adds nothing, and callers that then take the last node get the existing
        /// ninth line.
        /// </summary>
        internal void EnsureDefaultNode()
        {
            if (advMovement.Nodes.Count < 9)
            {
                if (_selectedSequence > 0)
                {
                    AddPayNode(_selectedSequence, lastMode);
                }
                else if (Convert.ToInt32(Engine.SEQUENC["DEFAUT"]) != 0)
                {
                    AddPayNode(Convert.ToInt32(Engine.SEQUENC["DEFAUT"]), xFunctions.xLookupLocalString(Engine.PAIEM, "PAIEM=" + Engine.SEQUENC["DEFAUT"].ToString(), "STOTDF"));
                }
                else
                {
                    AddPayNode(Convert.ToInt32(Engine.PAIEM.Rows[0]["PAIEM"]), Engine.PAIEM.Rows[0]["STOTDF"].ToString());
                }
            }
        }

        /// <summary>
        /// Enables or disables the tree and every method and currency button together. The sequence
        /// input's read-only state is worked out again, as in the constructor.
        /// </summary>
        public override void OnReadOnlyChanged(EventArgs e)
        {
            base.OnReadOnlyChanged(e);
            advMovement.Enabled = !ReadOnly;
            foreach (Control c in panelPayType.Controls)
            {
                c.Enabled = !ReadOnly;
            }
            if (HasPayTermColumns)
            {
                foreach (Control c in panelCurrencies.Controls)
                {
                    c.Enabled = !ReadOnly;
                }
            }
            integerInput1.IsInputReadOnly = (ReadOnly || Engine.ReadOnly);
            integerInput1.ShowUpDown = !integerInput1.IsInputReadOnly;
        }

        /// <summary>
        /// Copies the engine's display format to the three summary inputs. Without pay-term
        /// columns, it also pushes the decimal count, the display code and the format into every
        /// line, and then totals again.
        /// </summary>
        internal override void SetPosStatus(string display)
        {
            base.SetPosStatus(display);
            doubleInput1.DisplayFormat = Engine.DisplayFormat;
            doubleInput2.DisplayFormat = doubleInput1.DisplayFormat;
            secondInput.DisplayFormat = doubleInput1.DisplayFormat;
            if (HasPayTermColumns == false)
            {
                foreach (Node node in advMovement.Nodes)
                {
                    PaymentLineControl pm = (PaymentLineControl)node.HostedControl;
                    pm.DecimalPlaces = Engine.NDec;
                    pm.selectedCode = display;
                    pm.amountInput.DisplayFormat = doubleInput1.DisplayFormat;
                }
            }
            this.UpdateAmounts();
        }

        /// <summary>
        /// Makes sure there is at least one line, then selects the last line and focuses its
        /// amount.
        /// </summary>
        public void FocusForEnterStop()
        {
            if (advMovement.Nodes.Count == 0)
            {
                EnsureDefaultNode();
            }
            advMovement.SelectedNode = advMovement.Nodes[advMovement.Nodes.Count - 1];
            ((PaymentLineControl)advMovement.SelectedNode.HostedControl).FocusAmount();
        }

        /// <summary>
        /// Sets PosDisplayPending and creates a line if there is none. It applies the method to the
        /// selected line and marks that method as selected. FocusOrAddEmptyNode then moves focus to
        /// the first line with a zero amount, which may be the line just changed, or appends a new
        /// one.
        /// </summary>
        private void ButtonPayType_Click(object sender, EventArgs e)
        {
            PosDisplayPending = true;
            PaymentMethodButton btn = (PaymentMethodButton)sender;
            if (advMovement.Nodes.Count == 0)
            {
                FocusOrAddEmptyNode();
            }
            if (advMovement.SelectedNode != null)
            {
                PaymentLineControl pm = (PaymentLineControl)advMovement.SelectedNode.HostedControl;
                pm.SetItemIndex(btn.PayMethodId, btn.Text);
                foreach (PaymentMethodButton button in panelPayType.Controls)
                {
                    if (button.PayMethodId == btn.PayMethodId)
                    {
                        button.Image = Resources2.selected;
                        _selectedSequence = btn.PayMethodId;
                        lastMode = btn.Text;
                    }
                    else
                    {
                        button.Image = null;
                    }
                }
                FocusOrAddEmptyNode();
                UpdateAmounts();
            }
        }

        /// <summary>
        /// Fetches the rate for the currency code on the document DATE and applies the currency to
        /// the selected line. The selected-currency fields are updated, so every line created
        /// afterwards starts in this currency.
        /// </summary>
        private void ButtonDevises_Click(object sender, EventArgs e)
        {
            PosDisplayPending = true;
            CurrencyButton btn = (CurrencyButton)sender;
            if (advMovement.Nodes.Count == 0)
            {
                FocusOrAddEmptyNode();
            }
            if (advMovement.SelectedNode != null)
            {
                double cr = xFunctions.xCours(btn.CurrencyCode, Convert.ToDateTime(Engine.PIEDS["DATE"]));
                PaymentLineControl pm = (PaymentLineControl)advMovement.SelectedNode.HostedControl;
                pm.SetCurrency(btn.CurrencyCode, btn.Text, btn.CurrencyDecimals, btn.CurrencyDisplayFormat, cr);
                foreach (CurrencyButton button in panelCurrencies.Controls)
                {
                    if (button.CurrencyCode == btn.CurrencyCode)
                    {
                        button.Image = Resources2.selected;
                        selectedIdDev = btn.CurrencyCode;
                        selectedLibDev = btn.Text;
                        selectedCrs = cr;
                        _selectedCurrencyDecimals = btn.CurrencyDecimals;
                        selectedDisplayFormat = btn.CurrencyDisplayFormat;
                    }
                    else
                    {
                        button.Image = null;
                    }
                }
                FocusOrAddEmptyNode();
                UpdateAmounts();
            }
        }

        /// <summary>
        /// Every new line starts at amount 0 in the currently selected currency. Adding a line also
        /// makes seqpai the selected method. If no button has that id, all button images are
        /// cleared and the selection fields stay as they were.
        /// </summary>
        internal void AddPayNode(int seqpai, string type)
        {
            Node node = new Node();
            node.HostedControl = new PaymentLineControl(this, node, 0d, Engine.DisplayFormat, seqpai, type, selectedIdDev, selectedLibDev, selectedCrs, _selectedCurrencyDecimals, selectedDisplayFormat);
            int index = advMovement.Nodes.Add(node);
            foreach (PaymentMethodButton button in panelPayType.Controls)
            {
                if (button.PayMethodId == seqpai)
                {
                    button.Image = Resources2.selected;
                    _selectedSequence = seqpai;
                    lastMode = xFunctions.xLookupLocalString(Engine.PAIEM, "PAIEM=" + seqpai.ToString(), "STOTDF");
                }
                else
                {
                    button.Image = null;
                }
            }
        }

        /// <summary>
        /// Focuses the first line whose amount, rounded to 5 decimals, is 0. With AFFMTD set and
        /// the payment short, that line is prefilled with the remainder. For example, REGLE 50 with
        /// lines totalling 30 gives DeltaValue -20, so the line gets 20.
        /// </summary>
        internal void FocusOrAddEmptyNode()
        {
            bool found = false;
            foreach (Node node in advMovement.Nodes)
            {
                PaymentLineControl pm = (PaymentLineControl)node.HostedControl;
                if (Math.Round(pm.Amount, 5) == 0)
                {
                    found = true;
                    if (Convert.ToBoolean(Engine.SEQUENC["AFFMTD"]))
                    {
                        if (Math.Round(DeltaValue, 5) < 0)
                        {
                            pm.amountInput.Value = -DeltaValue;
                        }
                    }
                    pm.amountInput.Focus();
                    break;
                }
            }
            // No empty line exists, so one is appended. With nine lines already present nothing is
            // added, and the ninth line is selected and set to the current method.
            if (found == false)
            {
                EnsureDefaultNode();
                advMovement.SelectedNode = advMovement.Nodes[advMovement.Nodes.Count - 1];
                PaymentLineControl pm = (PaymentLineControl)advMovement.SelectedNode.HostedControl;
                pm.SetItemIndex(_selectedSequence, lastMode);
                pm.FocusAmount();
                if (Convert.ToBoolean(Engine.SEQUENC["AFFMTD"]))
                {
                    if (Math.Round(DeltaValue, 5) < 0)
                    {
                        pm.amountInput.Value = -DeltaValue;
                    }
                }
                pm.amountInput.Focus();
            }
        }

        /// <summary>
        /// A click on an empty tree creates the first line. A click on a tree that has lines does
        /// nothing here.
        /// </summary>
        private void advMovement_Click(object sender, EventArgs e)
        {
            if (advMovement.Nodes.Count == 0)
            {
                FocusOrAddEmptyNode();
            }
        }

        /// <summary>
        /// Takes the parent's background color. It also registers the tree as the control to focus
        /// when a check fails, and doubleInput1 as the cash control, both used by the base class.
        /// </summary>
        protected internal override void Loaded()
        {
            this.BackColor = this.Parent.BackColor;
            advHeader.BackColor = this.Parent.BackColor;
            panelPayType.BackColor = this.Parent.BackColor;
            if (HasPayTermColumns)
            {
                panelCurrencies.BackColor = this.Parent.BackColor;
            }
            controlToFocusIfChechReturnsError = advMovement;
            caisseControl = doubleInput1;
        }

        /// <summary>
        /// Looks only at the first line. If AFFMTD is set and that line is empty, it receives REGLE
        /// minus doubleInput3 when REGLE rounds to a positive value, or to any non-zero value when
        /// the SEQUENC flag named by pool string 26513 is set. With manageArr5cents, doubleInput3
        /// holds REGLE minus arr5cents, so the line gets arr5cents.
        /// </summary>
        internal override void OnPrepareStateChanged(Payments.PrepareEnum state)
        {
            int NDec = Convert.ToInt32(Engine.PIEDS["NDEC"]);
            PaymentLineControl pm = null;
            if (advMovement.Nodes.Count > 0)
            {
                pm = (PaymentLineControl)advMovement.Nodes[0].HostedControl;
            }
            if (Convert.ToBoolean(Engine.SEQUENC["AFFMTD"]) && pm != null)
            {
                if (Math.Round(pm.Amount, 5) == 0)
                {
                    double regle = Convert.ToDouble(Engine.PIEDS["REGLE"]);
                    if (Math.Round(regle, NDec) > 0 || (Convert.ToBoolean(Engine.SEQUENC[StringPool.GetString(26513)]) && Math.Round(regle, NDec) != 0))
                    {
                        pm.amountInput.Value = regle - doubleInput3.Value;
                        pm.amountInput.Focus();
                    }
                }
            }
            // Passing true makes UpdateAmounts compute DeltaValue even when every amount is zero.
            UpdateAmounts(true);
        }

        protected internal override void UpdateAmounts()
        {
            UpdateAmounts(false);
        }

        /// <summary>
        /// Before the first OnAfterRead, only the base update runs. EndCurrentEdit commits pending
        /// bound edits into PIEDS so that REGLE and INITPIED are read with their latest values.
        /// </summary>
        protected internal override void UpdateAmounts(bool prepareEnd)
        {
            base.UpdateAmounts();
            if (isAlreadyReadOnce == false) return;


            int NDec = Convert.ToInt32(Engine.PIEDS["NDEC"]);
            ((CurrencyManager)this.BindingContext[Engine.PIEDS.Table]).EndCurrentEdit();
            // The base-class last-currency fields are cleared here and filled again by the loop
            // below from the last foreign-currency line.
            lastIdDev = null;
            lastCrs = 0;
            lastDisplayFormat = null;
            lastLibDev = null;
            // boucle sur tous les mouvements pour setter les autres champs du footer (payeur, compte, etc...)
            double solde = 0;
            bool withArrt = false;
            // In this mode, arr5cents comes from Api.RoundEuro(REGLE). REGLE5 gets SEQUENC PAIEM,
            // and the total starts at REGLE minus arr5cents, which is stored in ARRONDI and shown
            // in doubleInput3.
            if (manageArr5cents)
            {
                arr5cents = Api.RoundEuro(Convert.ToDouble(Engine.PIEDS["REGLE"]));
                Api.SmartReplace(Engine.PIEDS, "REGLE5", Engine.SEQUENC["PAIEM"]);
                solde = Convert.ToDouble(Engine.PIEDS["REGLE"]) - arr5cents;
                Api.SmartReplace(Engine.PIEDS, "ARRONDI", solde);
                doubleInput3.Value = solde;

                withArrt = true;
            }

            // Slot i mirrors node i-1. Slots past the last node are reset to amount 0, code 0,
            // and, with pay-term columns, the MONNAIE currency at rate 1.
            for (int i = 1; i <= (withArrt ? 8 : 9); i++)
            {
                string s = i.ToString();
                if (advMovement.Nodes.Count < i)
                {
                    Api.SmartReplace(Engine.PIEDS, "PIEMON" + s, 0.0, 5);
                    Api.SmartReplace(Engine.PIEDS, "CODAPA" + s, 0);
                    if (HasPayTermColumns)
                    {
                        Api.SmartReplace(Engine.PIEDS, "IDDEV" + s, Globals.ParamsMap["MONNAIE"]);
                        Api.SmartReplace(Engine.PIEDS, "CONVERT" + s, 1.0, 5);
                    }
                }
                else
                {
                    PaymentLineControl pm = (PaymentLineControl)advMovement.Nodes[i - 1].HostedControl;
                    Api.SmartReplace(Engine.PIEDS, "PIEMON" + s, pm.Amount, 5);
                    Api.SmartReplace(Engine.PIEDS, "CODAPA" + s, pm.ItemIndex);
                    if (!HasPayTermColumns)
                    {
                        // Without pay-term columns, amounts are summed as entered.
                        solde += pm.amountInput.Value;
                    }
                    else
                    {
                        Api.SmartReplace(Engine.PIEDS, "IDDEV" + s, pm.selectedCode);
                        Api.SmartReplace(Engine.PIEDS, "CONVERT" + s, pm.exchangeRate, 5);
                        // With pay-term columns, each amount is converted by its rate and divided
                        // by Engine.Conversion, then rounded to NDec. For example, 100 at rate 1.1
                        // with Conversion 1 and NDec 2 adds 110.00.
                        solde += Math.Round(pm.Amount * pm.exchangeRate / Engine.Conversion, NDec);
                        // Tracks the line whose currency differs from MODEREGLEMENT. When several
                        // lines do, the last one wins.
                        if (pm.selectedCode != Engine.PIEDS["MODEREGLEMENT"].ToString())
                        {
                            lastIdDev = pm.selectedCode;
                            lastLibDev = pm.symbolLabel.Text;
                            lastCrs = pm.exchangeRate;
                            lastDisplayFormat = pm.amountInput.DisplayFormat;
                        }
                    }
                }
            }
            doubleInput1.Value = solde;
            // DeltaValue is total minus REGLE, so 60 paid against 50 gives +10 and 30 gives -20.
            // It is forced to 0 only when this is not the end of preparation and the total, REGLE
            // and INITPIED are all zero.
            if ((prepareEnd == true) || (Math.Round(solde, 5) != 0) || (Convert.ToDouble(Engine.PIEDS["REGLE"]) != 0 || Math.Round(Convert.ToDouble(Engine.PIEDS["INITPIED"]), 5) != 0))
                DeltaValue = solde - Convert.ToDouble(Engine.PIEDS["REGLE"]);
            else
                DeltaValue = 0;
            // Passes REGLE, through the bound secondInput, and the total to the base class, which
            // fills the cash label and the two large text boxes.
            UpdateAmountsInPanel(NDec, secondInput.Value, lblCash, textSumPay, textPayString, doubleInput1);
        }

        /// <summary>
        /// Keeps the sequence input 22 pixels to the right of the label when the label auto-sizes
        /// to a new text or font.
        /// </summary>
        private void lblSequence_SizeChanged(object sender, EventArgs e)
        {
            this.integerInput1.Left = this.lblSequence.Left + this.lblSequence.Width + 22;
        }

        /// <summary>
        /// Position is 1-based. A position beyond the last line, or a line that is already locked,
        /// returns the empty result. Otherwise each entry of Globals.PayTerms is asked in order,
        /// and the first non-null answer is returned with its PayTerm attached.
        /// </summary>
        internal override RetIsPaymentReadyForPayTerm GetPayTermReadiness(int position)
        {
            RetIsPaymentReadyForPayTerm ret = new RetIsPaymentReadyForPayTerm();
            if (position > advMovement.Nodes.Count)
            {
                return ret;
            }
            PaymentLineControl pm = (PaymentLineControl)advMovement.Nodes[position - 1].HostedControl;
            if (pm.allowEdit == false)
            {
                return ret;
            }
            RetIsPaymentReadyForPayTerm prpt = null;
            foreach (PayTerm pr in Globals.PayTerms)
            {
                prpt = pr.GetRetIsPaymentReady(position, pm.Amount, pm.ItemIndex, Engine.PIEDS["MODEREGLEMENT"].ToString(),
                    HasPayTermColumns ? pm.selectedCode : null, Engine.DataSet, HasPayTermColumns, Globals.Langue);
                if (prpt != null)
                {
                    prpt.PayTerm = pr;
                    return prpt;
                }
            }
            return ret;
        }

        /// <summary>
        /// Indexes Nodes directly, so position must be between 1 and the line count. Every earlier
        /// line loses its clear button, and the line at position is disabled and marked not
        /// editable.
        /// </summary>
        internal override void AfterPayTermDebit(int position)
        {
            for (int i = 0; i < position - 1; i++)
            {
                PaymentLineControl pm = (PaymentLineControl)advMovement.Nodes[i].HostedControl;
                pm.clearButton.Enabled = false;
            }
            PaymentLineControl pm2 = (PaymentLineControl)advMovement.Nodes[position - 1].HostedControl;
            pm2.Enabled = false;
            pm2.allowEdit = false;
        }

        /// <summary>
        /// Updates both the line and the CODAPA slot at once, so PIEDS holds the new method before
        /// the next UpdateAmounts.
        /// </summary>
        internal override void ApplyPaymentTypeLabel(int position, object id, string stotdf)
        {
            PaymentLineControl pm = (PaymentLineControl)advMovement.Nodes[position - 1].HostedControl;
            pm.SetItemIndex(Convert.ToInt32(id), stotdf);
            Engine.PIEDS["CODAPA" + position.ToString()] = id;
        }

        /// <summary>
        /// Highlights with the custom color when read-only and blue otherwise, and sets
        /// PosDisplayPending.
        /// </summary>
        private void integerInput1_Enter(object sender, EventArgs e)
        {
            ValidationHighlighter.SetHighlightColor(integerInput1, ReadOnly ? eHighlightColor.Custom : eHighlightColor.Blue);
            PosDisplayPending = true;
        }

        private void integerInput1_Leave(object sender, EventArgs e)
        {
            ValidationHighlighter.SetHighlightColor(integerInput1, eHighlightColor.None);
        }

        /// <summary>
        /// Also disposes MealVouchersPopup, which this class does not create.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && MealVouchersPopup != null)
            {
                MealVouchersPopup.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Three panels dock right, holding the currency column, the method column and the summary
        /// header, and the tree fills what is left. The bound inputs take their columns from
        /// Source: INITPIED, REGLE and SEQDEV.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelCurrencies = new System.Windows.Forms.Panel();
            this.panelPayType = new System.Windows.Forms.Panel();
            this.advHeader = new System.Windows.Forms.Panel();
            this.lblSequence = new RennoRio._BaseClasses.TorlevikLabelX();
            this.integerInput1 = new RennoRio._BaseClasses.BindableIntegerInput();
            this.textPayString = new RennoRio._BaseClasses.TextBoxX();
            this.lblCash = new RennoRio._BaseClasses.TorlevikLabelX();
            this.textSumPay = new RennoRio._BaseClasses.TextBoxX();
            this.torlevikLine1 = new RennoRio._BaseClasses.MercatorLine();
            this.doubleInput1 = new RennoRio._BaseClasses.DoubleInputReadOnlyPro();
            this.lblPayReceived = new RennoRio._BaseClasses.TorlevikLabelX();
            this.secondInput = new RennoRio._BaseClasses.BindableDoubleInput();
            this.lblDiff = new RennoRio._BaseClasses.TorlevikLabelX();
            this.doubleInput2 = new RennoRio._BaseClasses.BindableDoubleInput();
            this.lblTotal = new RennoRio._BaseClasses.TorlevikLabelX();
            this.advMovement = new DevComponents.AdvTree.AdvTree();
            this.nodeConnector1 = new DevComponents.AdvTree.NodeConnector();
            this.elementStyle1 = new DevComponents.DotNetBar.ElementStyle();
            this.doubleInput3 = new RennoRio._BaseClasses.BindableDoubleInput();
            this.label5CentsArrondi = new RennoRio._BaseClasses.TorlevikLabelX();
            this.advHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.integerInput1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.doubleInput1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.secondInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.doubleInput2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.advMovement)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.doubleInput3)).BeginInit();
            this.SuspendLayout();
            // 
            // panelCurrencies
            // 
            this.panelCurrencies.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelCurrencies.Location = new System.Drawing.Point(700, 0);
            this.panelCurrencies.Name = StringPool.GetString(587307);
            this.panelCurrencies.Size = new System.Drawing.Size(88, 319);
            this.panelCurrencies.TabIndex = 0;
            // 
            // panelPayType
            // 
            this.panelPayType.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelPayType.Location = new System.Drawing.Point(492, 0);
            this.panelPayType.Name = StringPool.GetString(587290);
            this.panelPayType.Size = new System.Drawing.Size(208, 319);
            this.panelPayType.TabIndex = 1;
            // 
            // advHeader
            // 
            this.advHeader.Controls.Add(this.doubleInput3);
            this.advHeader.Controls.Add(this.label5CentsArrondi);
            this.advHeader.Controls.Add(this.lblSequence);
            this.advHeader.Controls.Add(this.integerInput1);
            this.advHeader.Controls.Add(this.textPayString);
            this.advHeader.Controls.Add(this.lblCash);
            this.advHeader.Controls.Add(this.textSumPay);
            this.advHeader.Controls.Add(this.torlevikLine1);
            this.advHeader.Controls.Add(this.doubleInput1);
            this.advHeader.Controls.Add(this.lblPayReceived);
            this.advHeader.Controls.Add(this.secondInput);
            this.advHeader.Controls.Add(this.lblDiff);
            this.advHeader.Controls.Add(this.doubleInput2);
            this.advHeader.Controls.Add(this.lblTotal);
            this.advHeader.Dock = System.Windows.Forms.DockStyle.Right;
            this.advHeader.Location = new System.Drawing.Point(166, 0);
            this.advHeader.Name = StringPool.GetString(853973);
            this.advHeader.Size = new System.Drawing.Size(326, 319);
            this.advHeader.TabIndex = 2;
            // 
            // lblSequence
            // 
            this.lblSequence.AutoSize = true;
            this.lblSequence.BackgroundStyle.Class = "";
            this.lblSequence.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblSequence.Location = new System.Drawing.Point(19, 264);
            this.lblSequence.Name = StringPool.GetString(587324);
            this.lblSequence.Size = new System.Drawing.Size(54, 15);
            this.lblSequence.TabIndex = 10;
            this.lblSequence.Text = StringPool.GetString(587347);
            this.lblSequence.Text0 = "";
            this.lblSequence.TextAlignment = System.Drawing.StringAlignment.Far;
            this.lblSequence.TextE = StringPool.GetString(587372);
            this.lblSequence.TextN = StringPool.GetString(587407);
            this.lblSequence.SizeChanged += new System.EventHandler(this.lblSequence_SizeChanged);
            // 
            // integerInput1
            // 
            this.integerInput1.BackgroundStyle.Class = StringPool.GetString(9244);
            this.integerInput1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.integerInput1.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.integerInput1.Increment = 0;
            this.integerInput1.Location = new System.Drawing.Point(95, 261);
            this.integerInput1.MinValue = 0;
            this.integerInput1.Name = StringPool.GetString(587436);
            this.integerInput1.ShowUpDown = true;
            this.integerInput1.Size = new System.Drawing.Size(60, 20);
            this.integerInput1.Source = "SEQDEV";
            this.integerInput1.TabIndex = 11;
            this.integerInput1.Enter += new System.EventHandler(this.integerInput1_Enter);
            this.integerInput1.Leave += new System.EventHandler(this.integerInput1_Leave);
            // 
            // textPayString
            // 
            this.textPayString.Border.Class = StringPool.GetString(9106);
            this.textPayString.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.textPayString.Font = new System.Drawing.Font(StringPool.GetString(21598), 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textPayString.Location = new System.Drawing.Point(95, 205);
            this.textPayString.Name = StringPool.GetString(853996);
            this.textPayString.ReadOnly = true;
            this.textPayString.Size = new System.Drawing.Size(190, 35);
            this.textPayString.TabIndex = 9;
            this.textPayString.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblCash
            // 
            this.lblCash.BackgroundStyle.Class = "";
            this.lblCash.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblCash.Location = new System.Drawing.Point(9, 167);
            this.lblCash.Name = StringPool.GetString(854023);
            this.lblCash.Size = new System.Drawing.Size(64, 23);
            this.lblCash.TabIndex = 7;
            this.lblCash.Text = StringPool.GetString(853280);
            this.lblCash.Text0 = "";
            this.lblCash.TextAlignment = System.Drawing.StringAlignment.Far;
            this.lblCash.TextE = StringPool.GetString(853265);
            this.lblCash.TextN = StringPool.GetString(853246);
            // 
            // textSumPay
            // 
            this.textSumPay.Border.Class = StringPool.GetString(9106);
            this.textSumPay.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.textSumPay.Font = new System.Drawing.Font(StringPool.GetString(21598), 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textSumPay.Location = new System.Drawing.Point(95, 158);
            this.textSumPay.Name = StringPool.GetString(854044);
            this.textSumPay.ReadOnly = true;
            this.textSumPay.Size = new System.Drawing.Size(190, 35);
            this.textSumPay.TabIndex = 8;
            this.textSumPay.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // torlevikLine1
            // 
            this.torlevikLine1.BackColor = System.Drawing.SystemColors.Control;
            this.torlevikLine1.Location = new System.Drawing.Point(174, 140);
            this.torlevikLine1.Name = StringPool.GetString(854069);
            this.torlevikLine1.Orientation = RennoRio._BaseClasses.LineOrientation.Horiz;
            this.torlevikLine1.Size = new System.Drawing.Size(111, 2);
            this.torlevikLine1.TabIndex = 6;
            this.torlevikLine1.TabStop = false;
            this.torlevikLine1.Text = StringPool.GetString(854096);
            // 
            // doubleInput1
            // 
            this.doubleInput1.Border.Class = StringPool.GetString(9106);
            this.doubleInput1.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.doubleInput1.Enabled = false;
            this.doubleInput1.Font = new System.Drawing.Font(StringPool.GetString(21598), 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.doubleInput1.Location = new System.Drawing.Point(174, 102);
            this.doubleInput1.Name = StringPool.GetString(854123);
            this.doubleInput1.Size = new System.Drawing.Size(111, 26);
            this.doubleInput1.TabIndex = 5;
            this.doubleInput1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblPayReceived
            // 
            this.lblPayReceived.BackgroundStyle.Class = "";
            this.lblPayReceived.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblPayReceived.Location = new System.Drawing.Point(37, 104);
            this.lblPayReceived.Name = StringPool.GetString(854136);
            this.lblPayReceived.Size = new System.Drawing.Size(131, 23);
            this.lblPayReceived.TabIndex = 4;
            this.lblPayReceived.Text = StringPool.GetString(854159);
            this.lblPayReceived.Text0 = "";
            this.lblPayReceived.TextAlignment = System.Drawing.StringAlignment.Far;
            this.lblPayReceived.TextE = StringPool.GetString(854180);
            this.lblPayReceived.TextN = StringPool.GetString(854201);
            // 
            // secondInput
            // 
            this.secondInput.Border.Class = StringPool.GetString(9106);
            this.secondInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.secondInput.Enabled = false;
            this.secondInput.Font = new System.Drawing.Font(StringPool.GetString(21598), 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.secondInput.Location = new System.Drawing.Point(174, 70);
            this.secondInput.Name = StringPool.GetString(854216);
            this.secondInput.Size = new System.Drawing.Size(111, 26);
            this.secondInput.Source = "REGLE";
            this.secondInput.TabIndex = 3;
            this.secondInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblDiff
            // 
            this.lblDiff.BackgroundStyle.Class = "";
            this.lblDiff.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblDiff.Location = new System.Drawing.Point(37, 72);
            this.lblDiff.Name = StringPool.GetString(854229);
            this.lblDiff.Size = new System.Drawing.Size(131, 23);
            this.lblDiff.TabIndex = 2;
            this.lblDiff.Text = StringPool.GetString(853333);
            this.lblDiff.Text0 = "";
            this.lblDiff.TextAlignment = System.Drawing.StringAlignment.Far;
            this.lblDiff.TextE = StringPool.GetString(854252);
            this.lblDiff.TextN = StringPool.GetString(854269);
            // 
            // doubleInput2
            // 
            this.doubleInput2.Border.Class = StringPool.GetString(9106);
            this.doubleInput2.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.doubleInput2.Enabled = false;
            this.doubleInput2.Location = new System.Drawing.Point(174, 16);
            this.doubleInput2.Name = StringPool.GetString(181332);
            this.doubleInput2.Size = new System.Drawing.Size(111, 20);
            this.doubleInput2.Source = "INITPIED";
            this.doubleInput2.TabIndex = 1;
            this.doubleInput2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblTotal
            // 
            this.lblTotal.BackgroundStyle.Class = "";
            this.lblTotal.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblTotal.Location = new System.Drawing.Point(37, 13);
            this.lblTotal.Name = StringPool.GetString(854294);
            this.lblTotal.Size = new System.Drawing.Size(131, 23);
            this.lblTotal.TabIndex = 0;
            this.lblTotal.Text = StringPool.GetString(854319);
            this.lblTotal.Text0 = "";
            this.lblTotal.TextAlignment = System.Drawing.StringAlignment.Far;
            this.lblTotal.TextE = StringPool.GetString(854338);
            this.lblTotal.TextN = StringPool.GetString(854363);
            // 
            // advMovement
            // 
            this.advMovement.AccessibleRole = System.Windows.Forms.AccessibleRole.Outline;
            this.advMovement.AllowDrop = true;
            this.advMovement.BackColor = System.Drawing.SystemColors.Window;
            this.advMovement.BackgroundStyle.Class = StringPool.GetString(586908);
            this.advMovement.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.advMovement.Dock = System.Windows.Forms.DockStyle.Fill;
            this.advMovement.LicenseKey = StringPool.GetString(22605);
            this.advMovement.Location = new System.Drawing.Point(0, 0);
            this.advMovement.Name = StringPool.GetString(586935);
            this.advMovement.NodesConnector = this.nodeConnector1;
            this.advMovement.NodeStyle = this.elementStyle1;
            this.advMovement.PathSeparator = StringPool.GetString(586950);
            this.advMovement.Size = new System.Drawing.Size(166, 319);
            this.advMovement.Styles.Add(this.elementStyle1);
            this.advMovement.TabIndex = 3;
            this.advMovement.Text = StringPool.GetString(586935);
            this.advMovement.Click += new System.EventHandler(this.advMovement_Click);
            // 
            // nodeConnector1
            // 
            this.nodeConnector1.LineColor = System.Drawing.SystemColors.ControlText;
            // 
            // elementStyle1
            // 
            this.elementStyle1.Class = "";
            this.elementStyle1.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.elementStyle1.Name = StringPool.GetString(587077);
            this.elementStyle1.TextColor = System.Drawing.SystemColors.ControlText;
            // 
            // doubleInput3
            // 
            this.doubleInput3.Border.Class = StringPool.GetString(9106);
            this.doubleInput3.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.doubleInput3.Enabled = false;
            this.doubleInput3.Location = new System.Drawing.Point(174, 42);
            this.doubleInput3.Name = StringPool.GetString(854386);
            this.doubleInput3.Size = new System.Drawing.Size(111, 20);
            this.doubleInput3.TabIndex = 13;
            this.doubleInput3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label5CentsArrondi
            // 
            this.label5CentsArrondi.BackgroundStyle.Class = "";
            this.label5CentsArrondi.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.label5CentsArrondi.Location = new System.Drawing.Point(37, 39);
            this.label5CentsArrondi.Name = StringPool.GetString(854401);
            this.label5CentsArrondi.Size = new System.Drawing.Size(131, 23);
            this.label5CentsArrondi.TabIndex = 12;
            this.label5CentsArrondi.Text = StringPool.GetString(854426);
            this.label5CentsArrondi.Text0 = "";
            this.label5CentsArrondi.TextAlignment = System.Drawing.StringAlignment.Far;
            this.label5CentsArrondi.TextE = StringPool.GetString(854445);
            this.label5CentsArrondi.TextN = StringPool.GetString(854466);
            // 
            // PaymentsTouch
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.advMovement);
            this.Controls.Add(this.advHeader);
            this.Controls.Add(this.panelPayType);
            this.Controls.Add(this.panelCurrencies);
            this.Name = StringPool.GetString(854489);
            this.Size = new System.Drawing.Size(788, 319);
            this.advHeader.ResumeLayout(false);
            this.advHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.integerInput1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.doubleInput1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.secondInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.doubleInput2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.advMovement)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.doubleInput3)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Payment-method button that carries the PAIEM id it stands for. Click handlers and
        /// AddPayNode compare this id to find the button to mark as selected.
        /// </summary>
        internal class PaymentMethodButton : ButtonX
        {
            internal int PayMethodId;

            public PaymentMethodButton(int payMethodId)
            {
                PayMethodId = payMethodId;
            }
        }

        /// <summary>
        /// Currency button that carries the iddev code and decimal count from the currency row. It
        /// builds its display format the same way OnAfterRead does for stored lines.
        /// </summary>
        internal class CurrencyButton : ButtonX
        {
            internal string CurrencyCode;
            internal int CurrencyDecimals;
            internal string CurrencyDisplayFormat;

            public CurrencyButton(string currencyCode, int currencyDecimals)
            {
                CurrencyCode = currencyCode;
                CurrencyDecimals = currencyDecimals;
                CurrencyDisplayFormat = "1 " + (currencyDecimals > 0 ? StringPool.GetString(4744) : "") + Api.Replicate("-", currencyDecimals);
            }
        }
    }
}

/*
 * A Windows Forms control for one payment line: a caption, a numeric amount box, an optional
 * currency symbol, and a clear button, tied to one tree node and one PaymentsTouch owner. The
 * constructor fills in the amount and caption. When the owner shows pay-term columns, it takes the
 * currency from its arguments or from the owner's engine defaults. It then rescales the child
 * controls for the host font and moves the amount box to the right of the symbol. Setting an
 * amount, validating the box and clearing the line all make the owner call UpdateAmounts. The
 * meal-voucher popup and the PosDisplayPending flag live on the owner, so all lines share them.
 */
#pragma warning disable 1591

namespace Dialogs2
{
    [global::System.ComponentModel.ToolboxItem(false)]
    internal class PaymentLineControl : global::System.Windows.Forms.UserControl
    {
        /// <summary>
        /// The tree node that hosts this line. The clear button removes this node from its tree.
        /// </summary>
        private DevComponents.AdvTree.Node node;

        private RennoRio.Forms.Billing.BillingObjects.PaymentsTouch
            payments;

        internal int ItemIndex;
        internal int DecimalPlaces;
        private global::System.ComponentModel.IContainer components;
        private RennoRio._BaseClasses.LabelX captionLabel;
        internal RennoRio._BaseClasses.DoubleInputReadOnlyPro amountInput;
        internal RennoRio._BaseClasses.LabelX symbolLabel;

        internal DevComponents.DotNetBar.ButtonX clearButton;
        internal bool allowEdit = true;

        /// <summary>
        /// The default currency code comes from the global parameter map. The constructor or
        /// SetCurrency replaces it.
        /// </summary>
        internal string selectedCode =
            RennoRio.Globals.ParamsMap[
                StringPool.GetString(67324)];

        /// <summary>
        /// Stays 1.0 unless a currency is given. Engine-default currency also resets it to 1.
        /// </summary>
        internal double exchangeRate = 1.0;

        public PaymentLineControl(
            RennoRio.Forms.Billing.BillingObjects.PaymentsTouch paymentsTouch,
            DevComponents.AdvTree.Node treeNode, double amount, string displayFormat, int itemIndex, string caption, string currencyCode, string currencySymbol, double rate, int decimalPlaces, string currencyDisplayFormat)
        {
            this.payments = paymentsTouch;
            this.node = treeNode;
            // payments must be assigned before SetAmount, which calls payments.UpdateAmounts.
            // InitializeComponent must run first because it creates amountInput.
            this.InitializeComponent();
            SetAmount(amount, displayFormat);
            SetItemIndex(itemIndex, caption);
            if (paymentsTouch.HasPayTermColumns)
            {
                symbolLabel.Visible = true;
                // A null currency code means the engine's own currency is used. In that case
                // currencySymbol, rate, decimalPlaces and currencyDisplayFormat are ignored.
                if (currencyCode == null)
                {
                    selectedCode =
                        payments.Engine.PIEDS[StringPool.GetString(33167)].ToString();
                    symbolLabel.Text =
                        payments.Engine.LibDev;
                    exchangeRate = 1d;
                    amountInput.DisplayFormat =
                        payments.Engine.DisplayFormat;
                    DecimalPlaces =
                        payments.Engine.NDec;
                }
                else
                {
                    selectedCode = currencyCode;
                    symbolLabel.Text = currencySymbol;
                    exchangeRate = rate;
                    amountInput.DisplayFormat = currencyDisplayFormat;
                    DecimalPlaces = decimalPlaces;
                }
            }
            // The pixel gap between the symbol label and the amount box. It is scaled with the
            // font below.
            int gap = 10;
            // 8.25 pt is the design font size, and sizes are scaled by font.Size/8.25 and
            // truncated. Example at 12 pt: caption 174x23 becomes 253x33, amount width 160 becomes
            // 232, symbol width 31 becomes 45, and the gap 10 becomes 14.
            if (paymentsTouch.HostFont != null &&
                paymentsTouch.HostFont.Size != 8.25)
            {
                var font = paymentsTouch.HostFont;
                captionLabel.Width =
                    (int) global::System.Math.Truncate(captionLabel.Width * font.Size /
                                        8.25);
                captionLabel.Height =
                    (int) global::System.Math.Truncate(captionLabel.Height *
                                        font.Size / 8.25);
                captionLabel.Font = font;
                amountInput.Width =
                    (int) global::System.Math.Truncate(amountInput.Width * font.Size /
                                        8.25);
                amountInput.Font = font;
                amountInput.Top = captionLabel.Top + captionLabel.Height;
                if (paymentsTouch.HasPayTermColumns)
                {
                    symbolLabel.Width =
                        (int) global::System.Math.Truncate(symbolLabel.Width *
                                            font.Size / 8.25);
                    symbolLabel.Height = amountInput.Height;
                    symbolLabel.Top = amountInput.Top;
                    symbolLabel.Font = font;
                }
                // The width is measured while the amount box is still at its design Left of 15.
                // With the 12 pt example it is 15+232+26+30+9 = 312, so the later shift does not
                // change the control's size.
                this.Size =
                    new System.Drawing.Size(
                        amountInput.Left + amountInput.Width + 26 +
                        clearButton.Width + 9,
                        amountInput.Top + amountInput.Height + 9);
                if (payments.HasPayTermColumns)
                {
                    gap = (int) global::System.Math.Truncate(10f * font.Size / 8.25);
                }
            }
            if (payments.HasPayTermColumns)
            {
                // The symbol sits at the box's old left edge, so the box shrinks and moves right
                // by the symbol width plus the gap. Unscaled: 31+10 = 41, so Left goes from 15 to
                // 56 and Width from 160 to 119.
                amountInput.Width -= symbolLabel.Width + gap;
                amountInput.Left += symbolLabel.Width + gap;
            }
        }

        internal double Amount
        {
            get { return amountInput.Value; }
        }

        /// <summary>
        /// The format is set before the value so the value is displayed in that format. The owner
        /// then recomputes its totals.
        /// </summary>
        internal void SetAmount(double amount,
            string displayFormat)
        {
            amountInput.DisplayFormat = displayFormat;
            amountInput.Value = amount;
            payments.UpdateAmounts();
        }

        internal void SetItemIndex(int itemIndex,
            string caption)
        {
            ItemIndex = itemIndex;
            captionLabel.Text = caption;
        }

        /// <summary>
        /// Changes only the stored currency and its display. It neither reformats the current value
        /// nor calls UpdateAmounts.
        /// </summary>
        internal void SetCurrency(string currencyCode,
            string currencySymbol, int decimalPlaces, string displayFormat, double rate)
        {
            selectedCode = currencyCode;
            symbolLabel.Text = currencySymbol;
            DecimalPlaces = decimalPlaces;
            amountInput.DisplayFormat = displayFormat;
            exchangeRate = rate;
        }

        private void clearButton_Click(object sender,
            global::System.EventArgs e)
        {
            payments.PosDisplayPending = true;
            node.TreeControl.Nodes.Remove(node);
            payments.UpdateAmounts();
        }

        private void amountInput_KeyDown(object sender,
            global::System.Windows.Forms.KeyEventArgs e)
        {
            // Return reformats the value with the line's own display format, then moves to the
            // next line or adds an empty one.
            if (e.KeyCode == global::System.Windows.Forms.Keys.Return)
            {
                SetAmount(amountInput.Value,
                    amountInput.DisplayFormat);
                payments.FocusOrAddEmptyNode();
            }
        }

        internal void FocusAmount()
        {
            // The result of Focus is not used.
            bool focused = amountInput.Focus();
        }

        private void amountInput_Enter(object sender,
            global::System.EventArgs e)
        {
            // The highlight is gray when the owner is read-only and blue otherwise.
            payments.ValidationHighlighter.SetHighlightColor(amountInput, payments.ReadOnly ? DevComponents.DotNetBar.Validator.eHighlightColor.Gray : DevComponents.DotNetBar.Validator.eHighlightColor.Blue);
            payments.PosDisplayPending = true;
            RennoRio.MovableControls.Tools.MovableStatic.ShowTouchKeyboard(amountInput,
                payments.Form);
        }

        private void amountInput_Leave(object sender,
            global::System.EventArgs e)
        {
            payments.ValidationHighlighter.SetHighlightColor(amountInput, DevComponents.DotNetBar.Validator.eHighlightColor.None);
        }

        private void amountInput_Validated(object sender,
            global::System.EventArgs e)
        {
            payments.UpdateAmounts();
        }

        /// <summary>
        /// Fires for a key the numeric box rejects. A space opens the meal-voucher popup.
        /// </summary>
        private void amountInput_KeyPressedRefused(object sender,
            RennoRio._BaseClasses.DoubleInputReadOnlyPro.KeyPressedRefusedEventArgs e)
        {
            if (e.KeyChar == ' ')
            {
                // A live, visible popup is only moved next to this line's box and raised, so its
                // state is kept.
                if (payments.MealVouchersPopup != null && !payments.MealVouchersPopup.IsDisposed &&
                    payments.MealVouchersPopup.Visible)
                {
                    payments.MealVouchersPopup.PositionNearControl(amountInput);
                    payments.MealVouchersPopup.BringToFront();
                    return;
                }
                // Otherwise any existing popup, whether hidden or already disposed, is discarded.
                // A new one is built from this amount, the owner's negated DeltaValue, and this
                // line's display format.
                payments.MealVouchersPopup?.Dispose();
                payments.MealVouchersPopup =
                    new RennoRio.Forms.Billing.BillingClasses.MealVouchersTouchPopup(amountInput.Value,
                        -payments.DeltaValue,
                        amountInput.DisplayFormat);
                payments.MealVouchersPopup.PositionNearControl(amountInput);
                // A new popup is shown on the screen window. One that is already visible is only
                // brought to the front.
                if (!payments.MealVouchersPopup.Visible)
                {
                    payments.MealVouchersPopup.Show(RennoRio.Globals.ScreenWindow);
                    return;
                }
                payments.MealVouchersPopup.BringToFront();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The design layout is 240x58. The symbol label starts hidden at Left 13, over the amount
        /// box's Left of 15, which is why the constructor shifts the box. BeginInit/EndInit and
        /// SuspendLayout/ResumeLayout are paired around the setup.
        /// </summary>
        private void InitializeComponent()
        {
            clearButton = new DevComponents.DotNetBar.ButtonX();
            captionLabel = new RennoRio._BaseClasses.LabelX();
            amountInput = new RennoRio._BaseClasses.DoubleInputReadOnlyPro();
            symbolLabel = new RennoRio._BaseClasses.LabelX();
            ((global::System.ComponentModel.ISupportInitialize) amountInput).BeginInit();
            SuspendLayout();
            // 
            // clearButton
            // 
            clearButton.AccessibleRole = global::System.Windows.Forms.AccessibleRole.PushButton;
            clearButton.Anchor = global::System.Windows.Forms.AnchorStyles.Right;
            clearButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            clearButton.Image =
                ((global::System.Drawing.Image) (Resources2.contextmenu_clear));
            clearButton.Location = new global::System.Drawing.Point(201, 15);
            clearButton.Name = StringPool.GetString(587650);
            clearButton.Size = new global::System.Drawing.Size(30, 30);
            clearButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
            clearButton.TabIndex = 1;
            clearButton.Click += clearButton_Click;
            // 
            // captionLabel
            // 
            captionLabel.BackgroundStyle.Class = "";
            captionLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            captionLabel.Location = new global::System.Drawing.Point(13, 6);
            captionLabel.Name = StringPool.GetString(587669);
            captionLabel.Size = new global::System.Drawing.Size(174, 23);
            captionLabel.TabIndex = 2;
            captionLabel.Text = StringPool.GetString(587669);
            // 
            // amountInput
            // 
            amountInput.Border.Class = StringPool.GetString(9106);
            amountInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            amountInput.Location = new global::System.Drawing.Point(15, 29);
            amountInput.Name = StringPool.GetString(587686);
            amountInput.Size = new global::System.Drawing.Size(160, 20);
            amountInput.TabIndex = 3;
            amountInput.TextAlign = global::System.Windows.Forms.HorizontalAlignment.Right;
            amountInput.KeyPressedRefused += amountInput_KeyPressedRefused;
            amountInput.Enter += amountInput_Enter;
            amountInput.KeyDown += amountInput_KeyDown;
            amountInput.Leave += amountInput_Leave;
            amountInput.Validated += amountInput_Validated;
            // 
            // symbolLabel
            // 
            symbolLabel.BackgroundStyle.Class = "";
            symbolLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            symbolLabel.Location = new global::System.Drawing.Point(13, 29);
            symbolLabel.Name = StringPool.GetString(587721);
            symbolLabel.Size = new global::System.Drawing.Size(31, 20);
            symbolLabel.TabIndex = 4;
            symbolLabel.Text = StringPool.GetString(361432);
            symbolLabel.Visible = false;
            // 
            // PaymentLineControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(symbolLabel);
            Controls.Add(amountInput);
            Controls.Add(captionLabel);
            Controls.Add(clearButton);
            Name = StringPool.GetString(854516);
            Size = new global::System.Drawing.Size(240, 58);
            ((global::System.ComponentModel.ISupportInitialize) amountInput).EndInit();
            ResumeLayout(false);
        }
    }
}

#pragma warning restore 1591

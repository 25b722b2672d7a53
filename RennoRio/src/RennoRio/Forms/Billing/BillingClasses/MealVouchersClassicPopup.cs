/*
 * Values a stack of meal vouchers, showing both how many vouchers would cover the amount due and
 * what the entered count is worth. The constructor, the APayer setter and the ValueChanged events
 * of the face-value and quantity inputs all funnel into updateCount, which reads the stored amount
 * due and decimal count and rewrites both read-only fields. Only the rounded total, not the
 * voucher count, is written back to the linked control when OK is clicked.
 */
#region

using System;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Keyboard;
using MercatorApi;
using RennoRio._BaseClasses;
#endregion

namespace RennoRio.Forms.Billing.BillingClasses {
    /// <summary>
    /// Popup that values a stack of meal vouchers: face value times count gives the total handed
    /// back to the linked input.
    /// </summary>
    public class MealVouchersClassicPopup : PopupForm {
        //==========================================================
        // Private variables
        //==========================================================

        private int _decimals;
        /// <summary>
        /// Feeds only the voucher-count ratio; the total depends on face value and quantity alone.
        /// </summary>
        private double _toPay;
        private System.ComponentModel.IContainer components;

        public MealVouchersClassicPopup(double valeur, double a_payer, string displayFormat) {
            // Stored before the handlers are wired and before the face value is set, so the first
            // count computed uses the given amount due.
            _toPay = a_payer;

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Save size without shadow

            SizeWithoutShadow = mercatorRectangle1.Size;

            // Overrides the designer's Increment of 0 so the up/down buttons step by one voucher.
            quantity.Increment = 1;

            // Decimal count taken from the display format, so the total is rounded to what the
            // field shows.
            _decimals = Api.DecFromDisplayFormat(displayFormat);
            // Face value and total share the caller's format, while the voucher-count field keeps
            // its designer "0.00" format.
            cheque.DisplayFormat = displayFormat;
            reel.DisplayFormat = displayFormat;

            // Setting the face value raises ValueChanged, but updateCount is still called
            // explicitly below.
            cheque.Value = valeur;

            //actualise le nombre de chèques et le montant total.
            updateCount();
        }

        /// <summary>
        /// Montant à payer.
        /// </summary>
        public double APayer {
            // Write-only: changing the amount due recomputes how many vouchers would cover it.
            set {
                _toPay = value;
                updateCount();
            }
        }

        /// <summary>
        /// Recomputes both derived fields from scratch on each call, so it can be run any number of
        /// times and in any order.
        /// </summary>
        private void updateCount() {
            // Comparing at five decimals treats a near-zero face value as zero and avoids dividing
            // by it; the voucher count then shows 0.
            if (Math.Round(cheque.Value, 5) != 0) {
                // Unrounded ratio, e.g. 23.50 due with 8.00 vouchers gives 2.9375, shown as 2.94
                // by the "0.00" format.
                multiply_2.Value = _toPay/cheque.Value;
            }
            else {
                multiply_2.Value = 0;
            }
            // Example: 8.00 times 3 with two decimals gives 24.00.
            reel.Value = Math.Round(cheque.Value*quantity.Value, _decimals);
        }

        private void cheque_ValueChanged(object sender, EventArgs e) {
            updateCount();
        }

        private void q_ValueChanged(object sender, EventArgs e) {
            updateCount();
        }

        /// <summary>
        /// Only the rounded total is copied back, and Hide leaves the form instance undisposed
        /// rather than closing it.
        /// </summary>
        private void ValidateButton_Click(object sender, EventArgs e) {
            ((DoubleInputReadOnlyPro) LinkedControl).Value = reel.Value;
            Hide();
        }

        private void IntegratedInput_Shown(object sender, EventArgs e) {
            // Puts the cursor on the face value each time the popup appears.
            cheque.Focus();
        }

        #region Code généré par le Concepteur

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent() {
            cheque = new BindableDoubleInput();
            mercatorLabelX4 = new TorlevikLabelX();
            mercatorLabelX1 = new TorlevikLabelX();
            quantity = new BindableIntegerInput();
            mercatorLabelX3 = new TorlevikLabelX();
            reel = new BindableDoubleInput();
            buttonOk = new ButtonX();
            mercatorRectangle1 = new MercatorRectangle();
            multiply_2 = new BindableDoubleInput();
            #region BeginInit

            ((System.ComponentModel.ISupportInitialize) (cheque)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (quantity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (reel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (multiply_2)).BeginInit();

            #endregion

            SuspendLayout();

            //===========================================================
            // Cheque input
            //===========================================================

            //
            // cheque
            //
            cheque.Border.Class = "TextBoxBorder";
            cheque.Border.CornerType = eCornerType.Square;
            cheque.Location = new System.Drawing.Point(94, 15);
            cheque.Name = "cheque";
            cheque.Size = new System.Drawing.Size(130, 20);
            cheque.Source = "cheque";
            cheque.TabIndex = 2;
            cheque.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            cheque.ValueChanged += cheque_ValueChanged;
            //
            // mercatorLabelX1
            //
            mercatorLabelX4.BackColor = System.Drawing.Color.White;

            mercatorLabelX4.BackgroundStyle.Class = "";
            mercatorLabelX4.BackgroundStyle.CornerType = eCornerType.Square;
            mercatorLabelX4.Location = new System.Drawing.Point(12, 12);
            mercatorLabelX4.Name = "mercatorLabelX1";
            mercatorLabelX4.Size = new System.Drawing.Size(76, 23);
            mercatorLabelX4.TabIndex = 1;
            mercatorLabelX4.Text = "mercatorLabelX1";
            mercatorLabelX4.Text0 = "";
            mercatorLabelX4.TextAlignment = System.Drawing.StringAlignment.Far;
            mercatorLabelX4.TextE = "mercatorLabelX1";
            mercatorLabelX4.TextN = "mercatorLabelX1";


            //===========================================================
            // How many cheques
            //===========================================================

            //
            // mercatorLabelX2
            //
            mercatorLabelX1.BackColor = System.Drawing.Color.White;

            mercatorLabelX1.BackgroundStyle.Class = "";
            mercatorLabelX1.BackgroundStyle.CornerType = eCornerType.Square;
            mercatorLabelX1.Location = new System.Drawing.Point(12, 42);
            mercatorLabelX1.Name = "mercatorLabelX2";
            mercatorLabelX1.Size = new System.Drawing.Size(76, 23);
            mercatorLabelX1.TabIndex = 3;
            mercatorLabelX1.Text = "mercatorLabelX2";
            mercatorLabelX1.Text0 = "";
            mercatorLabelX1.TextAlignment = System.Drawing.StringAlignment.Far;
            mercatorLabelX1.TextE = "mercatorLabelX2";
            mercatorLabelX1.TextN = "mercatorLabelX2";
            //
            // quantity
            //
            quantity.BackgroundStyle.Class = "TextBoxBorder";
            quantity.BackgroundStyle.CornerType = eCornerType.Square;
            quantity.ButtonFreeText.Shortcut = eShortcut.F2;
            quantity.Increment = 0;
            quantity.Location = new System.Drawing.Point(94, 44);
            quantity.MaxValue = 999;
            quantity.MinValue = 0;
            quantity.Name = "q";
            quantity.ShowUpDown = true;
            quantity.Size = new System.Drawing.Size(47, 20);
            quantity.Source = "qte_chq";
            quantity.TabIndex = 4;
            quantity.ValueChanged += q_ValueChanged;


            //===========================================================
            // Flatten value: mutiply by how many cheques
            //===========================================================

            //
            // mercatorLabelX3
            //
            mercatorLabelX3.BackColor = System.Drawing.Color.White;

            mercatorLabelX3.BackgroundStyle.Class = "";
            mercatorLabelX3.BackgroundStyle.CornerType = eCornerType.Square;
            mercatorLabelX3.Location = new System.Drawing.Point(12, 88);
            mercatorLabelX3.Name = "mercatorLabelX3";
            mercatorLabelX3.Size = new System.Drawing.Size(76, 23);
            mercatorLabelX3.TabIndex = 6;
            mercatorLabelX3.Text = "mercatorLabelX3";
            mercatorLabelX3.Text0 = "";
            mercatorLabelX3.TextAlignment = System.Drawing.StringAlignment.Far;
            mercatorLabelX3.TextE = "mercatorLabelX3";
            mercatorLabelX3.TextN = "mercatorLabelX3";
            //
            // multiply
            //
            reel.Border.Class = "TextBoxBorder";
            reel.Border.CornerType = eCornerType.Square;
            reel.Location = new System.Drawing.Point(94, 91);
            reel.Name = "multiply";
            reel.ReadOnly = true;
            reel.Size = new System.Drawing.Size(130, 20);
            reel.Source = "cheque";
            reel.TabIndex = 7;
            reel.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;

            //===========================================================
            // Validate
            //===========================================================

            //
            // buttonOk
            //
            buttonOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            buttonOk.ColorTable = eButtonColor.BlueWithBackground;
            buttonOk.Location = new System.Drawing.Point(76, 132);
            buttonOk.Name = "buttonOk";
            buttonOk.Size = new System.Drawing.Size(96, 22);
            buttonOk.Style = eDotNetBarStyle.StyleManagerControlled;
            buttonOk.TabIndex = 8;
            buttonOk.Text = "OK";
            buttonOk.Click += ValidateButton_Click;

            // MercatorRectangle
            //
            mercatorRectangle1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) |
                                        System.Windows.Forms.AnchorStyles.Left;
            mercatorRectangle1.BackColor = System.Drawing.Color.White;
            mercatorRectangle1.Location = new System.Drawing.Point(0, 0);
            mercatorRectangle1.Name = "mercatorRectangle1";
            mercatorRectangle1.Size = new System.Drawing.Size(246, 164);
            mercatorRectangle1.TabIndex = 0;
            mercatorRectangle1.Text = "mercatorRectangle1";


            multiply_2.Border.Class = "TextBoxBorder";
            multiply_2.Border.CornerType = eCornerType.Square;
            multiply_2.DisplayFormat = "0.00";
            multiply_2.Location = new System.Drawing.Point(147, 45);
            multiply_2.Name = "multiply";
            multiply_2.ReadOnly = true;
            multiply_2.Size = new System.Drawing.Size(77, 20);
            multiply_2.Source = "cheque";
            multiply_2.TabIndex = 5;
            multiply_2.Text = "bindableDoubleInput1";
            multiply_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;


            //===========================================================
            // Whole thing
            //===========================================================

            AcceptButton = buttonOk;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(246, 164);
            Controls.Add(multiply_2);
            Controls.Add(buttonOk);
            Controls.Add(reel);
            Controls.Add(mercatorLabelX3);
            Controls.Add(quantity);
            Controls.Add(mercatorLabelX1);
            Controls.Add(cheque);
            Controls.Add(mercatorLabelX4);
            Controls.Add(mercatorRectangle1);
            Name = "IntegratedInput";
            Text = "IntegratedInput";
            Shown += IntegratedInput_Shown;
            #region

            ((System.ComponentModel.ISupportInitialize) (cheque)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (quantity)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (reel)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (multiply_2)).EndInit();
            ResumeLayout(false);

            #endregion
        }
        #endregion

        /// <summary>
        /// Contrôles
        /// </summary>

        protected BindableDoubleInput cheque;
        private TorlevikLabelX mercatorLabelX4;
        private TorlevikLabelX mercatorLabelX1;
        /// <summary>
        /// Limited to 0 through 999 by the designer settings.
        /// </summary>
        protected BindableIntegerInput quantity;
        private TorlevikLabelX mercatorLabelX3;
        /// <summary>
        /// Rounded total, rewritten by updateCount and copied to the linked control on OK.
        /// </summary>
        private BindableDoubleInput reel;
        /// <summary>
        /// Shows how many vouchers cover the amount due, left unrounded in its value.
        /// </summary>
        private BindableDoubleInput multiply_2;
        protected ButtonX buttonOk;
        protected MercatorRectangle mercatorRectangle1;
    }
}

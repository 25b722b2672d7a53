/*
 * Touch variant of the meal-voucher popup: the base class is built from the value, amount due and
 * display format, then this subclass restyles the cheque and quantity inputs, moves the OK button
 * and widens the form so that a hidden on-screen keyboard fits beside the input panel.
 */
using DevComponents.DotNetBar.Keyboard;

namespace RennoRio.Forms.Billing.BillingClasses
{
    public class MealVouchersTouchPopup : MealVouchersClassicPopup
    {
        private System.ComponentModel.IContainer components;

        public MealVouchersTouchPopup(
            double valeur,
            double a_payer,
            string displayFormat
            )
            : base(valeur, a_payer, displayFormat)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            //Create the KeyboardControl
            KeyboardControl keyboardControl1 = new KeyboardControl(KbLayoutEnum.LatinLowerCase);
            // At x 245 it sits just past the 246-pixel input rectangle, in the extra width that
            // the 483-pixel client size adds.
            keyboardControl1.Location = new System.Drawing.Point(245, 0);
            keyboardControl1.Visible = false;
            keyboardControl1.Text = "keyboardControl";
            keyboardControl1.IsTopBarVisible = false;
            this.Controls.Add(keyboardControl1);
            // One keyboard instance serves both the cheque and quantity inputs.
            keyboardControl1.AttachTo(cheque);
            keyboardControl1.AttachTo(quantity);
        }

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit dispose, not from a finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            #region Init Begin
            ((System.ComponentModel.ISupportInitialize)(cheque)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(quantity)).BeginInit();

            #endregion

            #region SuspendLayout
            this.SuspendLayout();

            #endregion

            #region Bindable Double Input "Cheque"
            //
            // cheque
            //
            this.cheque.Border.Class = "TextBoxBorder";
            this.cheque.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            #endregion

            #region Bindable Integer Input "quantity"
            //
            // quantity
            //
            this.quantity.BackgroundStyle.Class = "TextBoxBorder";
            this.quantity.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.quantity.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            #endregion

            #region ButtonX "Valider"
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new System.Drawing.Point(76, 209);
            #endregion

            #region  RectangleEx "Rectangle"
            // mercatorRectangle1
            //
            this.mercatorRectangle1.Size = new System.Drawing.Size(246, 250);
            #endregion

            #region Integrated Input
            // 
            // IntegratedInput
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(483, 250);
            this.Name = "TouchIntegratedInput";
            this.Text = "TouchIntegratedInput";
            #endregion

            #region En Fin
            //Layout fin
            ((System.ComponentModel.ISupportInitialize)(this.cheque)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.quantity)).EndInit();
            this.ResumeLayout(false);
            #endregion
        }

        #endregion
    }
}

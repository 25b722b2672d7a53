/*
 * Builds DevExpress-free DotNetBar validation for single controls: factory methods pair a control
 * with a localized message and one of two rule handlers, and the instance wires them into its own
 * SuperValidator and CustomValidator once the control has a parent. The period rule splits masked
 * text at '/' into a number and a year and checks both, with the allowed range for the number
 * picked from a value read off the billing form's PIEDS row. The limit rule compares a double box
 * against the current user's alert quantity. Release tears down everything the attach step
 * created, after which Enabled reads false and ValidateNow passes.
 */
using System;
using System.Windows.Forms;
using MercatorApi;
using RennoRio.Forms.Billing;
using RennoRio.Forms.Sig;
using RennoRio.Forms.Sig.SigClasses;
using RennoRio.MovableControls;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;
using static RennoRio._BaseClasses.DetachableContainer;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar.Validator;
using DevComponents.AdvTree;
namespace RennoRio.Validators
{
    public partial class ControlValidator
    {
        /// <summary>
        /// Uses the same localized "required field" message as the default; ValidatePeriod may
        /// replace it per validation with a different wording.
        /// </summary>
        internal static ControlValidator CreatePeriodValidator(Control c)
        {
            var message = _Divers.Iif_langue(Globals.Langue, "LD_T_CHAMPOBLIGATOIRE", "MS_T_CHAMPOBLIGATOIRE", "ES_T_CHAMPOBLIGATOIRE");
            return new ControlValidator(c, message, ValidatePeriod, 1);
        }

        /// <summary>
        /// day stays -1 unless the billing form's PIEDS row has the pay-method column, so other
        /// forms fall into the 1..12 range below.
        /// </summary>
        private static void ValidatePeriod(object sender, ValidateValueEventArgs e)
        {
            var day = -1;

            if (e.ControlToValidate is MovableMaskedTextBox)
            {
                var mmtb = (MovableMaskedTextBox)e.ControlToValidate;

                if (mmtb.Form is BillingForm)
                {
                    var ff = (BillingForm)mmtb.Form;
                    if (ff.BillingEngine != null)
                    {
                        if (ff.BillingEngine.PIEDS != null)
                        {
                            if (ff.BillingEngine.PIEDS.Table.Columns.Contains(AppParameters._PIEDS_MERCATOR_BILLING_PAY_METHOD))
                            {
                                day = Convert.ToInt32(ff.BillingEngine.PIEDS[AppParameters._PIEDS_MERCATOR_BILLING_PAY_METHOD]);

                                var cValidator = (CustomValidator)sender;

                                // Picks the message before any check runs, so the wording matches
                                // the range applied further down: 9..31 gets the other text.
                                if (day < 9 || day >= 32)
                                    cValidator.ErrorMessage = _Divers.Iif_langue(Globals.Langue, "LD_T_CHAMPOBLIGATOIRE", "MS_T_CHAMPOBLIGATOIRE", "ES_T_CHAMPOBLIGATOIRE");
                                else cValidator.ErrorMessage = _Divers.Iif_langue(Globals.Langue, "LD_T_CHAMPOBLIGATOIREJOUR", "MS_T_CHAMPOBLIGATOIREJOUR", "ES_T_CHAMPOBLIGATOIREJOUR");
                            }
                        }
                    }



                    if (ff.BillingEngine != null)
                    {
                        if (ff.BillingEngine.Type != 6)
                        {
                            // Empty-period text is accepted outright except when the billing
                            // engine's Type is 6, where it goes on to the parsing below.
                            if (mmtb.Text.Trim() == Prod.EmptyPeriodText)
                            {
                                e.IsValid = true;
                                return;
                            }
                        }
                    }
                }
            }





            // Text is split at the first '/': "12/2024" gives the number 12 and the year 2024.
            if (e.ControlToValidate is MaskedTextBoxAdv)
            {
                var weekOfYear = e.ControlToValidate.Text.Substring(0, e.ControlToValidate.Text.IndexOf('/'));
                var year = e.ControlToValidate.Text.Substring(e.ControlToValidate.Text.IndexOf('/') + 1,
                                                                e.ControlToValidate.Text.Length - e.ControlToValidate.Text.IndexOf('/') - 1);


                // A blank side of the separator fails before any parsing is tried.
                if (weekOfYear.Trim() == "" || year.Trim() == "")
                {
                    e.IsValid = false;
                    return;
                }
            
                var month = int.Parse(weekOfYear.Trim());
                int yr = int.Parse(year.Trim());

                if (yr < 1900)
                {
                    e.IsValid = false;
                    return;
                }


                // Ranges by day: -1 or below 9 allows 1..12; 9..31 allows 1..WeeksInYear(yr); 32
                // and above must pass both, e.g. day 40 with "15/2024" fails the 1..12 check.
                if (day >= 9)
                {
                    if (month < 1 || month > MercatorApi.Api.WeeksInYear(yr))
                    {
                        e.IsValid = false;
                        return;
                    }
                }


                if (day < 9 || day >= 32)
                {
                    if (month < 1 || month > 12)
                    {
                        e.IsValid = false;
                        return;
                    }
                }


                e.IsValid = true;

                return;

            }

            // Controls of any other type are never rejected by this rule.
            e.IsValid = true;
        }


        /// <summary>
        /// The message ends with the alert quantity formatted with Globals.PictQ, read once here;
        /// ValidateLimit reads the quantity again on each run.
        /// </summary>
        internal static ControlValidator CreateLimitValidator(Control c)
        {
            var message = _Divers.Iif_langue(Globals.Langue, "LD_T_LACXMDOIT", "MS_T_LACXMDOIT", "ES_T_LACXMDOIT") +
                            "\r\n" +
                            "  " +
                            Api.Transform((Convert.ToDouble(Globals.CurrentUser[Const._US_AutoStockQtyAlert])), Globals.PictQ) + ")"
                            ;
            return new ControlValidator(c, message, ValidateLimit, 1);
        }

        private static void ValidateLimit(object sender, ValidateValueEventArgs e)
        {
            if (e.ControlToValidate is MovableDoubleBox)
            {
                var mtb = (MovableDoubleBox)e.ControlToValidate;
                // Rounding to 5 decimals absorbs tiny excess: 10.000001 against 10 gives 0 and
                // passes, 10.00001 gives 0.00001 and fails.
                e.IsValid = Math.Round(mtb.Value - Convert.ToDouble(Globals.CurrentUser[Const._US_AutoStockQtyAlert]), 5) <= 0;
            }
            else e.IsValid = true;
        }

        /// <summary>
        /// Reads false and ignores writes once Release has nulled the super validator.
        /// </summary>
        public bool Enabled
        {
            get
            {
                if (superValidator == null)
                    return false;
                return superValidator.Enabled;
            }
            set
            {
                if (superValidator != null)
                    superValidator.Enabled = value;
            }
        }

        public bool ValidateBeforeEnterStop
        {
            get { return StopOnEnter; }
        }

        /// <summary>
        /// Returns true without checking when there is no target or after Release has cleared the
        /// custom validator.
        /// </summary>
        public bool ValidateNow()
        {
            if (targetControl == null || customValidator == null) return true;
            return customValidator.Validate(targetControl);
        }
        #region Construct / Dispose

        /// <summary>
        /// Only read by ValidateBeforeEnterStop.
        /// </summary>
        private bool StopOnEnter = false;
        private Control targetControl = null;
        private ValidateValueEventHandler validateValueHandler = null;
        private SuperValidator superValidator = new SuperValidator();
        private CustomValidator customValidator = new CustomValidator();

        private string errorMessage = "";
        /// <summary>
        /// Chooses SetValidator1, 2 or 3 in AttachToParent: 1 or less goes to slot 1, 2 to slot 2,
        /// anything above to slot 3.
        /// </summary>
        private int validatorSlot = 1;
        /// <summary>
        /// ControlValidator
        /// </summary>
        public ControlValidator(Control control, string message, ValidateValueEventHandler validateValueEventHandler, int validatorNum)
        {
            // Values are stored first because AttachToParent reads them, either right away or
            // later from the ParentChanged event.
            targetControl = control;
            errorMessage = message;
            validateValueHandler = validateValueEventHandler;
            validatorSlot = validatorNum;

// ReSharper disable DelegateSubtraction
            if (control.Parent != null)
                AttachToParent(null, null);
            else
                control.ParentChanged += new EventHandler(AttachToParent);
// ReSharper restore DelegateSubtraction
        }


        /// <summary>
        /// Called directly with a null sender or from ParentChanged; it does nothing in design mode
        /// or while the parent is still null.
        /// </summary>
        private void AttachToParent(object sender, EventArgs e)
        {
            if (Globals.DesignModeFlag)
                return;
            if (targetControl.Parent != null)
            {
                // Unhooks only when raised by the event, so the wiring happens once; a change to a
                // null parent leaves the hook in place.
                if (sender != null)
                    targetControl.ParentChanged -= new EventHandler(AttachToParent);
                // The super validator watches the direct parent, while the error provider's
                // container is found by walking up from it below.
                superValidator.ContainerControl = targetControl.Parent;
                superValidator.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
                superValidator.ValidationType = eValidationType.ValidatingEventPerControl;
                superValidator.ErrorProvider = new ErrorProvider();
                // A rectangle with an attachedRectangleId uses its fourth ancestor, or that page
                // flow's containerControl; sub-containers use their own parent the same way.
                if (targetControl.Parent is MovableRectangle && !string.IsNullOrEmpty(((MovableRectangle)targetControl.Parent).attachedRectangleId))
                {
                    if (targetControl.Parent.Parent.Parent.Parent is MovablePageFlow)
                        ((ErrorProvider)superValidator.ErrorProvider).ContainerControl = ((MovablePageFlow)targetControl.Parent.Parent.Parent.Parent).containerControl;
                    else ((ErrorProvider)superValidator.ErrorProvider).ContainerControl = (ContainerControl)targetControl.Parent.Parent.Parent.Parent;
                }
                else if (targetControl.Parent is IDetachableForm)
                {
                    ((ErrorProvider)superValidator.ErrorProvider).ContainerControl = (ContainerControl)((IDetachableForm)targetControl.Parent).VirtualParent;
                }
                else if (targetControl.Parent is ISubContainerForMovableControls)
                {
                    if (targetControl.Parent.Parent is MovablePageFlow)
                        ((ErrorProvider)superValidator.ErrorProvider).ContainerControl = ((MovablePageFlow)targetControl.Parent.Parent).containerControl;
                    else ((ErrorProvider)superValidator.ErrorProvider).ContainerControl = (ContainerControl)targetControl.Parent.Parent;

                }
                else if (targetControl.Parent is TabPage)
                    ((ErrorProvider)superValidator.ErrorProvider).ContainerControl = (ContainerControl)targetControl.Parent.Parent.Parent;
                else if (targetControl.Parent is AdvTree)
                    ((ErrorProvider)superValidator.ErrorProvider).ContainerControl = (ContainerControl)targetControl.Parent.Parent;
                else ((ErrorProvider)superValidator.ErrorProvider).ContainerControl = (ContainerControl)superValidator.ContainerControl;

                // Places the error icon to the left of the control.
                superValidator.ErrorProvider.SetIconAlignment(targetControl, ErrorIconAlignment.MiddleLeft);

                // The handler is added here, not in the constructor, so it only runs once the
                // control is attached.
                customValidator.ErrorMessage = errorMessage;
                customValidator.ValidateValue += validateValueHandler;

                if (validatorSlot <= 1)
                    superValidator.SetValidator1(targetControl, customValidator);
                else if (validatorSlot == 2)
                    superValidator.SetValidator2(targetControl, customValidator);
                else superValidator.SetValidator3(targetControl, customValidator);


                // The highlighter shares the error provider's container, and the custom validator
                // marks failures in red.
                if (superValidator.Highlighter == null)
                {
                    customValidator.HighlightColor = eHighlightColor.Red;
                    superValidator.Highlighter = new Highlighter();
                    superValidator.Highlighter.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
                    superValidator.Highlighter.ContainerControl = (Control)superValidator.ErrorProvider.ContainerControl;
                }
            }



            // In SigForm search mode the rule is switched off through Enabled; this check runs
            // even when no parent was found.
            if (targetControl is IMovableControlWithSource)
            {
                var mc = (IMovableControlWithSource)targetControl;
                if (mc.Form != null)
                {
                    if (mc.Form is SigForm)
                    {
                        if (((SigForm)mc.Form).FormMode == SigFormMode.Search)
                        {
                            Enabled = false;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Dispose the object.
        /// </summary>
        public void Release()
        {
            // Error provider and highlighter are disposed and nulled before the validators that
            // hold them.
            if (superValidator != null)
            {
                if (superValidator.ErrorProvider != null)
                {
                    superValidator.ErrorProvider.Dispose();
                    superValidator.ErrorProvider = null;
                }
            }

            if (superValidator != null)
            {
                if (superValidator.Highlighter != null)
                {
                    superValidator.Highlighter.Dispose();
                    superValidator.Highlighter = null;
                }
            }


            if (customValidator != null)
            {
                customValidator.HighlightColor = eHighlightColor.None;
                // Removes the same handler added in AttachToParent so the disposed validator keeps
                // no reference to it.
                customValidator.ValidateValue -= validateValueHandler;

                customValidator.Enabled = false;
                customValidator.Dispose();
                customValidator = null;
            }

            if (superValidator != null)
            {
                // Nulling the fields afterwards makes Enabled, ValidateNow and a second Release
                // call see an empty instance.
                superValidator.Enabled = false;
                superValidator.Dispose();
                superValidator = null;
            }
        }
        #endregion
    }
}

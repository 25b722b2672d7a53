/*
 * Sets up a newly created movable control from its saved parameter object by copying each readable
 * property of that object's exposer onto the target field or property with the same name, using
 * reflection. While copying, some exposer properties act as filters. Access level and department
 * checks can reject the control outright by returning false, or can mark it read-only. The
 * ExposePermission name is also checked against per-form lists of names that are always read-only.
 * After the loop, the collected read-only state and the original level and department are stored
 * on the target, and the control is bound to Form.DataSource. Type-specific settings such as text
 * length, display formats and rectangle attachment are applied last, and the static Form decides
 * which lists, field catalogues and data source are used.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dialogs2;
using RennoRio.Forms.Booking;
using RennoRio.Forms.Sig.SigObjects;
using RennoRio.MovableControls.Interfaces;

namespace RennoRio.MovableControls.Tools
{
    internal static partial class MovableStatic
    {
        /// <summary>
        /// Returns true once the target is set up, or false when a MinLevel or UserDepartment rule
        /// says the control must not appear at all. dr is read only for its XTYPE value, on
        /// data-bound controls. Properties copied before a rejecting property stay set on the
        /// target.
        /// </summary>
        internal static bool CopyPropertiesFromExposer(IMovableControlParam source0, IMovableControl target, DataRow dr)
        {
            // Collects every reason to make the control read-only. It is applied only after the
            // loop, and only to targets implementing IMovableControlReadOnlyReadOnlyOri.
            bool ReadOnly = false;
            // True when Form is a SigForm in any mode other than Normal. It then turns off the
            // module-wide expose check and the Level2 and Department2 read-only rules, but
            // MinLevel and UserDepartment can still reject the control.
            var ExposeProtection = false;
            // Null for targets that cannot hold a read-only flag or an original level and
            // department; each later use is guarded by a null check.
            var rocr = target as IMovableControlReadOnlyReadOnlyOri;
            var form = Form as Forms.Sig.SigForm;
            if (form != null)
            {
                if (form.Mode != Forms.Sig.SigClasses.SigFormMode.Normal)
                {
                    ExposeProtection = true;
                }
            }
            bool ProtectedField;
            // Module-wide permission check: the current user's row may carry a boolean column
            // named after the SigForm's module plus "_ExposeOk". When that column is absent, this
            // check restricts nothing.
            if ((Form is Forms.Sig.SigForm) && (rocr != null) && !ExposeProtection)
            {
                var f = (Forms.Sig.SigForm)Form;
                var fn = f.SigData.Module + @"_ExposeOk";
                if ((Globals.CurrentUser.Table.Columns.Contains(fn)))
                {
                    // Example: for module M, a column "M_ExposeOk" holding false makes
                    // ProtectedField true and so ReadOnly true. A true value leaves ReadOnly
                    // unchanged.
                    ProtectedField = !Convert.ToBoolean(Globals.CurrentUser[fn]);
                    if (ProtectedField)
                        ReadOnly = true;
                }
            }

            // Stays empty unless the exposer has an ExposePermission property. While empty, the
            // data binding for IMovableControlWithSource targets and the MaxLength lookups below
            // are skipped.
            string ExposeFieldName = "";
            // Each parameter class keeps its own exposer field, so the concrete type is tested one
            // at a time. Any other parameter type throws ApplicationException before anything is
            // copied.
            object ex;
            if (source0 is MovableButtonParam)
            {
                ex = ((MovableButtonParam)source0).exposer;
            }
            else if (source0 is MovableCheckBoxParam)
            {
                ex = ((MovableCheckBoxParam)source0).exposer;
            }
            else if (source0 is MovableExpressionParam)
            {
                ex = ((MovableExpressionParam)source0).exposer;
            }
            else if (source0 is MovableComboBoxParam)
            {
                ex = ((MovableComboBoxParam)source0).exposer;
            }
            else if (source0 is MovableGridParam)
            {
                ex = ((MovableGridParam)source0).exposer;
            }
            else if (source0 is MovableGroupBoxParam)
            {
                ex = ((MovableGroupBoxParam)source0).exposer;
            }
            else if (source0 is MovableDetachableParam)
            {
                ex = ((MovableDetachableParam)source0).exposer;
            }
            else if (source0 is MovableHtmlBoxParam)
            {
                ex = ((MovableHtmlBoxParam)source0).exposer;
            }
            else if (source0 is MovableInlineBrowserParam)
            {
                ex = ((MovableInlineBrowserParam)source0).exposer;
            }
            else if (source0 is MovableLabelParam)
            {
                ex = ((MovableLabelParam)source0).exposer;
            }
            else if (source0 is MovableLineParam)
            {
                ex = ((MovableLineParam)source0).exposer;
            }
            else if (source0 is MovableObjectParam)
            {
                ex = ((MovableObjectParam)source0).exposer;
            }
            else if (source0 is MovablePictureBoxParam)
            {
                ex = ((MovablePictureBoxParam)source0).exposer;
            }
            else if (source0 is MovableRatingStarsParam)
            {
                ex = ((MovableRatingStarsParam)source0).exposer;
            }
            else if (source0 is MovableRectangleParam)
            {
                ex = ((MovableRectangleParam)source0).exposer;
            }
            else if (source0 is MovableTextBoxParam)
            {
                ex = ((MovableTextBoxParam)source0).exposer;
            }
            else
                throw new ApplicationException("no suitable exposer");
            // Filled in from Level2 and Department2 while copying. The values -1 and null mean the
            // exposer had no such property, and then the target's original values are left as they
            // are.
            string targetDepartment = null;
            int targetLevel = -1;
            // Every instance property of the exposer, public or not, is read and then used as a
            // filter, skipped, or copied by name onto the target.
            foreach (PropertyInfo ip in ex.GetType().GetProperties(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance))
            {
                MethodInfo gm = ip.GetGetMethod();
                string propertyName = ip.Name;
                object propertyValue = gm.Invoke(ex, null);

                // filtrage
                if (propertyName == "MinLevel")
                {
                    // MinLevel is a hard limit: when the user's "0_VISibleNiv" value is below it,
                    // the whole control is rejected. Otherwise it only acts as a filter and is
                    // never copied to the target.
                    if (Convert.ToInt32(Globals.CurrentUser["0_VISibleNiv"]) < Convert.ToInt32(propertyValue))
                        return false;
                    continue;
                }
                else if (propertyName == "Level2")
                {
                    // Recorded before the comparison, so the target's original level is kept even
                    // when the control ends up read-only.
                    targetLevel = Convert.ToInt32(propertyValue);
                    // Example: a user level of 3 against a Level2 of 5 makes the control read-only
                    // and skips copying Level2. With level 5 or above, or under ExposeProtection,
                    // execution falls through and Level2 is copied like any other property.
                    if ((Convert.ToInt32(Globals.CurrentUser["0_VISibleNiv"]) < targetLevel) && !ExposeProtection)
                    {
                        ReadOnly = true;
                        continue;
                    }
                }
                else if (propertyName == "UserDepartment")
                {
                    // UserDepartment rejects the control when IsDeptVisible says the user's
                    // department "pse_pkdpt" may not see it. The value itself is never copied.
                    if (!(MercatorController.General.IsDeptVisible(Globals.CurrentUser["pse_pkdpt"].ToString(), propertyValue.ToString())))
                        return false;
                    continue;
                }
                else if (propertyName == "Department2")
                {
                    targetDepartment = propertyValue.ToString();
                    // Follows the same pattern as Level2: a department the user cannot see makes
                    // the control read-only and skips the copy, while a visible one is copied
                    // through.
                    if ((!(MercatorController.General.IsDeptVisible(Globals.CurrentUser["pse_pkdpt"].ToString(), targetDepartment)) && (!ExposeProtection)))
                    {
                        ReadOnly = true;
                        continue;
                    }
                }
                else if (propertyName.StartsWith("DisplayValue"))
                {
                    // Only names with exactly two characters after "DisplayValue" are treated as
                    // language variants. The one matching Globals.Langue is copied into the
                    // target's plain DisplayValue and the others are dropped. For example, with
                    // Globals.Langue set to "AB", DisplayValueAB fills DisplayValue and
                    // DisplayValueCD is skipped. Other DisplayValue names are copied unchanged.
                    if (propertyName.Length == "DisplayValue".Length + 2)
                    {
                        if (propertyName == ("DisplayValue" + Globals.Langue))
                        {
                            propertyName = "DisplayValue";
                        }
                        else
                            continue;
                    }
                }
                else if (propertyName == "ExposePermission")
                {
                    // Upper-cased so that every comparison below, and the later column and
                    // field-list lookups, use the upper-case name. Each form type has its own list
                    // of names forced to read-only, and these checks only ever set ReadOnly, never
                    // clear it. Afterwards the property itself is still copied to the target with
                    // its original case.
                    ExposeFieldName = propertyValue.ToString().ToUpper();
                    if (Form is Forms.Sig.SigForm)
                    {
                        // On a SigForm, a fixed set of suffixes, currency codes, "NEW" and pooled
                        // names makes the control read-only.
                        if ((ExposeFieldName.Length == 4 && ExposeFieldName.EndsWith("_OFF")) ||
                            (ExposeFieldName.Length == 9 && ExposeFieldName.EndsWith("_READONLY")) ||
                            (ExposeFieldName.Length == 10 && ExposeFieldName.EndsWith("_PROTECTED")) ||
                            (ExposeFieldName.Length == 8 && ExposeFieldName.EndsWith("_DEPOSIT")) ||
                            ExposeFieldName == "NEW" ||
                            ExposeFieldName == "CHF" ||
                            ExposeFieldName == "EUR" ||
                            ExposeFieldName == "USD" ||
                            ExposeFieldName == "CAD" ||
                            ExposeFieldName == "GBP" ||
                            ExposeFieldName == StringPool.GetString(527126) ||
                            ExposeFieldName.StartsWith(StringPool.GetString(1518939)) ||
                            ExposeFieldName.StartsWith(StringPool.GetString(1518865)))
                            ReadOnly = true;
                    }
                    if (Form is BookingForm)
                    {
                        // On booking forms, BPRICE and BOOK are read-only only when Form.Smodule
                        // does not start with "H". IDPROJET and IDSSPROJET are read-only only when
                        // the "XT1D" parameter equals "QT".
                        if (ExposeFieldName == StringPool.GetString(307326) ||
                            (ExposeFieldName == "BPRICE" && !Form.Smodule.StartsWith("H")) ||
                            (ExposeFieldName == "BOOK" && !Form.Smodule.StartsWith("H")) ||
                            ExposeFieldName == StringPool.GetString(150263) ||
                            ExposeFieldName == StringPool.GetString(150284) ||
                            ExposeFieldName == StringPool.GetString(84219) ||
                            ExposeFieldName == StringPool.GetString(72334) ||
                            ExposeFieldName == StringPool.GetString(25961) ||
                            ExposeFieldName == StringPool.GetString(308258) ||
                            (Globals.ParamsMap["XT1D"] == "QT" && ExposeFieldName == "IDPROJET") ||
                            (Globals.ParamsMap["XT1D"] == "QT" && ExposeFieldName == "IDSSPROJET") ||
                            ExposeFieldName.StartsWith(StringPool.GetString(954093)) ||
                            ExposeFieldName == StringPool.GetString(94161) ||
                            ExposeFieldName == StringPool.GetString(94174) ||
                            ExposeFieldName == StringPool.GetString(94189) ||
                            ExposeFieldName == StringPool.GetString(69816) ||
                            ExposeFieldName == StringPool.GetString(60642) ||
                            ExposeFieldName == StringPool.GetString(151525) ||
                            ExposeFieldName == StringPool.GetString(151561) ||
                            ExposeFieldName == StringPool.GetString(151540)
                            )
                            ReadOnly = true;
                    }
                    if (Form is Forms.Billing.BillingForm)
                    {
                        // Billing forms lock BPRICE, BOOK, IDPROJET and IDSSPROJET
                        // unconditionally. One pooled name is locked only when the billing form's
                        // Type is not 5.
                        if (ExposeFieldName == StringPool.GetString(307326) ||
                            ExposeFieldName == "BPRICE" ||
                            ExposeFieldName == "BOOK" ||
                            ExposeFieldName == StringPool.GetString(150263) ||
                            ExposeFieldName == StringPool.GetString(150284) ||
                            ExposeFieldName == StringPool.GetString(84219) ||
                            ExposeFieldName == StringPool.GetString(148878) ||
                            ExposeFieldName == StringPool.GetString(148901) ||
                            ExposeFieldName == StringPool.GetString(148924) ||
                            (((Forms.Billing.BillingForm)Form).Type != 5 && ExposeFieldName == StringPool.GetString(138728)) ||
                            ExposeFieldName == StringPool.GetString(138715) ||
                            ExposeFieldName == StringPool.GetString(138862) ||
                            ExposeFieldName == StringPool.GetString(138841) ||
                            ExposeFieldName == "IDPROJET" ||
                            ExposeFieldName == "IDSSPROJET" ||
                            ExposeFieldName == StringPool.GetString(135839) ||
                            ExposeFieldName == StringPool.GetString(135869) ||
                            ExposeFieldName == StringPool.GetString(265371) ||
                            ExposeFieldName == StringPool.GetString(265329) ||
                            ExposeFieldName == StringPool.GetString(308258) ||
                            ExposeFieldName == StringPool.GetString(308213) ||
                            ExposeFieldName == StringPool.GetString(69816) ||
                            ExposeFieldName.StartsWith(StringPool.GetString(1853811)) ||
                            ExposeFieldName.StartsWith(StringPool.GetString(1853830)) ||
                            ExposeFieldName.StartsWith(StringPool.GetString(1853849)) ||
                            ExposeFieldName.StartsWith(StringPool.GetString(1853864)) ||
                            ExposeFieldName.StartsWith(StringPool.GetString(1853883)) ||
                            ExposeFieldName.StartsWith(StringPool.GetString(1853900)) ||
                            ExposeFieldName.StartsWith(StringPool.GetString(954093)) ||
                            ExposeFieldName == StringPool.GetString(138651) ||
                            ExposeFieldName == StringPool.GetString(138679) ||
                            ExposeFieldName == StringPool.GetString(138694) ||
                            ExposeFieldName == StringPool.GetString(33219) ||
                            ExposeFieldName == StringPool.GetString(94174) ||
                            ExposeFieldName == StringPool.GetString(94189) ||
                            ExposeFieldName == StringPool.GetString(69816)
                            )
                            ReadOnly = true;
                    }
                    // Transfer and inventory forms check the same five names.
                    if (Form is Forms.Transfer.TransferForm)
                    {
                        if (ExposeFieldName == StringPool.GetString(286789) ||
                            ExposeFieldName == StringPool.GetString(294715) ||
                            ExposeFieldName == StringPool.GetString(94189) ||
                            ExposeFieldName == StringPool.GetString(69816) ||
                            ExposeFieldName == StringPool.GetString(308213))
                            ReadOnly = true;
                    }
                    if (Form is Forms.Inventory.InventoryForm)
                    {
                        if (ExposeFieldName == StringPool.GetString(286789) ||
                            ExposeFieldName == StringPool.GetString(294715) ||
                            ExposeFieldName == StringPool.GetString(94189) ||
                            ExposeFieldName == StringPool.GetString(69816) ||
                            ExposeFieldName == StringPool.GetString(308213))
                            ReadOnly = true;
                    }
                    // On an ActionForm, five pooled names make the control read-only.
                    if (Form is Forms.Action.ActionForm)
                    {
                        if (ExposeFieldName == StringPool.GetString(115209) ||
                            ExposeFieldName == StringPool.GetString(988972) ||
                            ExposeFieldName == StringPool.GetString(717692) ||
                            ExposeFieldName == StringPool.GetString(717671) ||
                            ExposeFieldName == StringPool.GetString(717658))
                        {
                            ReadOnly = true;
                        }
                    }
                }
                else if (propertyName == "exposer" && source0 is MovableObjectParam)
                {
                    // For object parameters, a property named "exposer" is skipped and never
                    // copied.
                    continue;
                }
                else if (propertyName == "exposer" && source0 is MovableComboBoxParam && target is MovableComboBox)
                {
                    // For combo boxes, the value of the property named "exposer" is cast to Font
                    // and applied, and the item height is then scaled from a base of 14 at 8.25
                    // points. Example: a size of 12 gives Math.Round(14 * 12 / 8.25) =
                    // Math.Round(20.36) = 20.
                    Font font = (Font)propertyValue;
                    MovableComboBox mc = (MovableComboBox)target;
                    mc.Font = font;
                    // At exactly 8.25 points the item height is left as it was.
                    if (font.Size == 8.25)
                        continue;
                    mc.ItemHeight = Convert.ToInt32(Math.Round(14 * font.Size / 8.25));
                    continue;
                }
                // Copy by name: a public field on the target takes precedence over a property of
                // the same name. A name matching neither is silently ignored.
                FieldInfo fi2 = target.GetType().GetField(propertyName);
                if (fi2 != null)
                {
                    fi2.SetValue(target, propertyValue);
                    continue;
                }
                // The property is looked up again to get its public setter. The setter receives
                // the exposer value as it is, with no conversion, so the two types must be
                // compatible.
                PropertyInfo pi2 = target.GetType().GetProperty(propertyName);
                if (pi2 != null)
                {
                    MethodInfo mi = target.GetType().GetProperty(propertyName).GetSetMethod();
                    mi.Invoke(target, new object[] { propertyValue });
                }
            }//foreach (exposer)

            // Stores the Level2 and Department2 values that were seen, but only when the exposer
            // actually had them.
            if (rocr != null)
            {
                if (targetLevel > -1)
                    rocr.Niveau2Ori = targetLevel;
            }
            if (rocr != null)
            {
                if (targetDepartment != null)
                    rocr.Dept2Ori = targetDepartment;
            }
            // Setting ReadOnlyOri as well keeps a record of the read-only state derived here.
            // Targets without the interface are not made read-only by any of these rules.
            if (ReadOnly)
            {
                if (rocr != null)
                {
                    rocr.ReadOnly = true;
                    rocr.ReadOnlyOri = true;
                }
            }
            // Binding comes after the read-only state is settled, because that state decides the
            // update mode.
            if (target is IMovableControlWithSource && ExposeFieldName != "")
            {
                var mc = (IMovableControlWithSource)target;
                // Xtype comes from the XTYPE column of dr; a null dr or a missing column makes
                // this line fail.
                mc.Xtype = Convert.ToInt32(dr["XTYPE"]);
                DataSourceUpdateMode dsum = DataSourceUpdateMode.OnValidation;
                // A read-only column in Form.DataSource also makes the control read-only, even
                // when no rule above did.
                if (Form.DataSource.Columns.Contains(ExposeFieldName))
                {
                    if (Form.DataSource.Columns[ExposeFieldName].ReadOnly)
                        mc.ReadOnly = true;
                }
                // Read-only controls bind with DataSourceUpdateMode.Never, so values are shown but
                // never written back. Other controls push their changes on validation.
                if (mc.ReadOnly)
                    dsum = DataSourceUpdateMode.Never;
                // No binding is made when the data source lacks the column, although Xtype and
                // possibly ReadOnly have already been set.
                if (Form.DataSource.Columns.Contains(ExposeFieldName))
                    mc.MakeDataBindings(Form.DataSource, dsum);
            }
            else if (target is Tarif)
            {
                // Tarif and TarifQ are reached only when the first branch did not apply. They bind
                // to Form.DataSource without any column check, and their own ReadOnly chooses the
                // update mode.
                var mct = (Tarif)target;
                var dsum = DataSourceUpdateMode.OnValidation;
                if (mct.ReadOnly)
                    dsum = DataSourceUpdateMode.Never;
                mct.MakeDataBindings(Form.DataSource, dsum);

            }
            else if (target is TarifQ)
            {
                var mct = (TarifQ)target;
                var dsum = DataSourceUpdateMode.OnValidation;
                if (mct.ReadOnly)
                    dsum = DataSourceUpdateMode.Never;
                mct.MakeDataBindings(Form.DataSource, dsum);

            }

            // Multiline text boxes get both scroll bars. MaxLength is then taken from the field
            // length in the catalogue that matches the form type, when the exposed name is listed
            // there; otherwise MaxLength is left unchanged.
            if (target is MovableTextBox)
            {
                var mc = (MovableTextBox)target;
                if (mc.Multiline)
                {
                    mc.ScrollBars = ScrollBars.Both;
                }
                if (Form is Forms.Sig.SigForm)
                {
                    var sigForm = ((Forms.Sig.SigForm)Form).SigData;
                    if (!String.IsNullOrEmpty(ExposeFieldName))
                    {
                        if (sigForm.FieldList.ContainsKey(ExposeFieldName))
                            mc.MaxLength = sigForm.FieldList[ExposeFieldName].Length;
                    }
                }
                else if (Form is BookingForm)
                {
                    if (!String.IsNullOrEmpty(ExposeFieldName))
                    {
                        if (Globals.EngineCptaInstance.FieldListPieds.ContainsKey(ExposeFieldName))
                            mc.MaxLength = Globals.EngineCptaInstance.FieldListPieds[ExposeFieldName].Length;
                    }
                }
                else if (Form is RennoRio.Forms.Transfer.TransferForm ||
                    Form is RennoRio.Forms.Inventory.InventoryForm)
                {
                    if (!String.IsNullOrEmpty(ExposeFieldName))
                    {
                        if (Globals.EngineDiverseInstance.FieldListPieds.ContainsKey(ExposeFieldName))
                            mc.MaxLength = Globals.EngineDiverseInstance.FieldListPieds[ExposeFieldName].Length;
                    }

                }
                else if (Form is RennoRio.Forms.Billing.BillingForm)
                {
                    // Billing forms choose their catalogue by module prefix, either "F" or
                    // "CPTXT". Any other prefix sets no length.
                    if (Form.Smodule.StartsWith("F"))
                    {
                        if (!String.IsNullOrEmpty(ExposeFieldName))
                        {
                            if (Globals.EngineBillingVInstance.FieldListPieds.ContainsKey(ExposeFieldName))
                                mc.MaxLength = Globals.EngineBillingVInstance.FieldListPieds[ExposeFieldName].Length;
                        }
                    }
                    else if (Form.Smodule.StartsWith("CPTXT"))
                    {
                        if (!String.IsNullOrEmpty(ExposeFieldName))
                        {
                            if (Globals.EngineBillingAInstance.FieldListPieds.ContainsKey(ExposeFieldName))
                                mc.MaxLength = Globals.EngineBillingAInstance.FieldListPieds[ExposeFieldName].Length;
                        }
                    }
                }
                else if (Form is RennoRio.Forms.Action.ActionForm)
                {
                    if (!String.IsNullOrEmpty(ExposeFieldName))
                    {
                        if (Globals.EngineCrmInstance.FieldListActions.ContainsKey(ExposeFieldName))
                            mc.MaxLength = Globals.EngineCrmInstance.FieldListActions[ExposeFieldName].Length;
                    }
                }
            }
            // Type-specific copies follow. Each one runs only when the parameter type and target
            // type match, and otherwise nothing happens.
            if (source0 is MovableExpressionParam && target is MovableExpression)
            {
                (((MovableExpression)target).TextAlign) = ((MovableExpressionParam)source0).TextAlign;

            }
            if (source0 is MovableCheckBoxParam && target is MovableCheckBox)
            {
                ((MovableCheckBox)target).TextColor = ((MovableCheckBoxParam)source0).TextColor;
            }
            if (source0 is MovableRectangleParam && target is ISubContainerForMovableControls)
            {
                ((ISubContainerForMovableControls)target).DelIfOnlyLabels = ((MovableRectangleParam)source0).delIfOnlyLabels;
            }
            // Masks starting with "#" are symbolic names that map to global picture formats, and
            // each is honoured only under its condition. For example, "#CURRP" becomes
            // Globals.PictP only when ApplicationKind is not MNONE; otherwise the text "#CURRP"
            // itself becomes DisplayFormat. An empty mask keeps the existing format.
            if (source0 is MovableTextBoxParam && target is MovableDoubleBox)
            {
                if (((MovableTextBoxParam)source0).InputMask != "")
                {
                    var InputStr = ((MovableTextBoxParam)source0).InputMask;
                    if (InputStr == "#ENM")
                        ((MovableDoubleBox)target).DisplayFormat = Globals.PictBase;
                    else if (Globals.ApplicationKind != MercatorAppl.MNONE && (InputStr == "#CURRQT"))
                        ((MovableDoubleBox)target).DisplayFormat = Globals.PictQ;
                    else if (Globals.ApplicationKind != MercatorAppl.MNONE && (InputStr == "#CURRP"))
                        ((MovableDoubleBox)target).DisplayFormat = Globals.PictP;
                    else if (Globals.MercatorComptaAvailable && (InputStr == "#CURRCOMPTA"))
                        ((MovableDoubleBox)target).DisplayFormat = Globals.PictCpta;
                    else if (Globals.MercatorComptaAvailable && (InputStr == "#CURRCOMPTADC"))
                        ((MovableDoubleBox)target).DisplayFormat = Globals.PictCptaDC;
                    else
                        ((MovableDoubleBox)target).DisplayFormat = InputStr;
                }
            }
            // Integer boxes take the mask as it is, with no symbolic names.
            if (source0 is MovableTextBoxParam && target is MovableIntegerBox)
            {
                if (((MovableTextBoxParam)source0).InputMask != "")
                    ((MovableIntegerBox)target).DisplayFormat = ((MovableTextBoxParam)source0).InputMask;
            }
            // Carries over the attached rectangle id and orientation so the rectangle keeps its
            // attachment.
            if (source0 is MovableRectangleParam && target is MovableRectangle)
            {
                ((MovableRectangle)target).attachedRectangleId = ((MovableRectangleParam)source0).attachedRectangleId;
                ((MovableRectangle)target).attachOrientation = ((MovableRectangleParam)source0).attachOrientation;
            }

            // Reached only when no MinLevel or UserDepartment check rejected the control.
            return true;
        }


    }
}

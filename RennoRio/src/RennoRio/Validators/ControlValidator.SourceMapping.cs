/*
 * Chooses and sets up the validator for a bound form control, based on its source string, the
 * downKey flag and sometimes the control type, input mask, owning form or global parameters.
 * CreateValidator runs a fixed sequence of tests and returns the first validator that matches.
 * Before returning, it often adjusts the text box: it may show the custom button, place a target
 * label beside the box, force uppercase or hook TextChanged, ButtonCustomClick and KeyDown. The
 * static handlers below then act while the user edits, and DetachHandlers removes the search
 * wiring when the box is disposed.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;

using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

using MercatorController;

using RennoRio.MovableControls;

using RennoRio.Sig;
using RennoRio.Forms.Sig.SigClasses;
using RennoRio._BaseClasses;
using TextBoxX = DevComponents.DotNetBar.Controls.TextBoxX;

namespace RennoRio.Validators
{
    public partial class ControlValidator
    {
        /// <summary>
        /// Rule order matters because the first match wins. With downKey true, only the "/_sigS"
        /// group and the module test at the end can return a validator; every other branch requires
        /// downKey to be false. If nothing matches, the result is null.
        /// </summary>
        internal static ControlValidator CreateValidator(Control control, string value, bool downKey)
        {
            if (control is MovableTextBox)
            {
                // A 9-character value ending in the 5-character suffix "    ." leaves a
                // 4-character prefix. This branch returns ValidatorNumTva whether or not the
                // companion column exists.
                if (value.Length == 9
                    && value.EndsWith("    .")
                    && (downKey == false))
                {
                    MovableTextBox _TextBox = (MovableTextBox)control;
                    
                    // Se for um campo anexo com bool
                    if(_TextBox.Form.DataSource.Columns.Contains(_TextBox.Source.Replace("    .", "Anexo")))
                    {
                        // The companion column is named by replacing the suffix with "Anexo". The
                        // attach button is only wired when that column exists and holds bool.
                        if(_TextBox.Form.DataSource.Columns[_TextBox.Source.Replace("    .", "Anexo")].DataType == typeof(bool))
                        {
                            using(Stream _Stream =
                            Assembly.GetExecutingAssembly().GetManifestResourceStream("RennoRio.Forms.Image.arquivo.png"))
                            {
                                // The image is copied into a new Bitmap so that both the stream
                                // and the decoded image can be disposed while the button keeps a
                                // usable copy.
                                using (Image img = Image.FromStream(_Stream)) _TextBox.ButtonCustom.Image = new Bitmap(img);
                            }
                            
                            _TextBox.ButtonCustom.Visible = true;

                            // Ctrl+Enter becomes the button's shortcut, so the keyboard gives the
                            // same toggle as a click.
                            _TextBox.ButtonCustom.Shortcut = (eShortcut)(Keys.Control | Keys.Enter);

                            // This subscribes once per call, so calling it again on the same box
                            // adds another handler.
                            _TextBox.ButtonCustomClick += ToggleBooleanCell;
                        }
                    }

                    
                    return ValidatorNumTva(control);
                }
            }

            // An 8-character value ending in "(som)" has a 3-character prefix. The "(alt)" rule
            // below works the same way with a 5-character prefix in a 10-character value.
            if (value.Length == 8
                && value.EndsWith("(som)")
                && (downKey == false))
            {
                return CreateComboBoxValidator(control);
            }

            if (value.Length == 10
                && value.EndsWith("(alt)")
                && (downKey == false))
            {
                return CreateVatRateValidator(control);
            }

            // This rule also requires Globals.MultiDossiersTable to be loaded. Controls that are
            // not MovableTextBox still get the message validator, just without the label setup.
            if (value.Length == 9
                && value.EndsWith("(true)")
                && Globals.MultiDossiersTable != null
                && (downKey == false))
            {
                if (control is MovableTextBox)
                {
                    MovableTextBox _TextBox = (MovableTextBox)control;
                    // The custom button is hidden and its shortcut cleared here, so the box relies
                    // only on the label placed beside it.
                    _TextBox.ButtonCustom.Visible = false;
                    _TextBox.ButtonCustom.Shortcut = eShortcut.None;

                    _TextBox.labelTargetSig = new LabelTargetSig(_TextBox);
                    // The label sits 10 pixels right of the box and 2 pixels below its top. For a
                    // box with Left 100 and Width 150, the label's X is 260.
                    _TextBox.labelTargetSig.Location = new Point(
                                _TextBox.Left + _TextBox.Width + 10,
                                _TextBox.Top + 2);

                    _TextBox.labelTargetSig.TargetSig = _SigEnum._none;

                    _TextBox.labelTargetSig.UpdateContent();

                    // The label is added to the box's parent so that it lays out next to the box,
                    // not inside it.
                    _TextBox.Parent.Controls.Add(_TextBox.labelTargetSig);

                    _TextBox.CharacterCasing = CharacterCasing.Upper;
                }

                return CreateMessageValidator(control);
            }



            // The "-sco"/"-rsc" rule only applies when the "sco" parameter exists and equals
            // "DEMO" exactly. Otherwise evaluation continues to the later rules.
            if (value.Length == 9 && (downKey == false))
            {
                if (value.EndsWith("-sco")
                    || value.EndsWith("-rsc"))
                {
                    if (Globals.ParamsMap.ContainsKey("sco"))
                    {
                        if (Globals.ParamsMap["sco"] == "DEMO")
                        {
                            return CreateStartsWithValidator(control);
                        }
                    }
                }
            }

            if (value.Length == 6
                && (downKey == false)
                && value.StartsWith("scen03"))
            {
                if (Globals.ParamsMap.ContainsKey("_CenarioPadrao"))
                {
                    // Length 6 together with the "scen03" prefix means the value is exactly
                    // "scen03", so Substring(5, 1) is "3". The rule fires only when
                    // "_CenarioPadrao" is "3".
                    if (Globals.ParamsMap["_CenarioPadrao"] == value.Substring(5, 1))
                    {
                        return CreateEan13Validator(control);
                    }
                }
            }

            // These four names get the lookup validator only on a normal call. With downKey true,
            // evaluation continues to the later rules.
            if (value == "/_sig"
                || value == "/_remetente"
                || value == "/_sig1" 
                || value == "/_sig2"
                )
            {
                if (downKey == false)
                {
                    return CreateLookupValidator(control);
                }
            }

            // This group ignores downKey. When Globals.ExternalGenTable is null, it falls through
            // to the rules below instead of returning.
            if (value == "/_sigS"
                || value == "/_remetenteS"
                || value == "/_sig1S"
                || value == "/_sig2S"
                )
            {
                if (Globals.ExternalGenTable != null)
                {
                    if (control is MovableTextBox)
                    {
                        MovableTextBox _TextBox = (MovableTextBox)control;
                        _TextBox.ButtonCustom.Visible = true;
                        // The button is shown but disabled, so it appears without starting any
                        // action.
                        _TextBox.ButtonCustom.Enabled = false;

                        _TextBox.labelTargetSig = new LabelTargetSig(_TextBox);
                        _TextBox.labelTargetSig.Location = new Point(
                                _TextBox.Left + _TextBox.Width + 10,
                                _TextBox.Top + 2);

                        _TextBox.labelTargetSig.TargetSig = _SigEnum._none;

                        _TextBox.labelTargetSig.UpdateContent();

                        _TextBox.Parent.Controls.Add(_TextBox.labelTargetSig);
                    }

                    return CreateEmailValidator(control);
                }
            }

            // This is a substring test, so any value containing "assistant" anywhere matches.
            if (value.IndexOf("assistant") > -1)
            {
                if (downKey == false)
                {
                    return CreateCodeValidator(control);
                }
            }

            if ((value.Length == 5 && value.EndsWith("-adm"))
                || value == "_incObs")
            {
                if (downKey == false)
                {
                    return CreateMaskedTextValidator(control);
                }
            }

            // Because && binds tighter than ||, this reads as (MovableTextBox and "/_usuario") or
            // either "-admcf"/"-admcfg" length form. The length forms match for any control type.
            // The "/_titAnexo" rule below is grouped the same way.
            if ((control is MovableTextBox)
                &&
                    value == "/_usuario"
                    ||
                    ((value.Length == 7 && value.EndsWith("-admcf")) ||
                    value.Length == 9 && value.EndsWith("-admcfg")))
            {
                if (downKey == false)
                {
                    return CreateFor(control);
                }
            }

            if ((control is MovableTextBox)
                &&
                    value == "/_titAnexo"
                    ||
                    ((value.Length == 7 && value.EndsWith("-motor")) ||
                    value.Length == 10 && value.EndsWith(StringTable.StringPool.GetString(984271))))
            {
                if (downKey == false)
                {
                    return CreateMovableTextValidator(control);
                }
            }

            if (control is MovableMaskedTextBox)
            {
                // The mask text must match "00.000.000-0" exactly, unless the value is "/_cpf",
                // which matches whatever the mask is.
                if ((downKey == false)
                    &&
                    ((((MovableMaskedTextBox)control).InputMask == "00.000.000-0") ||
                    value == "/_cpf"))
                {
                    return CreateCheckDigitValidator(control);
                }
            }

            if (downKey == false && control is MovableTextBox)
            {
                if (((MovableTextBox)control).InputMask == "_iban")
                {
                    // The formatter is hooked before the validator is returned, so typed text is
                    // rewritten while the user enters it.
                    control.TextChanged += FormatIbanText;

                    return CreateIbanValidator(control);
                }
            }

            if ((downKey == false) && control is MovableTextBox)
            {
                if (((MovableTextBox)control).InputMask == "_bic")
                {
                    control.TextChanged += FormatIbanWithBic;

                    return CreateBankAccountValidator(control);
                }
            }

            if ((downKey == false) && control is MovableTextBox)
            {
                if (((MovableTextBox)control).InputMask == "_agencia")
                {
                    return CreateTextBoxValidator(control);
                }
            }

            if ((downKey == false)
                && control is MovableTextBox)
            {
                if (value == "/_cel" || value == "/_telf")
                {
                    MovableTextBox _TextBox = (MovableTextBox)control;
                    // Phone sources are only handled inside a SigForm. In other forms they fall
                    // through, and the module test below may still catch them.
                    if (_TextBox.Form is Forms.Sig.SigForm)
                    {
                        _TextBox.CharacterCasing = CharacterCasing.Upper;
                        return CreateSignatureValidator(control);
                    }
                }
            }

            if ((downKey == false)
                && control is MovableMaskedTextBox)
            {
                if (value == "/_telctb" || value == "/_faxctb")
                {
                    MovableMaskedTextBox _TextBox = (MovableMaskedTextBox)control;
                    // Only a BillingForm gets the period validator for these sources.
                    if (_TextBox.Form is Forms.Billing.BillingForm)
                    {
                        return CreatePeriodValidator(control);
                    }
                }
            }

            // This rule catches any control whose source maps to a module and ignores downKey.
            // GetSigModule is called again further down to set the label target.
            if (GetSigModule(control) != _SigEnum._none)
            {
                if (control is MovableTextBox)
                {
                    MovableTextBox _TextBox = (MovableTextBox)control;
                    _TextBox.ButtonCustom.Visible = true;
                    _TextBox.ButtonCustom.Shortcut = (eShortcut)(Keys.Control | Keys.Enter);
                    _TextBox.CharacterCasing = CharacterCasing.Upper;

                    // Search runs from three entry points: the button, Ctrl+Enter on the button,
                    // and Enter through OnEnterKeyDown.
                    _TextBox.ButtonCustomClick += new EventHandler(OnSearchButtonClick);

                    _TextBox.KeyDown += new KeyEventHandler(OnEnterKeyDown);

                    // Disposed is hooked so that DetachHandlers can unsubscribe all three handlers
                    // when the box goes away.
                    _TextBox.Disposed += new EventHandler(DetachHandlers);


                    _TextBox.labelTargetSig = new LabelTargetSig(_TextBox);
                    _TextBox.labelTargetSig.Location = new Point(
                                _TextBox.Left + _TextBox.Width + 10,
                                _TextBox.Top + 2);

                    _TextBox.labelTargetSig.TargetSig = GetSigModule(control);

                    _TextBox.labelTargetSig.UpdateContent();

                    // Setting MaxLength to Int32.MaxValue removes the length cap, so search text
                    // of any length can be typed.
                    _TextBox.MaxLength = Int32.MaxValue;

                    _TextBox.Parent.Controls.Add(_TextBox.labelTargetSig);
                }

                var validator = CreateSigSearchValidator(control);
                // StopOnEnter is only set when the factory returned a validator; a null result is
                // returned as is.
                if(validator != null) validator.StopOnEnter = true;
                return validator;
            }
            
            return null;
        }

        /// <summary>
        /// Desinscreve dos eventos do controle
        /// </summary>
        static void DetachHandlers(object sender, EventArgs e)
        {
            if(sender is MovableTextBox)
            {
                var textBox = (MovableTextBox)sender;
                // Removing a newly built delegate works because equality of static-method
                // delegates compares the method, not the instance.
                textBox.ButtonCustomClick -= new EventHandler(OnSearchButtonClick);
                textBox.KeyDown -= new KeyEventHandler(OnEnterKeyDown);
                textBox.Disposed -= new EventHandler(DetachHandlers);
            }
        }

        static void OnEnterKeyDown(object sender, KeyEventArgs e)
        {
            // Only Return starts a search, and only for a MovableTextBox sender.
            if(e.KeyCode == Keys.Return)
            {
                if(sender is MovableTextBox)
                    RunSigSearch((MovableTextBox)sender);
            }
        }

        /// <summary>
        /// Método irá dar um clique no botão custom
        /// </summary>
        static void OnSearchButtonClick(object sender, EventArgs e)
        {
            if (sender is MovableTextBox)
            {
                var textBox = (MovableTextBox)sender;
                var sig = GetSigModule(textBox);
                var _auxSig = _SigsStatic.SigByModule(sig);

                // If the box holds text that differs from what it held on entry, the edited text
                // is searched and the handler stops there.
                if (textBox.Text.Trim() != "")
                {
                    if (textBox.TextWhenEnter.Trim() != textBox.Text.Trim())
                    {
                        RunSigSearch(textBox);
                        return;
                    }
                }

                // Text left unchanged since entry opens the module's Show for that value instead
                // of searching.
                if (textBox.Text.Trim() != "")
                {
                    _auxSig.Show(textBox.Text.Trim());
                }
                else
                {
                    // An empty, read-only box does nothing. An editable one opens a filtered
                    // search owned by the form.
                    if (textBox.ReadOnly == false)
                    {
                        textBox.labelTargetSig.UpdateContent();

                        var row = _auxSig.Search2(BuildSigFilter(_auxSig, textBox), (System.Windows.Forms.Form)textBox.Form);

                        if (row != null)
                        {
                            // Subscribers can set Cancel on the success event, which discards the
                            // chosen row so the text is left as it was.
                            var _EventArgs = new BindableTextBoxTargetSig.SuccessSearchEventArgs(sig, row);
                            textBox.onSuccessSearch(_EventArgs);
                            if (_EventArgs.Cancel)
                            {
                                row = null;
                            }
                        }
                        else
                        {
                            textBox.onUnsuccessSearch();
                        }

                        if (row != null)
                        {
                            // The row's value for the column named from the module's Letter1 is
                            // written back. The label is then refreshed again to match the new
                            // text.
                            textBox.Text = row[_auxSig.Letter1 + "      1"].ToString();
                            textBox.labelTargetSig.UpdateContent();
                        }
                    }
                }
            }
        }

        static void FormatIbanText(object sender, EventArgs e)
        {
            TextBoxX _TextBox = (TextBoxX)sender;
            // The prefix test is case-sensitive, so "ES" is not reformatted. Trimmed length 14
            // means "es" plus 12 characters, and those 12 must pass HasValidCheckDigit.
            if (_TextBox.Text.Trim().StartsWith("es"))
            {
                if (_TextBox.Text.Trim().Length == 14)
                {
                    if (HasValidCheckDigit(_TextBox.Text.Trim().Substring(2, 12)))
                    {
                        string _IbanEsBban = xFunctions.xIbanFromBban(_TextBox.Text.Trim().Substring(2, 12));

                        // A 16-character result is split into four space-separated blocks of 4,
                        // giving 19 characters. Any other length is written unchanged.
                        if (_IbanEsBban.Length == 16)
                        {
                            _IbanEsBban = _IbanEsBban.Substring(0, 4) + " " +
                                    _IbanEsBban.Substring(4, 4) + " " +
                                   _IbanEsBban.Substring(8, 4) + " " +
                                   _IbanEsBban.Substring(12, 4);
                        }

                        // Setting Text fires TextChanged again. A grouped 19-character result
                        // fails the length-14 test, so the second call changes nothing.
                        _TextBox.Text = _IbanEsBban;
                    }
                }
            }
        }

        internal static void FormatIbanWithBic(object sender, EventArgs e)
        {
            TextBoxX _TextBox = (TextBoxX)sender;
            if (_TextBox.Text.Trim().StartsWith("es"))
            {
                if (_TextBox.Text.Trim().Length == 14)
                {
                    if (HasValidCheckDigit(_TextBox.Text.Trim().Substring(2, 12)))
                    {
                        string _IbanEsBban = xFunctions.xIbanFromBban(_TextBox.Text.Trim().Substring(2, 12));

                        if (_IbanEsBban.Length == 16)
                        {
                            _IbanEsBban = _IbanEsBban.Substring(0, 4) + " " +
                                    _IbanEsBban.Substring(4, 4) + " " +
                                   _IbanEsBban.Substring(8, 4) + " " +
                                   _IbanEsBban.Substring(12, 4);
                        }

                        // The BIC is derived from the first three of the 12 characters after "es".
                        // It is appended after " | ", and the longer result keeps the re-raised
                        // event from matching again.
                        _TextBox.Text = _IbanEsBban + " | " + xFunctions.xBicBe(_TextBox.Text.Trim().Substring(2, 3));
                    }
                }
            }
        }

        /// <summary>
        /// Each click flips the bool companion column in the first data row of the form's source,
        /// so that row must exist.
        /// </summary>
        static void ToggleBooleanCell(object sender, EventArgs e)
        {
            if (sender is MovableTextBox)
            {
                MovableTextBox _TextBox = (MovableTextBox)sender;

                _TextBox.Form.DataSource.Rows[0][_TextBox.Source.Replace("    .", "Anexo")] =
                    !Convert.ToBoolean(
                    _TextBox.Form.DataSource.Rows[0][_TextBox.Source.Replace("    .", "Anexo")]);

                // Iif picks "attach.png" when the new value is false and "paperclip.png" when it
                // is true. The image is then copied as in setup, so the stream can be closed.
                using (Stream _Stream =
                Assembly.GetExecutingAssembly().GetManifestResourceStream("RennoRio.Forms.Image." + MercatorApi.Api.Iif(!Convert.ToBoolean(_TextBox.Form.DataSource.Rows[0][_TextBox.Source.Replace("    .", "Anexo")]), "attach.png", "paperclip.png")))
                {
                    using (Image img = Image.FromStream(_Stream)) _TextBox.ButtonCustom.Image = new Bitmap(img);
                }
            }
        }
    }


}

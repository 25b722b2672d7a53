/*
 * A single-line numeric box keeps a double only as its text. Reading Value parses the text with
 * spaces removed, and writing Value clamps the number to MinValue/MaxValue and formats it with
 * DisplayFormat. When the box gains focus, the group spaces are stripped and the text is selected.
 * Each typed character passes FilterKeyPress, each paste passes HandlePasteMessage, each key
 * release clamps through CheckMaxMinValue, and leaving reformats through RefreshDisplay. The
 * m_CleaningText flag, set only by OnEnter and RefreshDisplay, keeps those display rewrites from
 * raising ValueChanged, while DisplayFormat also derives the decimal limit used by the key and
 * paste checks. Ctrl+M opens a popup calculator, Enter can move focus to a chosen control, and
 * IControl is met by forwarding to the base control.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.Editors;
using Dialogs2;
using RennoRio.Interfaces;

namespace RennoRio._BaseClasses
{
    /// <summary>
    /// The class keeps no separate numeric field: the text is the only storage, so every read of
    /// Value parses it and every write formats into it. The text stays editable unless the base
    /// ReadOnly property is set, and both the paste handler and the Ctrl+M handler check ReadOnly.
    /// </summary>
    [DesignerCategory("")]
    [ToolboxItem(false)]
    public class DoubleInputReadOnlyPro : TextBoxX, ISupportInitialize, INotifyPropertyChanged, IEditableObject, IRangeValueControl, IControl
    {
        #region | Constructors |

        /// <summary>
        /// Sets a square, right-aligned look so numbers line up on their last digit, then shows the
        /// initial number in the display format.
        /// </summary>
        public DoubleInputReadOnlyPro()
        {
            // fix to make the style to be similar but not same as DevEComponent (TextBoxX)
            Border.Class = "";
            Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            TextAlign = HorizontalAlignment.Right;
            // An empty menu takes the place of the default edit menu of the text box, so a
            // right-click offers no commands.
            this.ContextMenu = new ContextMenu();

            // Formatting is skipped in design mode. At run time the initial empty text parses as
            // 0, so the box starts showing zero in DisplayFormat.
            if (!Globals.DesignModeFlag)
                RefreshDisplay();
        }

        #endregion

        #region | Event Declarations |

        /// <summary>
        /// Raised from OnTextChanged for every text change except those made while m_CleaningText
        /// is set, so it fires on each accepted keystroke and not only when editing ends.
        /// </summary>
        [Browsable(true)]
        public event EventHandler ValueChanged;

        #endregion

        #region | Properties Definitions |

        /// <summary>
        /// Hidden from the property grid because Value is the property to set. Text holds its
        /// formatted form, or plain digits while the box has focus.
        /// </summary>
        [Browsable(false)]
        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }

        [DefaultValue(0.0d)]
        [Description("Indicates value displayed in the control.")]
        public double Value
        {
            // The value is read back from the text each time. Spaces that DisplayFormat inserts as
            // group separators are removed before parsing with the current culture, so "1 234.50"
            // becomes "1234.50" and yields 1234.5. Text that does not parse, including the empty
            // text shown while HideValue is on, yields 0.
            get
            {
                double doubleValue = 0;
                bool success = Double.TryParse(Text.Replace(" ", ""), out doubleValue);
                return doubleValue;
            }
            // Out-of-range values are not rejected but replaced by the nearest bound before
            // formatting: with MaxValue 100 and the default format, assigning 250 writes "100.00".
            // TrimStart drops the leading spaces that the literal group spaces leave in front of a
            // short number.
            set
            {
                // The previous number is parsed from the old text before that text is overwritten.
                double oldValue = Value;
                // While hidden, the text is emptied instead, so the assigned number is kept
                // nowhere and reading Value afterwards gives 0.
                if (_HideValue)
                {
                    Text = "";
                }
                else if (value > m_MaxValue)
                {
                    Text = String.Format("{0:" + m_DisplayFormat + "}", m_MaxValue).TrimStart();
                }
                else if (value < m_MinValue)
                {
                    Text = String.Format("{0:" + m_DisplayFormat + "}", m_MinValue).TrimStart();
                }
                else
                {
                    Text = String.Format("{0:" + m_DisplayFormat + "}", value).TrimStart();
                }

                // PropertyChanged fires when the assigned number differs from the previous parsed
                // number. Setting the text also triggers ValueChanged through OnTextChanged,
                // because m_CleaningText is not set on this path.
                if (value != oldValue)
                {
                    OnPropertyChanged("Value");
                }
            }
        }

        /// <summary>
        /// Backing field for HideValue; both the Value setter and RefreshDisplay check it before
        /// writing any text.
        /// </summary>
        bool _HideValue = false;

        [Description("Hide the content of the control")]
        [Category("Behavior")]
        [DefaultValue(false)]
        public bool HideValue
        {
            get
            {
                return _HideValue;
            }
            // Only a real change refreshes the display and raises HideValueChanged, so assigning
            // the same state twice is silent. The event carries the new state and is raised after
            // the text has already been updated.
            set
            {
                bool changed = _HideValue != value;
                _HideValue = value;
                if (changed)
                {
                    RefreshDisplay();

                    if (HideValueChanged != null)
                        HideValueChanged(this, new HideValueChangedEventArgs(value));
                }
            }
        }

        /// <summary>
        /// Target of the Enter key. When it is null, ProcessCmdKey leaves Enter to the base
        /// handling.
        /// </summary>
        Control _ControlToFocusWhenEnterPressed = null;
        public Control ControlToFocusWhenEnterPressed
        {
            get { return _ControlToFocusWhenEnterPressed; }
            set { _ControlToFocusWhenEnterPressed = value; }
        }

        [Browsable(true)]
        public event HideValueChangedEventHandler HideValueChanged;


        /// <summary>
        /// Custom numeric format string applied with String.Format in the Value setter and in
        /// RefreshDisplay. Spaces in it are literal characters, which is why the Value getter
        /// strips spaces before parsing.
        /// </summary>
        private string m_DisplayFormat = Globals.INPUT_FORMAT;

        [DefaultValue("### ### ### ##0.00")]
        [Description("Indicates Numeric String Format that is used to format the numeric value entered for display purpose.")]
        public string DisplayFormat
        {
            get
            {
                return m_DisplayFormat;
            }
            // Recomputes the two limits used by the key and paste checks, then reformats the text.
            // For "### ### ### ##0.00", CountDecimalPlaces gives 2, and the spaceless string
            // "###########0.00" has 15 characters, so _PageLenght is 15 - 2 - 1 = 12. Assigning
            // the current format returns at once and leaves both fields as they were.
            set
            {
                if (m_DisplayFormat == value) return;
                m_DisplayFormat = value;
                _DecimalPlacesNumber = CountDecimalPlaces(m_DisplayFormat);
                _PageLenght = m_DisplayFormat.Replace(" ", "").Length - _DecimalPlacesNumber - (m_DisplayFormat.Contains(".") ? 1 : 0);
                RefreshDisplay();
            }
        }

        // returns count of decimals from the first section of the formatting string
        internal static int CountDecimalPlaces(string format)
        {
            // A format without any dot has no decimal part in any section, so the split is
            // skipped.
            if (!format.Contains("."))
                return 0;

            // Sections after a ';' (the negative and zero formats) are ignored. Only the first
            // section decides the count, so a dot that appears only in a later section still
            // yields 0 below.
            string[] splitedFormat = format.Split(';');
            // Trailing spaces are trimmed so they are not counted as decimal places; "0.00  "
            // counts 2.
            splitedFormat[0] = splitedFormat[0].TrimEnd();
            if (!splitedFormat[0].Contains("."))
                return 0;

            // Counts every character after the dot. In "#,##0.000" the dot is at index 5 of 9
            // characters, giving 9 - 6 = 3.
            return splitedFormat[0].Length - (splitedFormat[0].IndexOf(".") + 1);
        }

        /// <summary>
        /// ShowUpDown is fixed at false and Increment at 0. Their setters discard what is assigned,
        /// so values set from the designer or from code have no effect.
        /// </summary>
        [DefaultValue(false)]
        public bool ShowUpDown
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        [DefaultValue(0.0d)]
        public double Increment
        {
            get { return 0; }
            set { }
        }

        /// <summary>
        /// Upper bound applied by the Value setter, CheckMaxMinValue and the paste check. Changing
        /// it does not reformat the current text; the new bound takes effect on the next Value
        /// assignment, key release or paste.
        /// </summary>
        double m_MaxValue = double.MaxValue;

        [Description("Indicates maximum value that can be entered.")]
        [DefaultValue(double.MaxValue)]
        public double MaxValue
        {
            get { return m_MaxValue; }
            set { m_MaxValue = value; }
        }

        /// <summary>
        /// Lower bound. Besides clamping, a negative minimum is what lets FilterKeyPress accept a
        /// minus sign at all.
        /// </summary>
        double m_MinValue = double.MinValue;

        [Description("Indicates minimum value that can be entered.")]
        [DefaultValue(double.MinValue)]
        public double MinValue
        {
            get { return m_MinValue; }
            set { m_MinValue = value; }
        }

        InputButtonSettings m_ButtonFreeText = new InputButtonSettings();

        /// <summary>
        /// Predefined free input button.
        /// </summary>
        public InputButtonSettings ButtonFreeText
        {
            get { return m_ButtonFreeText; }
        }

        ElementStyle m_BackgroundStyle = new ElementStyle();

        public ElementStyle BackgroundStyle
        {
            get { return m_BackgroundStyle; }
        }

        #endregion

        #region | Support Functionality |

        /// <summary>
        /// Every message passes through HandlePasteMessage first. Only a paste it refuses is
        /// withheld from the base procedure; every other message goes on unchanged.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (!HandlePasteMessage(ref m, this, m_MinValue, m_MaxValue, _DecimalPlacesNumber, _PageLenght))
                base.WndProc(ref m);
        }

        /// <summary>
        /// Standard Windows message identifiers for a paste request and a key press, compared
        /// against Message.Msg.
        /// </summary>
        private const int WM_PASTE = 0x0302;
        private const int WM_KEYDOWN = 0x0100;

        // returns true when the paste message is consumed (refused), false when the default paste may proceed
        internal static bool HandlePasteMessage(ref Message m, TextBox textBox, double minValue, double maxValue, int decimalPlacesNumber, int pageLenght)
        {
            // Non-paste messages are reported as not consumed, so WndProc forwards them.
            if (m.Msg != WM_PASTE)
                return false;

            // A read-only box swallows the paste outright.
            if (textBox.ReadOnly)
                return true;

            // Only clipboard text is considered. Images or other formats fall through to the
            // refusal at the end.
            IDataObject clipboardData = Clipboard.GetDataObject();
            if (clipboardData.GetDataPresent(DataFormats.Text))
            {
                double number = 0;
                string pastedText = clipboardData.GetData(DataFormats.Text).ToString();
                // The clipboard text must itself be a number before it is spliced in, so pasting
                // "abc" is refused even into an empty box.
                if (Double.TryParse(pastedText, out number))
                {
                    string newText;
                    // The resulting text is built the way the edit would leave it: a selection is
                    // replaced, otherwise the pasted text goes in at the caret. The start and end
                    // positions are handled without Substring.
                    if (!String.IsNullOrEmpty(textBox.SelectedText))
                    {
                        newText = textBox.Text.Remove(textBox.SelectionStart, textBox.SelectionLength).Insert(textBox.SelectionStart, pastedText);
                    }
                    else if (textBox.SelectionStart == 0)
                    {
                        newText = pastedText + textBox.Text;
                    }
                    else if (textBox.SelectionStart >= textBox.Text.Length)
                    {
                        newText = textBox.Text + pastedText;
                    }
                    else
                    {
                        newText = textBox.Text.Substring(0, textBox.SelectionStart) + pastedText + textBox.Text.Substring(textBox.SelectionStart);
                    }

                    // The whole result must parse and fall inside the bounds. Example: text
                    // "12.3", caret at the end, two decimal places. Pasting "4" gives "12.34",
                    // which is accepted, and returning false lets the base procedure perform the
                    // actual paste. Pasting "45" gives "12.345", whose three decimals exceed the
                    // limit, so it is refused.
                    if (Double.TryParse(newText, out number) && number >= minValue && number <= maxValue)
                    {
                        if (newText.Contains("."))
                        {
                            // Decimals are the characters after the first dot; Math.Max keeps the
                            // count at zero or more.
                            int decimals = Math.Max(0, newText.Length - newText.IndexOf(".") - 1);
                            if (decimals > decimalPlacesNumber)
                                return true;
                        }
                        return false;
                    }
                }
            }
            // Reached when the clipboard holds no text, or when either parse or the range test
            // fails; the paste is then dropped.
            return true;
        }

        /// <summary>
        /// The filter sets Handled to refuse a character. KeyPressedRefused is raised before
        /// base.OnKeyPress, so its listeners hear of the refusal before the KeyPress event, which
        /// then arrives already marked handled.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            FilterKeyPress(e, this, m_MinValue, m_MaxValue, _DecimalPlacesNumber, _PageLenght);
            if (e.Handled)
                OnKeyPressRefused(e.KeyChar);
            base.OnKeyPress(e);
        }

        /// <summary>
        /// Decides each typed character in order and returns at the first rule that settles it;
        /// Handled set to true refuses the character. The rules run against the current text, which
        /// OnEnter has already stripped of separator spaces.
        /// </summary>
        internal static void FilterKeyPress(KeyPressEventArgs e, TextBox textBox, double minValue, double maxValue, int decimalPlacesNumber, int pageLenght)
        {
            // refuse further decimals once the decimal part is full
            if (textBox.Text.Contains(".") && decimalPlacesNumber > 0)
            {
                // Control characters such as backspace skip this limit, so a full decimal part can
                // still be edited.
                if (!Char.IsControl(e.KeyChar))
                {
                    int separatorIndex = textBox.Text.IndexOf(".");
                    // The limit applies only when there is no selection and the caret sits after
                    // the dot. Example: text "5.25", two places, caret at 3 (after "5.2"): 4 - 1 -
                    // 1 = 2 decimals, so a further digit is refused. With the caret before the
                    // dot, or with characters selected, the checks below decide instead.
                    if (textBox.SelectionLength == 0)
                    {
                        if (textBox.SelectionStart > separatorIndex)
                        {
                            int decimals = Math.Max(0, textBox.Text.Length - textBox.Text.IndexOf(".") - 1);
                            if (decimals >= decimalPlacesNumber)
                            {
                                e.Handled = true;
                                return;
                            }
                        }
                    }
                }
            }

            // a minus sign is allowed only at the start and only once
            if (minValue < 0 && e.KeyChar == '-')
            {
                // The minus is accepted at position 0 when the text holds none yet.
                if (textBox.SelectionStart == 0)
                {
                    if (!textBox.Text.Contains(e.KeyChar.ToString()))
                    {
                        e.Handled = false;
                        return;
                    }
                }
                // At position 0 with a selection, the minus is accepted if removing the selected
                // text would leave no minus, which lets a fully selected "-12" be retyped. Any
                // other minus falls through to the final else and is refused there.
                if (textBox.SelectionStart == 0)
                {
                    if (textBox.SelectedText.Length > 0)
                    {
                        if (!textBox.Text.Replace(textBox.SelectedText, "").Contains(e.KeyChar.ToString()))
                        {
                            e.Handled = false;
                            return;
                        }
                    }
                }
            }

            // a decimal separator is allowed only once
            if (decimalPlacesNumber > 0)
            {
                // A dot is accepted only while none is present. A second dot, or any dot when
                // DisplayFormat has no decimals, is refused by the final else.
                if (e.KeyChar == '.')
                {
                    if (!textBox.Text.Contains("."))
                    {
                        e.Handled = false;
                        return;
                    }
                }
            }

            // Char.IsNumber accepts any Unicode numeric character, not only 0-9. Such characters
            // keep Handled false as it arrived.
            if (Char.IsNumber(e.KeyChar))
            {
                // superscript two and three are numbers but not digits
                if (e.KeyChar == '\u00B2' || e.KeyChar == '\u00B3')
                    e.Handled = true;
            }
            else if (Char.IsControl(e.KeyChar))
            {
                // Control characters such as backspace and editing shortcuts pass through.
                e.Handled = false;
            }
            else
            {
                // Letters, spaces, symbols and minus signs or dots not accepted above are refused.
                e.Handled = true;
            }
        }

        /// <summary>
        /// After each key release the current text is clamped, so a number typed past a bound is
        /// pulled back at once rather than on leaving. With MaxValue 100, typing "150" ends with
        /// the Value setter writing the formatted 100.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);

            CheckMaxMinValue();            
        }

        /// <summary>
        /// Every text change, from typing or from code, is turned into a ValueChanged notification.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            OnValueChanged(new EventArgs());
        }

        /// <summary>
        /// m_CleaningText is set only by OnEnter and RefreshDisplay, so reformatting the same
        /// number does not look like a new value to ValueChanged listeners.
        /// </summary>
        protected virtual void OnValueChanged(EventArgs e)
        {
            if (ValueChanged != null)
            {
                if (!m_CleaningText)
                {
                    ValueChanged(this, e);
                }
            }
            
        }

        /// <summary>
        /// On gaining focus, the separator spaces are removed so the user edits plain digits and
        /// the key and paste checks count characters correctly; "1 234.50" becomes "1234.50". The
        /// flag set around the assignment keeps ValueChanged quiet.
        /// </summary>
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            m_CleaningText = true;
            Text = Text.Replace(" ", "");
            m_CleaningText = false;
            // Selecting the text is handed to a TimerOneShot callback instead of being done
            // inline. The callback selects all the text so the first key typed replaces the whole
            // value.
            new TimerOneShot(Text_SpawnCallback);
        }

        private void Text_SpawnCallback(object sender ,EventArgs e)
        {
            SelectAll();
        }

        /// <summary>
        /// Leaving reformats the edited text, restoring the group spaces and fixed decimals, and
        /// applies HideValue.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);            
            RefreshDisplay();
        }

        /// <summary>
        /// Round-trips the text through Value: it parses the text, then formats it with
        /// DisplayFormat. The number is not clamped here, unlike in the Value setter. The flag
        /// suppresses ValueChanged for this rewrite.
        /// </summary>
        void RefreshDisplay()
        {
            m_CleaningText = true;
            if (_HideValue)
                Text = "";
            else            
                Text = String.Format("{0:" + m_DisplayFormat + "}", Value).TrimStart();
            m_CleaningText = false;
        }

        /// <summary>
        /// Decimal limit and integer-place count derived by the DisplayFormat setter. The defaults
        /// 2 and 12 are what that setter computes for "### ### ### ##0.00", and they stay in place
        /// until a different format is assigned.
        /// </summary>
        int _DecimalPlacesNumber = 2;
        int _PageLenght = 12;

        /// <summary>
        /// Lets callers force the clamp. Each branch assigns through Value, which reformats the
        /// text and raises PropertyChanged when the number changes; text already within range is
        /// left untouched.
        /// </summary>
        public void CheckMaxMinValue()
        {
            if (Value > m_MaxValue)
            {
                Value = m_MaxValue;
            }
            if (Value < m_MinValue)
            {
                Value = m_MinValue;
            }
        }

        /// <summary>
        /// Set while the control itself rewrites the text for display; OnValueChanged checks it to
        /// withhold ValueChanged.
        /// </summary>
        bool m_CleaningText = false;

        /// <summary>EventHandler type for the HideValueChanged event.</summary>
        /// <param name="sender">The sender control of the event.</param>
        /// <param name="e">A <strong>HideValueChangedEventArgs</strong> that indicates whether the value is hidden.</param>
        public delegate void HideValueChangedEventHandler(object sender, HideValueChangedEventArgs e);

        /// <summary>Represents data for the HideValueChanged event.</summary>
        public class HideValueChangedEventArgs : EventArgs
        {
            bool _Hidden;

            /// <summary>
            /// Captures the HideValue state after the change; the value cannot be altered later.
            /// </summary>
            public HideValueChangedEventArgs(bool hidden)
            {
                _Hidden = hidden;
            }

            /// <summary>Gets whether the value is hidden.</summary>
            public bool Hidden
            {
                get { return _Hidden; }
            }
        }



        /// <summary>EventHandler type for the keypressedRefused event.</summary>
        /// <param name="sender">The sender control of the event.</param>
        /// <param name="e">A <strong>KeyPressedRefusedEventArgs</strong> that indicates which character is refused.</param>
        public delegate void KeyPressedRefusedHandler(object sender, KeyPressedRefusedEventArgs e);

        /// <summary>Represents data for the keyPressedRefused event.</summary>
        public class KeyPressedRefusedEventArgs : EventArgs
        {
            char _KeyChar;

            /// <summary>
            /// Carries the character that FilterKeyPress refused.
            /// </summary>
            public KeyPressedRefusedEventArgs(char keyChar)
            {
                _KeyChar = keyChar;
            }

            /// <summary>Gets the character that is refused.</summary>
            public char KeyChar
            {
                get { return _KeyChar; }
            }
        }



        /// <summary>Occurs when a typed character is refused.</summary>
        public event KeyPressedRefusedHandler KeyPressedRefused;

        /// <summary>
        /// Raises KeyPressedRefused with the refused character. Being virtual, it lets subclasses
        /// react without subscribing.
        /// </summary>
        internal virtual void OnKeyPressRefused(char keyChar)
        {
            if (KeyPressedRefused != null)
                KeyPressedRefused(this, new KeyPressedRefusedEventArgs(keyChar));
        }
        #endregion

#region | ISupportInitialize Members |

        /// <summary>
        /// Both initialization hooks are empty; formatting already happens in the constructor and
        /// in the property setters.
        /// </summary>
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

#endregion

#region | INotifyPropertyChanged Members |

        /// <summary>
        /// Raised only from the Value setter, always with the property name "Value".
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

#endregion

#region | IEditableObject Members |

        /// <summary>
        /// Snapshot taken by BeginEdit. m_IsEditInProcess guards it, so nested BeginEdit calls keep
        /// the first snapshot.
        /// </summary>
        double m_OldIEditableValue;

        bool m_IsEditInProcess = false;

        /// <summary>
        /// A second BeginEdit during an edit is ignored, keeping the original value.
        /// </summary>
        void IEditableObject.BeginEdit()
        {
            if (!m_IsEditInProcess)
            {
                m_OldIEditableValue = Value;
                m_IsEditInProcess = true;
            }
        }

        /// <summary>
        /// Restores the snapshot through the Value setter, so the restored number is clamped to the
        /// current bounds and raises the usual notifications. Without a pending edit it does
        /// nothing.
        /// </summary>
        void IEditableObject.CancelEdit()
        {
            if (m_IsEditInProcess)
            {
                Value = m_OldIEditableValue;
                m_IsEditInProcess = false;
            }
        }

        /// <summary>
        /// Commits by refreshing the snapshot and closing the edit, so a later CancelEdit without a
        /// new BeginEdit does nothing.
        /// </summary>
        void IEditableObject.EndEdit()
        {
            if (m_IsEditInProcess)
            {
                m_OldIEditableValue = Value;
                m_IsEditInProcess = false;
            }
        }

#endregion
        #region | ProcessCmdKey |

        /// <summary>
        /// Popup calculator created on the first Ctrl+M and reused afterwards; Dispose releases it.
        /// </summary>
        PopupCalculatorForm voucherDialog = null;
        /// <summary>
        /// Ctrl+M is always consumed, even when the box is read-only, so it never reaches the base
        /// handling. The popup is repositioned next to this control on every press, then shown with
        /// Globals.ScreenWindow as owner, or brought to the front if it is already open.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // [CTRL + M]
            if (keyData == (Keys.Control | Keys.M))
            {
                if (!this.ReadOnly)
                {
                    if (voucherDialog == null)
                        voucherDialog = new PopupCalculatorForm();                   
                    

                    voucherDialog.PositionNearControl(this);
                    if (!voucherDialog.Visible)
                        voucherDialog.Show(Globals.ScreenWindow);
                    else
                        voucherDialog.BringToFront();
                }
                return true;
            }
            // Enter on key-down moves focus to the configured control and is swallowed even when
            // that control is disabled, so the text box never processes it either. Without a
            // target, Enter goes to the base.
            if (this.ControlToFocusWhenEnterPressed != null)
            {
                if (msg.Msg == WM_KEYDOWN && keyData == Keys.Enter)
                {
                    if (ControlToFocusWhenEnterPressed.Enabled)
                    {
                        ControlToFocusWhenEnterPressed.Focus();
                    }
                    return true;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        #endregion

        #region | Dispose |

        /// <summary>
        /// Base disposal runs first. The popup calculator is then disposed unless it is already
        /// disposing, and the reference is cleared so no stale form is kept.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
           
            if (voucherDialog !=null)
            {
                if(!voucherDialog.Disposing)
                {
                    voucherDialog.Dispose();
                }
            }
            voucherDialog = null;
        }
        #endregion
        #region | IControl |

        /// <summary>
        /// The IControl members below are explicit implementations that forward to the same-named
        /// Control members, so callers holding an IControl reference act on this control directly.
        /// </summary>
        string IControl.AccessibleDefaultActionDescription
        {
            get { return this.AccessibleDefaultActionDescription; }
            set { this.AccessibleDefaultActionDescription = value; }
        }

        string IControl.AccessibleDescription
        {
            get { return this.AccessibleDescription; }
            set { this.AccessibleDescription = value; }
        }

        string IControl.AccessibleName
        {
            get { return this.AccessibleName; }
            set { this.AccessibleName = value; }
        }

        System.Windows.Forms.AccessibleRole IControl.AccessibleRole
        {
            get { return this.AccessibleRole; }
            set { this.AccessibleRole = value; }
        }

        int IControl.Bottom
        {
            get { return this.Bottom; }
        }

        /// <summary>
        /// Bounds is exposed write-only through IControl; reading it requires the Control property
        /// itself.
        /// </summary>
        Rectangle IControl.Bounds
        {
            set { this.Bounds = value; }
        }

        bool IControl.CanFocus
        {
            get { return this.CanFocus; }
        }

        bool IControl.CanSelect
        {
            get { return this.CanSelect; }
        }

        bool IControl.Capture
        {
            get { return this.Capture; }
            set { this.Capture = value; }
        }

        bool IControl.CausesValidation
        {
            get { return this.CausesValidation; }
            set { this.CausesValidation = value; }
        }

        Rectangle IControl.ClientRectangle
        {
            get { return this.ClientRectangle; }
        }

        System.Drawing.Size IControl.ClientSize
        {
            get { return this.ClientSize; }
            set { this.ClientSize = value; }
        }

        /// <summary>
        /// CompanyName, ProductName and ProductVersion return what Control reports from the
        /// assembly information.
        /// </summary>
        string IControl.CompanyName
        {
            get { return this.CompanyName; }
        }

        bool IControl.ContainsFocus
        {
            get { return this.ContainsFocus; }
        }

        System.Windows.Forms.Control.ControlCollection IControl.Controls
        {
            get { return this.Controls; }
        }

        bool IControl.Created
        {
            get { return this.Created; }
        }

        bool IControl.IsDisposed
        {
            get { return this.IsDisposed; }
        }

        bool IControl.Disposing
        {
            get { return this.Disposing; }
        }

        bool IControl.Enabled
        {
            get { return this.Enabled; }
            set { this.Enabled = value; }
        }

        bool IControl.HasChildren
        {
            get { return this.HasChildren; }
        }

        int IControl.Height
        {
            get { return this.Height; }
            set { this.Height = value; }
        }

        bool IControl.IsHandleCreated
        {
            get { return this.IsHandleCreated; }
        }

        bool IControl.IsAccessible
        {
            get { return this.IsAccessible; }
            set { this.IsAccessible = value; }
        }

        bool IControl.IsMirrored
        {
            get { return this.IsMirrored; }
        }

        int IControl.Left
        {
            get { return this.Left; }
            set { this.Left = value; }
        }

        System.Drawing.Point IControl.Location
        {
            get { return this.Location; }
            set { this.Location = value; }
        }

        System.Windows.Forms.Padding IControl.Margin
        {
            get { return this.Margin; }
            set { this.Margin = value; }
        }

        string IControl.Name
        {
            get { return this.Name; }
            set { this.Name = value; }
        }

        System.Windows.Forms.Control IControl.Parent
        {
            get { return this.Parent; }
            set { this.Parent = value; }
        }

        string IControl.ProductName
        {
            get { return this.ProductName; }
        }

        string IControl.ProductVersion
        {
            get { return this.ProductVersion; }
        }

        bool IControl.RecreatingHandle
        {
            get { return this.RecreatingHandle; }
        }

        Region IControl.Region
        {
            get { return this.Region; }
            set { this.Region = value; }
        }

        int IControl.Right
        {
            get { return this.Right; }
        }

        System.Drawing.Size IControl.Size
        {
            get { return this.Size; }
            set { this.Size = value; }
        }

        int IControl.TabIndex
        {
            get { return this.TabIndex; }
            set { this.TabIndex = value; }
        }

        bool IControl.TabStop
        {
            get { return this.TabStop; }
            set { this.TabStop = value; }
        }

        object IControl.Tag
        {
            get { return this.Tag; }
            set { this.Tag = value; }
        }

        int IControl.Top
        {
            get { return this.Top; }
            set { this.Top = value; }
        }

        System.Windows.Forms.Control IControl.TopLevelControl
        {
            get { return this.TopLevelControl; }
        }

        bool IControl.UseWaitCursor
        {
            get { return this.UseWaitCursor; }
            set { this.UseWaitCursor = value; }
        }

        bool IControl.Visible
        {
            get { return this.Visible; }
            set { this.Visible = value; }
        }

        int IControl.Width
        {
            get { return this.Width; }
            set { this.Width = value; }
        }

        System.Drawing.Size IControl.PreferredSize
        {
            get { return this.PreferredSize; }
        }

        System.Windows.Forms.Padding IControl.Padding
        {
            get { return this.Padding; }
            set { this.Padding = value; }
        }

        System.Windows.Forms.ImeMode IControl.ImeMode
        {
            get { return this.ImeMode; }
            set { this.ImeMode = value; }
        }

        void IControl.ResetBindings()
        {
            this.ResetBindings();
        }

        /// <summary>
        /// BeginInvoke and Invoke run the delegate on the thread that owns the control's handle, as
        /// Control does.
        /// </summary>
        IAsyncResult IControl.BeginInvoke(Delegate method)
        {
            return this.BeginInvoke(method);
        }

        void IControl.BringToFront()
        {
            this.BringToFront();
        }

        bool IControl.Contains(Control ctl)
        {
            return this.Contains(ctl);
        }

        Graphics IControl.CreateGraphics()
        {
            return this.CreateGraphics();
        }

        void IControl.CreateControl()
        {
            this.CreateControl();
        }

        System.Windows.Forms.DragDropEffects IControl.DoDragDrop(object data, System.Windows.Forms.DragDropEffects allowedEffects)
        {
            return this.DoDragDrop(data, allowedEffects);
        }

        void IControl.DrawToBitmap(Bitmap bitmap, System.Drawing.Rectangle targetBounds)
        {
            this.DrawToBitmap(bitmap, targetBounds);
        }

        Form IControl.FindForm()
        {
            return this.FindForm();
        }

        bool IControl.Focus()
        {
            return this.Focus();
        }

        Control IControl.GetChildAtPoint(System.Drawing.Point pt, GetChildAtPointSkip skipValue)
        {
            return this.GetChildAtPoint(pt, skipValue);
        }

        Control IControl.GetChildAtPoint(System.Drawing.Point pt)
        {
            return this.GetChildAtPoint(pt);
        }

        IContainerControl IControl.GetContainerControl()
        {
            return this.GetContainerControl();
        }

        Control IControl.GetNextControl(Control ctl, bool forward)
        {
            return this.GetNextControl(ctl, forward);
        }

        void IControl.Hide()
        {
            this.Hide();
        }

        void IControl.Invalidate(System.Drawing.Region region)
        {
            this.Invalidate(region);
        }

        void IControl.Invalidate(System.Drawing.Region region, bool invalidateChildren)
        {
            this.Invalidate(region, invalidateChildren);
        }

        void IControl.Invalidate()
        {
            this.Invalidate();
        }

        void IControl.Invalidate(bool invalidateChildren)
        {
            this.Invalidate(invalidateChildren);
        }

        void IControl.Invalidate(System.Drawing.Rectangle rc)
        {
            this.Invalidate(rc);
        }

        void IControl.Invalidate(System.Drawing.Rectangle rc, bool invalidateChildren)
        {
            this.Invalidate(rc, invalidateChildren);
        }

        object IControl.Invoke(Delegate method)
        {
            return this.Invoke(method);
        }

        void IControl.PerformLayout()
        {
            this.PerformLayout();
        }

        void IControl.PerformLayout(Control affectedControl, string affectedProperty)
        {
            this.PerformLayout(affectedControl, affectedProperty);
        }

        System.Drawing.Point IControl.PointToClient(System.Drawing.Point p)
        {
            return this.PointToClient(p);
        }

        System.Drawing.Point IControl.PointToScreen(System.Drawing.Point p)
        {
            return this.PointToScreen(p);
        }

        System.Drawing.Rectangle IControl.RectangleToClient(System.Drawing.Rectangle r)
        {
            return this.RectangleToClient(r);
        }

        System.Drawing.Rectangle IControl.RectangleToScreen(System.Drawing.Rectangle r)
        {
            return this.RectangleToScreen(r);
        }

        void IControl.ResumeLayout()
        {
            this.ResumeLayout();
        }

        void IControl.ResumeLayout(bool performLayout)
        {
            this.ResumeLayout(performLayout);
        }

        void IControl.Scale(System.Drawing.SizeF factor)
        {
            this.Scale(factor);
        }

        void IControl.Select()
        {
            this.Select();
        }

        bool IControl.SelectNextControl(Control ctl, bool forward, bool tabStopOnly, bool nested, bool wrap)
        {
            return this.SelectNextControl(ctl, forward, tabStopOnly, nested, wrap);
        }

        void IControl.SendToBack()
        {
            this.SendToBack();
        }

        void IControl.SetBounds(int x, int y, int width, int height)
        {
            this.SetBounds(x, y, width, height);
        }

        void IControl.SetBounds(int x, int y, int width, int height, System.Windows.Forms.BoundsSpecified specified)
        {
            this.SetBounds(x, y, width, height, specified);
        }

        void IControl.Show()
        {
            this.Show();
        }

        void IControl.SuspendLayout()
        {
            this.SuspendLayout();
        }

        void IControl.Update()
        {
            this.Update();
        }

        void IControl.ResetImeMode()
        {
            this.ResetImeMode();
        }

        /// <summary>
        /// Event accessors attach and detach handlers on the base control's event, so subscribing
        /// through IControl and subscribing directly are the same subscription.
        /// </summary>
        event EventHandler IControl.AutoSizeChanged
        {
            add { this.AutoSizeChanged += value; }
            remove { this.AutoSizeChanged -= value; }
        }
        event EventHandler IControl.BackColorChanged
        {
            add { this.BackColorChanged += value; }
            remove { this.BackColorChanged -= value; }
        }
        event EventHandler IControl.BackgroundImageChanged
        {
            add { this.BackgroundImageChanged += value; }
            remove { this.BackgroundImageChanged -= value; }
        }
        event EventHandler IControl.BackgroundImageLayoutChanged
        {
            add { this.BackgroundImageLayoutChanged += value; }
            remove { this.BackgroundImageLayoutChanged -= value; }
        }
        event EventHandler IControl.BindingContextChanged
        {
            add { this.BindingContextChanged += value; }
            remove { this.BindingContextChanged -= value; }
        }
        event EventHandler IControl.CausesValidationChanged
        {
            add { this.CausesValidationChanged += value; }
            remove { this.CausesValidationChanged -= value; }
        }
        event EventHandler IControl.ClientSizeChanged
        {
            add { this.ClientSizeChanged += value; }
            remove { this.ClientSizeChanged -= value; }
        }
        event EventHandler IControl.ContextMenuChanged
        {
            add { this.ContextMenuChanged += value; }
            remove { this.ContextMenuChanged -= value; }
        }

        event EventHandler IControl.ContextMenuStripChanged
        {
            add { this.ContextMenuStripChanged += value; }
            remove { this.ContextMenuStripChanged -= value; }
        }
        event EventHandler IControl.CursorChanged
        {
            add { this.CursorChanged += value; }
            remove { this.CursorChanged -= value; }
        }
        event EventHandler IControl.DockChanged
        {
            add { this.DockChanged += value; }
            remove { this.DockChanged -= value; }
        }
        event EventHandler IControl.EnabledChanged
        {
            add { this.EnabledChanged += value; }
            remove { this.EnabledChanged -= value; }
        }
        event EventHandler IControl.FontChanged
        {
            add { this.FontChanged += value; }
            remove { this.FontChanged -= value; }
        }
        event EventHandler IControl.ForeColorChanged
        {
            add { this.ForeColorChanged += value; }
            remove { this.ForeColorChanged -= value; }
        }
        event EventHandler IControl.LocationChanged
        {
            add { this.LocationChanged += value; }
            remove { this.LocationChanged -= value; }
        }
        event EventHandler IControl.MarginChanged
        {
            add { this.MarginChanged += value; }
            remove { this.MarginChanged -= value; }
        }
        event EventHandler IControl.RegionChanged
        {
            add { this.RegionChanged += value; }
            remove { this.RegionChanged -= value; }
        }
        event EventHandler IControl.RightToLeftChanged
        {
            add { this.RightToLeftChanged += value; }
            remove { this.RightToLeftChanged -= value; }
        }
        event EventHandler IControl.SizeChanged
        {
            add { this.SizeChanged += value; }
            remove { this.SizeChanged -= value; }
        }
        event EventHandler IControl.TabIndexChanged
        {
            add { this.TabIndexChanged += value; }
            remove { this.TabIndexChanged -= value; }
        }
        event EventHandler IControl.TabStopChanged
        {
            add { this.TabStopChanged += value; }
            remove { this.TabStopChanged -= value; }
        }
        /// <summary>
        /// TextChanged handlers added here run for the same changes that raise ValueChanged, and
        /// also for the display rewrites that ValueChanged skips.
        /// </summary>
        event EventHandler IControl.TextChanged
        {
            add { this.TextChanged += value; }
            remove { this.TextChanged -= value; }
        }
        event EventHandler IControl.VisibleChanged
        {
            add { this.VisibleChanged += value; }
            remove { this.VisibleChanged -= value; }
        }
        event EventHandler IControl.Click
        {
            add { this.Click += value; }
            remove { this.Click -= value; }
        }
        event ControlEventHandler IControl.ControlAdded
        {
            add { this.ControlAdded += value; }
            remove { this.ControlAdded -= value; }
        }
        event ControlEventHandler IControl.ControlRemoved
        {
            add { this.ControlRemoved += value; }
            remove { this.ControlRemoved -= value; }
        }
        event DragEventHandler IControl.DragDrop
        {
            add { this.DragDrop += value; }
            remove { this.DragDrop -= value; }
        }
        event DragEventHandler IControl.DragEnter
        {
            add { this.DragEnter += value; }
            remove { this.DragEnter -= value; }
        }
        event DragEventHandler IControl.DragOver
        {
            add { this.DragOver += value; }
            remove { this.DragOver -= value; }
        }
        event EventHandler IControl.DragLeave
        {
            add { this.DragLeave += value; }
            remove { this.DragLeave -= value; }
        }
        event GiveFeedbackEventHandler IControl.GiveFeedback
        {
            add { this.GiveFeedback += value; }
            remove { this.GiveFeedback -= value; }
        }
        event EventHandler IControl.HandleCreated
        {
            add { this.HandleCreated += value; }
            remove { this.HandleCreated -= value; }
        }
        event EventHandler IControl.HandleDestroyed
        {
            add { this.HandleDestroyed += value; }
            remove { this.HandleDestroyed -= value; }
        }
        event HelpEventHandler IControl.HelpRequested
        {
            add { this.HelpRequested += value; }
            remove { this.HelpRequested -= value; }
        }
        event InvalidateEventHandler IControl.Invalidated
        {
            add { this.Invalidated += value; }
            remove { this.Invalidated -= value; }
        }
        event EventHandler IControl.PaddingChanged
        {
            add { this.PaddingChanged += value; }
            remove { this.PaddingChanged -= value; }
        }
        event PaintEventHandler IControl.Paint
        {
            add { this.Paint += value; }
            remove { this.Paint -= value; }
        }
        event QueryContinueDragEventHandler IControl.QueryContinueDrag
        {
            add { this.QueryContinueDrag += value; }
            remove { this.QueryContinueDrag -= value; }
        }
        event QueryAccessibilityHelpEventHandler IControl.QueryAccessibilityHelp
        {
            add { this.QueryAccessibilityHelp += value; }
            remove { this.QueryAccessibilityHelp -= value; }
        }
        event EventHandler IControl.DoubleClick
        {
            add { this.DoubleClick += value; }
            remove { this.DoubleClick -= value; }
        }
        /// <summary>
        /// Enter handlers run before the spaces are stripped, because OnEnter calls the base first.
        /// </summary>
        event EventHandler IControl.Enter
        {
            add { this.Enter += value; }
            remove { this.Enter -= value; }
        }
        event EventHandler IControl.GotFocus
        {
            add { this.GotFocus += value; }
            remove { this.GotFocus -= value; }
        }
        event KeyEventHandler IControl.KeyDown
        {
            add { this.KeyDown += value; }
            remove { this.KeyDown -= value; }
        }
        /// <summary>
        /// KeyPress subscribers see Handled already set by FilterKeyPress, because OnKeyPress
        /// filters before calling the base.
        /// </summary>
        event KeyPressEventHandler IControl.KeyPress
        {
            add { this.KeyPress += value; }
            remove { this.KeyPress -= value; }
        }
        /// <summary>
        /// KeyUp handlers run before CheckMaxMinValue, since OnKeyUp calls the base first, so they
        /// see the text before clamping.
        /// </summary>
        event KeyEventHandler IControl.KeyUp
        {
            add { this.KeyUp += value; }
            remove { this.KeyUp -= value; }
        }
        event LayoutEventHandler IControl.Layout
        {
            add { this.Layout += value; }
            remove { this.Layout -= value; }
        }
        /// <summary>
        /// Leave handlers run before RefreshDisplay reformats, because OnLeave calls the base
        /// first.
        /// </summary>
        event EventHandler IControl.Leave
        {
            add { this.Leave += value; }
            remove { this.Leave -= value; }
        }
        event EventHandler IControl.LostFocus
        {
            add { this.LostFocus += value; }
            remove { this.LostFocus -= value; }
        }
        event MouseEventHandler IControl.MouseClick
        {
            add { this.MouseClick += value; }
            remove { this.MouseClick -= value; }
        }
        event MouseEventHandler IControl.MouseDoubleClick
        {
            add { this.MouseDoubleClick += value; }
            remove { this.MouseDoubleClick -= value; }
        }
        event EventHandler IControl.MouseCaptureChanged
        {
            add { this.MouseCaptureChanged += value; }
            remove { this.MouseCaptureChanged -= value; }
        }
        event MouseEventHandler IControl.MouseDown
        {
            add { this.MouseDown += value; }
            remove { this.MouseDown -= value; }
        }
        event EventHandler IControl.MouseEnter
        {
            add { this.MouseEnter += value; }
            remove { this.MouseEnter -= value; }
        }
        event EventHandler IControl.MouseLeave
        {
            add { this.MouseLeave += value; }
            remove { this.MouseLeave -= value; }
        }
        event EventHandler IControl.MouseHover
        {
            add { this.MouseHover += value; }
            remove { this.MouseHover -= value; }
        }
        event MouseEventHandler IControl.MouseMove
        {
            add { this.MouseMove += value; }
            remove { this.MouseMove -= value; }
        }
        event MouseEventHandler IControl.MouseUp
        {
            add { this.MouseUp += value; }
            remove { this.MouseUp -= value; }
        }
        event MouseEventHandler IControl.MouseWheel
        {
            add { this.MouseWheel += value; }
            remove { this.MouseWheel -= value; }
        }
        event EventHandler IControl.Move
        {
            add { this.Move += value; }
            remove { this.Move -= value; }
        }
        event EventHandler IControl.Resize
        {
            add { this.Resize += value; }
            remove { this.Resize -= value; }
        }
        event UICuesEventHandler IControl.ChangeUICues
        {
            add { this.ChangeUICues += value; }
            remove { this.ChangeUICues -= value; }
        }
        event EventHandler IControl.StyleChanged
        {
            add { this.StyleChanged += value; }
            remove { this.StyleChanged -= value; }
        }
        event EventHandler IControl.SystemColorsChanged
        {
            add { this.SystemColorsChanged += value; }
            remove { this.SystemColorsChanged -= value; }
        }
        event System.ComponentModel.CancelEventHandler IControl.Validating
        {
            add { this.Validating += value; }
            remove { this.Validating -= value; }
        }
        event EventHandler IControl.Validated
        {
            add { this.Validated += value; }
            remove { this.Validated -= value; }
        }

        event EventHandler IControl.ParentChanged
        {
            add { this.ParentChanged += value; }
            remove { this.ParentChanged -= value; }
        }
        event EventHandler IControl.ImeModeChanged
        {
            add { this.ImeModeChanged += value; }
            remove { this.ImeModeChanged -= value; }
        }

        #endregion 
    }
}

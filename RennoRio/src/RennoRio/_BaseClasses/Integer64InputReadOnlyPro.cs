/*
 * A text box for 64-bit integers that lets through only digits and control keys, blocks a paste
 * unless the clipboard text parses as a long, and clamps the parsed value to MinValue and MaxValue
 * after each key release. Value parses Text on every read, and its setter writes a clamped string
 * back into Text. Each text change, including one made by clamping, raises ValueChanged through
 * OnTextChanged. ShowUpDown, ButtonFreeText, BackgroundStyle and the ISupportInitialize methods
 * only return fixed values or stored objects, or do nothing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Data;
using System.ComponentModel;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.Editors;
using System.Xml.Serialization;

namespace RennoRio._BaseClasses
{
	[DesignerCategory("")]
	[ToolboxItem(false)]
	public class Integer64InputReadOnlyPro : TextBoxX, ISupportInitialize
	{

//Events
#region Private Variables
//Events
private EventHandler valueChanged;

//Members
private long _maxValue = long.MaxValue;
private long _minValue = long.MinValue;
/// <summary>
/// Windows message id that WndProc matches to intercept a paste.
/// </summary>
private const Int32 m_Paste = 0x0302;
private InputButtonSettings freeTextButton = new InputButtonSettings();
private ElementStyle backgroundStyle = new ElementStyle();
#endregion

		#region Constructors
		public Integer64InputReadOnlyPro()
		{
this.Border.Class = "TextBoxBorder";
this.Border.CornerType = eCornerType.Square;
this.TextAlign = HorizontalAlignment.Right;
// An empty ContextMenu replaces the default one, so right-click paste is not offered.
this.ContextMenu = new ContextMenu();	//disable the right click context menus
		}

        [Browsable(true)]
        public event EventHandler ValueChanged
        {
            add
            {
                // Reads the current delegate, builds the combined one, and stores it only if the
                // field still holds what was read. If another thread changed the field in between,
                // the loop retries with the newer value.
                EventHandler eventStart;
                EventHandler eventOld = this.valueChanged;
                do
                {
                    eventStart = eventOld;
                    EventHandler eventValue = (EventHandler)System.Delegate.Combine(eventStart, value);
                    eventOld = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.valueChanged, eventValue, eventStart);
                }
                while ((object)eventOld != (object)eventStart);
            }
            remove
            {
                EventHandler eventStart;
                EventHandler eventOld = this.valueChanged;
                do
                {
                    eventStart = eventOld;
                    EventHandler eventValue = (EventHandler)System.Delegate.Remove(eventStart, value);
                    eventOld = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.valueChanged, eventValue, eventStart);
                }
                while ((object)eventOld != (object)eventStart);
            }
        }

		#endregion

        #region Properties
        [Browsable(false)]
        public new string  Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }

        [Description("Indicates value displayed in the control."), DefaultValue(0L)]
        public long Value
        {
            get
            {
                // Empty or unparseable text yields 0, so "" and "12a" both read as 0. The parse
                // result flag is ignored.
                long result = 0;
                bool okay = long.TryParse(this.Text, out result);
                return result;
            }
            set
            {
                // A value outside the range is written as the nearest bound. With MaxValue 100,
                // setting 250 writes "100". Writing Text raises ValueChanged through
                // OnTextChanged.
                if (value > this._maxValue)
                    this.Text = this._maxValue.ToString();
                else  if (value < this._minValue)
                    this.Text = this._minValue.ToString();
                else 
                    this.Text = value.ToString();
            }
        }
        [DefaultValue(false)]
        public bool ShowUpDown
        {
            get
            {
                // Always reports false and ignores assignments.
                return false;
            }
            set
            {
            }
        }

        [Description("Indicates maximum value that can be entered."), DefaultValue(long.MaxValue)]
        public long MaxValue
        {
            get { return this._maxValue; }
            set { this._maxValue = value; }
        }

        [Description("Indicates minimum value that can be entered."), DefaultValue(long.MinValue)]
        public long MinValue
        {
            get { return this._minValue; }
            set { this._minValue = value; }
        }

        public InputButtonSettings ButtonFreeText
        {
            get
            {
                return this.freeTextButton;
            }
        }

		public ElementStyle BackgroundStyle
		{
			get { return this.backgroundStyle; }
		}
        #endregion

        #region Protected Methods
        protected override void WndProc(ref Message m)
        {
            //If DataFormats.Text can be pasted, only numeric can be pasted.
            if (m.Msg == m_Paste)
            {
                // A read-only box swallows the paste message entirely.
                if (this.ReadOnly)
                    return;

                IDataObject idata = Clipboard.GetDataObject();
                if (idata.GetDataPresent(DataFormats.Text))
                {
                    long result = 0;
                    // The paste reaches the base class only when the whole clipboard text parses
                    // as a long. Otherwise the message is dropped and nothing is inserted.
                    if (long.TryParse(idata.GetData(DataFormats.Text).ToString(), out result))
                    {
                        base.WndProc(ref m);
                    }
                }
            }
            else
            {
                base.WndProc(ref m);
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Char.IsNumber also accepts other Unicode digits, such as superscripts, which is why
            // the next check exists.
            if (Char.IsNumber(e.KeyChar))//0-9
            {
                //Control and Number
                if (e.KeyChar == 178 || e.KeyChar == 179)
                {
                    e.Handled = true;//'² and'³ can't be inputted 
                }
                else
                {
                    e.Handled = false;
                }
            }
            else if (Char.IsControl(e.KeyChar))//Control
            {
                // Control characters such as backspace stay allowed so that editing keys still
                // work.
                e.Handled = false;//Can input
            }
            else
            {
                e.Handled = true;//disable key
            }
            base.OnKeyPress(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Validation runs after the base handler, when the typed character is already in Text.
            base.OnKeyUp(e);
            // validate parameter
            this.ValidateValue();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);

            // Raised for every text change, including the one made when ValidateValue clamps.
            // Typing past MaxValue can therefore raise two events for one keystroke.
            if (this.valueChanged != null)
            {
                this.valueChanged(this, new EventArgs());
            }
        }

        #endregion

        #region Private Methods
        private void ValidateValue()
        {
            // validate against maximum value
            if (this.Value > this._maxValue)
            {
                this.Value = this._maxValue;
            }
            // validate against minimum value
            if (this.Value < this._minValue)
            {
                this.Value = this._minValue;
            }
        }
        #endregion

		#region ISupportInitialize Members
		/// <summary>
		/// Empty, so the control does no deferred initialization.
		/// </summary>
		public void BeginInit()
		{
		}
		public void EndInit()
		{
		}
		#endregion
	}
}

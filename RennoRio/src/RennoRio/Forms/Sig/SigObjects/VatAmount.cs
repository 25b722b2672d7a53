/*
 * Shows a read-only, right-aligned tax amount on a movable form. The amount is computed from the
 * TOT_Amount, TOT_Quantity and TAX_Percent values, either passed in or read from the first row of
 * the owning form's DataSource. It is recalculated when a record is read (OnAfterRead) and,
 * through the static HandleSourceChanged handler, when a MovableDoubleBox bound to one of those
 * fields changes. Focus changes drive the form's validation highlighter, so Form must be assigned
 * before the control can take focus.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar.Validator;
using RennoRio;
using RennoRio.MovableControls;
using RennoRio.MovableControls.Interfaces;

namespace RennoRio.Forms.Sig.SigObjects
{
    [DesignerCategory("")]
    [ToolboxItem(false)]
    public class VatAmount : TextBoxX, IMovableControl
    {
        private IFormForMovableControls _Form;
        private bool _UserMode;
        internal bool afterDone;
        private List<MovableExpression> _ExpressionsToRefresh;


        /// <summary>
        /// The box is read-only because its text is always produced by RecalculateText rather than
        /// typed.
        /// </summary>
        public VatAmount()
        {
            Border.Class = "TextBoxBorder";
            Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            PreventEnterBeep = true;
            ReadOnly = true;
            this.Size = new System.Drawing.Size(100, 20);
            this.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        }


        #region Properties

        public IFormForMovableControls Form
        {
            get { return this._Form; }
            // Only the first non-null assignment takes effect; later assignments are ignored, so
            // the owning form cannot be swapped once set.
            set
            {
                if (this._Form == null)
                {
                    this._Form = value;
                }

            }
        }

        public bool UserMode
        {
            get { return this._UserMode; }
            set { this._UserMode = value; }
        }

        public bool AfterDone
        {
            get { return afterDone; }
            set { afterDone = value; }
        }

        public List<MovableExpression> ExpressionsToRefresh
        {
            get { return this._ExpressionsToRefresh; }
			set { this._ExpressionsToRefresh = value; }
        }

        #endregion


        #region Events

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            // Uses Form.Highlighter, so a control whose Form is still null fails here when it gets
            // focus.
            _Divers.ApplyValidationHighlight(this, Form.Highlighter, true);
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            // The highlight is cleared before the form is notified, so AfterLeaveControl sees the
            // control without an entering highlight.
            Form.Highlighter.SetHighlightColor(this, eHighlightColor.None);
            Form.AfterLeaveControl(this);
        }

        public delegate void AfterReadHandler(object sender, System.EventArgs e);

        [Category("Mercator")]
        [Browsable(true)]
        [Description("After reading current record value")]
        public event AfterReadHandler AfterRead;

        public virtual void OnAfterRead(System.EventArgs e)
        {
            // Passing three nulls makes every operand come from the current record row, so the
            // text matches the freshly read record before AfterRead handlers run.
            RecalculateText(null, null, null);
            if (AfterRead != null)
                AfterRead(this, e);
        }

        public delegate void BeforeWriteHandler(object sender, System.EventArgs e);

        [Category("Mercator")]
        [Browsable(true)]
        [Description("Before writing current record value")]
        public event BeforeWriteHandler BeforeWrite;

        public virtual void OnBeforeWrite(System.EventArgs e)
        {
            if (BeforeWrite != null)
                BeforeWrite(this, e);
        }
        public delegate void AfterWriteHandler(object sender, System.EventArgs e);

        [Category("Mercator")]
        [Browsable(true)]
        [Description("After writing current record value")]
        public event AfterWriteHandler AfterWrite;

        public virtual void OnAfterWrite(System.EventArgs e)
        {
            if (AfterWrite != null)
                AfterWrite(this, e);
        }

        #endregion

        /// <summary>
        /// Only acts when the sender is a MovableDoubleBox. Every VatAmount on that box's form is
        /// updated with the box's new value for the matching field; the other two operands come
        /// from the DataSource row. A Source other than the three listed fields recalculates
        /// nothing.
        /// </summary>
        internal static void HandleSourceChanged(object sender, System.EventArgs e)
        {
            if (sender is MovableDoubleBox)
            {
                MovableDoubleBox movableDbx = (MovableDoubleBox)sender;
                List<Control> controls = movableDbx.Form.FindMovableControlsByType(typeof(VatAmount));
                foreach (Control control in controls)
                {
                    VatAmount vat = (VatAmount)control;
                    if (movableDbx.Source == "TOT_Amount")
                        vat.RecalculateText(movableDbx.Value, null, null);
                    else if (movableDbx.Source == "TOT_Quantity")
                        vat.RecalculateText(null, movableDbx.Value, null);
                    else if (movableDbx.Source == "TAX_Percent")
                        vat.RecalculateText(null, null, movableDbx.Value);
                }
            }
        }

        /// <summary>
        /// Each null argument is replaced by the same-named column of DataSource.Rows[0], so Form
        /// and a DataSource with at least one row are required.
        /// </summary>
        internal void RecalculateText(object amount, object quantity, object percent)
        {
            double TOT_Amount = Convert.ToDouble(amount != null ? amount : this.Form.DataSource.Rows[0]["TOT_Amount"]);
            double TOT_Quantity = Convert.ToDouble(quantity != null ? quantity : this.Form.DataSource.Rows[0]["TOT_Quantity"]);
            double TAX_Percent = Convert.ToDouble(percent != null ? percent : this.Form.DataSource.Rows[0]["TAX_Percent"]);
            int DEC_DEV_B = Globals.DEC_DEV_B;
            // With a non-zero amount the tax is amount × percent / 100, e.g. 200 at 21 gives 42.
            // With a zero amount it is taken out of the quantity instead: 121 at 21 gives 121 −
            // 121/1.21 = 21. Both results are rounded to Globals.DEC_DEV_B decimals.
            double result = (TOT_Amount != 0) ? System.Math.Round((TOT_Amount * TAX_Percent) / 100, DEC_DEV_B) : System.Math.Round((TOT_Quantity - (TOT_Quantity / (1 + (TAX_Percent / 100)))), DEC_DEV_B);
            this.Text = result.ToString(Globals.PictBase);
        }

        #region IMovableControl Members

        /// <summary>
        /// The explicit IMovableControl members below only forward to the base control, so the
        /// interface and the control share one state.
        /// </summary>
        string IMovableControl.Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }

        bool IMovableControl.Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; }
        }

        bool IMovableControl.Focus()
        {
            return base.Focus();
        }

        Control IMovableControl.Parent
        {
            get
            {
                return base.Parent;
            }
            set
            {
                base.Parent = value;
            }
        }

        #endregion

    }
}

/*
 * Provides a billing toolbar button that turns a line of the billing form's lines grid into a
 * subtotal row. A click passes the form held in Form to AppendBillingLine, which picks or appends
 * a row in the engine's LIGNES table, labels and flags it, keeps a free row after it, commits grid
 * edits and raises the engine's subtotal notification. OnAfterRead disables the button when the
 * form has no lines editor or its engine is read-only. The three On… methods relay the read and
 * write stages to their matching events.
 */
#pragma warning disable 1591

namespace RennoRio.Forms.Billing.BillingObjects
{
    using System;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Collections.Generic;
    using System.ComponentModel;
    using RennoRio.MovableControls.Interfaces;
    using RennoRio.MovableControls.Tools;
    using RennoRio.MovableControls;
    using System.Windows.Forms;
    using System.Data;


    [DesignerCategory(""), ToolboxItem(false)]
    public class SubTotalButton : DevComponents.DotNetBar.ButtonX, IMovableControl
    {
        private IFormForMovableControls _Form;
        private bool _UserMode;
        internal bool afterDone;
        private List<MovableExpression> _ExpressionsToRefresh;

        public SubTotalButton()
        {
            this.AccessibleRole = AccessibleRole.PushButton;
            this.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            // 0x1c is 28, so the button is a 28 by 28 pixel square.
            this.Size = new Size(0x1c, 0x1c);
            this.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.Image = Dialogs2.Resources2.subtotal;
            this.Tooltip = _Divers.Iif_langue(Globals.Langue, "SubTotal", "SubTotal", "Sous total") + Dialogs2.StringPool.GetString(854673);
        }

        /// <summary>
        /// Reads the engine type from the shared MovableStatic.Form rather than from this button's
        /// own Form; the cast throws InvalidCastException if that form is not a BillingForm.
        /// </summary>
        internal static bool IsBillingTypeNotFive()
        {
            BillingForm billingForm = (BillingForm) MovableStatic.Form;
            return (billingForm.BillingEngine.Type != 5);
        }

        public IFormForMovableControls Form
        {
            get
            {
                return this._Form;
            }
            set
            {
                // Once _Form holds a form, later assignments are ignored, so the button stays
                // bound to the first non-null form it was given.
                if (this._Form == null)
                {
                    this._Form = value;
                }
            }
        }

        public bool UserMode
        {
            get
            {
                return this._UserMode;
            }
            set
            {
                this._UserMode = value;
            }
        }

        public bool AfterDone
        {
            get
            {
                return this.afterDone;
            }
            set
            {
                this.afterDone = value;
            }
        }

        public List<MovableExpression> ExpressionsToRefresh
        {
            get
            {
                return this._ExpressionsToRefresh;
            }
            set
            {
                this._ExpressionsToRefresh = value;
            }
        }


        /// <summary>
        /// Called after reading the record
        /// </summary>
        [Description("After reading current record value"), Browsable(true), Category("Torlevik")]
        public event AfterReadHandler AfterRead;

        /// <summary>
        /// raised after reading the record
        /// </summary>
        /// <param name="e"></param>
        public virtual void OnAfterRead(EventArgs e)
        {
            // Form must already hold a BillingForm here: an unset Form makes the next line throw,
            // and another form type makes the cast throw.
            BillingForm form = (BillingForm) this._Form;
            // This method only disables the button and never re-enables it, so after a read-only
            // or editor-less record it stays disabled until other code sets Enabled again.
            if (form.LinesEditor == null)
            {
                this.Enabled = false;
            }
            else if (form.BillingEngine.ReadOnly)
            {
                this.Enabled = false;
            }
            if (this.AfterRead != null)
            {
                this.AfterRead(this, e);
            }
        }

        /// <summary>
        /// called before writing the record
        /// </summary>
        [Category("Torlevik"), Browsable(true), Description("Before writing current record value")]
        public event BeforeWriteHandler BeforeWrite;

        /// <summary>
        /// raised before writing the record
        /// </summary>
        /// <param name="e"></param>
        public virtual void OnBeforeWrite(EventArgs e)
        {
            if (this.BeforeWrite != null)
            {
                this.BeforeWrite(this, e);
            }
        }


        /// <summary>
        /// Called after writing the record
        /// </summary>
        [Category("Torlevik"), Browsable(true), Description("After writing current record value")]
        public event AfterWriteHandler AfterWrite;

        /// <summary>
        /// raised after writing the record
        /// </summary>
        /// <param name="e"></param>
        public virtual void OnAfterWrite(EventArgs e)
        {
            if (this.AfterWrite != null)
            {
                this.AfterWrite(this, e);
            }
        }


        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // The base click runs first, so Click subscribers run before the subtotal row is
            // written.
            AppendBillingLine((BillingForm) this._Form);
        }

        /// <summary>
        /// Grid row indexes are used directly as LIGNES row indexes, so this relies on the grid
        /// showing the table's rows in the same order.
        /// </summary>
        internal static void AppendBillingLine(BillingForm form)
        {
            if (form.LinesEditor != null)
            {
                if (form.LinesEditor.Grid.CurrentRow != null)
                {
                    // A current row already flagged as a subtotal is left as it is and nothing is
                    // appended.
                    if (System.Convert.ToBoolean(form.BillingEngine.LIGNES.Rows[form.LinesEditor.Grid.CurrentRow.Index]["_ISTITRE"]))
                    {
                        return;
                    }
                }
                // An empty LIGNES table gets no subtotal at all, not even on an appended row.
                if (form.BillingEngine.LIGNES.Rows.Count != 0)
                {
                    int num;
                    // With no current row, or a current row whose TITRE is not empty, a new line
                    // is appended and its returned index is used; otherwise the current row itself
                    // becomes the subtotal.
                    if (form.LinesEditor.Grid.CurrentRow == null)
                    {
                        num = form.BillingEngine.AppendLine();
                    }
                    else if (form.BillingEngine.LIGNES.Rows[form.LinesEditor.Grid.CurrentRow.Index]["TITRE"].ToString() != "")
                    {
                        num = form.BillingEngine.AppendLine();
                    }
                    else
                    {
                        num = form.LinesEditor.Grid.CurrentRow.Index;
                    }
                    if (form.BillingEngine.TIERS == null)
                    {
                        form.BillingEngine.LIGNES.Rows[num]["LIBELLE"] = _Divers.Iif_langue(Globals.Langue, "Sous total", "Subtotal", "Sous total");
                    }
                    else
                    {
                        form.BillingEngine.LIGNES.Rows[num]["LIBELLE"] = _Divers.Iif_langue(form.BillingEngine.TIERS[form.BillingEngine.SigCliFou.Letter1 + "NOM"].ToString(), "Sous total", "Subtotal", "Sous total");
                    }
                    form.BillingEngine.LIGNES.Rows[num]["_ISTITRE"] = true;
                    // Example: with 3 rows and the subtotal written into row 2, num equals Count -
                    // 1, so a new row 3 is appended and the grid cursor moves to its first cell,
                    // leaving a free line after the subtotal.
                    if (num == (form.BillingEngine.LIGNES.Rows.Count - 1))
                    {
                        int num2 = form.BillingEngine.AppendLine();
                        form.LinesEditor.Grid.CurrentCell = form.LinesEditor.Grid.Rows[num2].Cells[0];
                        form.LinesEditor.Grid.Focus();
                    }
                    // Pending grid edits are committed before the subtotal is announced so the
                    // row carries the label and flag just written.
                    form.CommitEdits();
                    // Subscribers receive the row that was just labelled and flagged, not the
                    // trailing row appended above it.
                    form.BillingEngine.RaiseSubTotalAdded(form.BillingEngine.LIGNES.Rows[num]);
                }
            }
        }

        /// <summary>
        /// The explicit IMovableControl members forward to the base control, so code holding the
        /// interface reads and changes the button's real name, state and parent.
        /// </summary>
        string IMovableControl.Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                base.Name = value;
            }
        }

        bool IMovableControl.Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
            }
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

        bool IMovableControl.Focus()
        {
            return base.Focus();
        }


        /// <summary>
        /// The three handler types share EventHandler's signature, so each event passes this button
        /// as sender together with the caller's EventArgs.
        /// </summary>
        public delegate void AfterReadHandler(object sender, EventArgs e);

        public delegate void AfterWriteHandler(object sender, EventArgs e);

        public delegate void BeforeWriteHandler(object sender, EventArgs e);
    }
}

#pragma warning restore 1591

/*
 * Builds the button strip shown on a SigForm: a centred Ok button, hidden Back and Save-and-close
 * buttons on the right, optional identity-card reader buttons on the left and, from version 830, a
 * mass-adding button. Clicking mass-adding runs EnterNewRecordMode. That method switches the
 * owning form to a new blank record through Form.ExtraHelperInstance's buttons, pre-fills contract
 * fields when a billing form is the parent, and puts each movable control back into user mode.
 * Save-and-close then fills tact details from a billing or booking parent, writes the record, and
 * closes the form with OK only when the write succeeds. OnSizeChanged keeps the buttons placed
 * when the strip is resized.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using DevComponents.DotNetBar;
using RennoRio;
using RennoRio.BoutonsPro;
using RennoRio.Sig;
using RennoRio.MovableControls;
using RennoRio.MovableControls.Interfaces;
using RennoRio.Forms.Sig;
using RennoRio.Forms.Sig.SigClasses;
using RennoRio.Forms.Sig.SigGrids;
using RennoRio.Forms.Booking;
using RennoRio.Forms.Billing;
using static RennoRio.Engine.Gescom.Billing;

namespace Dialogs2
{
    /// <summary>
    /// Panel holding the action buttons of one SigForm. It keeps a reference to that form so its
    /// handlers can change the form's data, buttons and dialog result.
    /// </summary>
    [ToolboxItem(false), DesignerCategory("")]
    internal class SigButtonsForm : BleuPro
    {
        #region Variables

        /// <summary>
        /// Centred in the strip and tagged with DialogResult.OK.
        /// </summary>
        internal ButtonX OkButton;
        /// <summary>
        /// Hidden until new-record mode shows the ExtraHelperInstance copy and makes it the form's
        /// Escape button.
        /// </summary>
        internal ButtonX CancelButton;
        /// <summary>
        /// Hidden until new-record mode; its Click handler is attached only when mass-adding
        /// starts.
        /// </summary>
        internal ButtonX SaveCloseButton;
        /// <summary>
        /// Stays null when the version number is below 830, so every use checks for null.
        /// </summary>
        internal ButtonX AddButton;
        /// <summary>
        /// Owning form, set first in the constructor because the buttons and handlers read its
        /// width, Sig and SigData.
        /// </summary>
        SigForm Form;

        #endregion

        #region Construction

        public SigButtonsForm(SigForm form)
        {
            this.Form = form;

            #region OkButton

            OkButton = new ButtonX();
            OkButton.AccessibleRole = AccessibleRole.PushButton;
            OkButton.Anchor = AnchorStyles.None;
            OkButton.BackColor = Color.Transparent;
            OkButton.ColorTable = eButtonColor.Flat;
            OkButton.Image = Resources2.filtrer16;
            // The centre is computed before Size gives the button its 131 px width, so it uses
            // whatever width the button has at this point. OnSizeChanged recentres it with the
            // real width.
            OkButton.Location = new Point((this.Width - OkButton.Width) / 2, 16);
            OkButton.Name = "oK";
            OkButton.Size = new Size(131, 29);
            OkButton.TabIndex = 6;
            OkButton.Text = _Divers.Iif_langue(Globals.Langue, "Validate", "Validar", "Valider");
            // Lets the button end a modal dialog with OK.
            OkButton.DialogResult = DialogResult.OK;
            this.Controls.Add(OkButton);

            #endregion

            #region CancelButton

            CancelButton = new ButtonX();
            CancelButton.AccessibleRole = AccessibleRole.PushButton;
            CancelButton.BackColor = Color.Transparent;
            CancelButton.ColorTable = eButtonColor.Flat;
            CancelButton.Image = Resources2.cancelclose32;
            CancelButton.Size = new Size(120, 48);
            // Back sits 290 px from the strip's right edge and Save-and-close sits 148 px from it.
            // With both buttons 120 px wide, that leaves a 22 px gap between them (290 - 148 -
            // 120).
            CancelButton.Location = new Point(this.Width - 290, 5);
            CancelButton.Name = "cancelX";
            CancelButton.SubItemsExpandWidth = 16;
            CancelButton.TabIndex = 6;
            CancelButton.Text = _Divers.Iif_langue(Globals.Langue, "Back", "Voltar", "Retour");
            CancelButton.Visible = false;

            this.Controls.Add(CancelButton);

            #endregion

            #region SaveCloseButton
            
            SaveCloseButton = new ButtonX();
            SaveCloseButton.AccessibleRole = AccessibleRole.PushButton;
            SaveCloseButton.BackColor = Color.Transparent;
            SaveCloseButton.ColorTable = eButtonColor.Flat;
            SaveCloseButton.Image = Resources2.saveclose32;
            SaveCloseButton.Size = new Size(120, 48);
            SaveCloseButton.Location = new Point(this.Width - 148, 5);
            SaveCloseButton.Name = "saveAndCloseX";
            SaveCloseButton.SubItemsExpandWidth = 16;
            SaveCloseButton.TabIndex = 7;
            SaveCloseButton.Text = _Divers.Iif_langue(Globals.Langue, "Save and close", "Gravar e fechar", "Suavrgarder et fermer");
            SaveCloseButton.Visible = false;
            this.Controls.Add(SaveCloseButton);

            #endregion

            #region Computers Buttons

            // With Freedelity also available, a drop-down button offers both readers. Otherwise a
            // single eID button is added. Both sit at (10, 5).
            if (Globals.IsEidAvailable)
            {

                if (Globals.IsFreedelityAvailable)
                {
                    ButtonXPro sc = new ButtonXPro();
                    sc.Size = new Size(120, 48);
                    sc.Location = new Point(10, 5);
                    sc.TabIndex = 7;
                    sc.SubItemsExpandWidth = 16;
                    sc.AccessibleRole = AccessibleRole.PushButton;
                    if (sc != null)
                    {
                        ButtonItemPro b1 = new ButtonItemPro();
                        b1.GlobalItem = false;
                        b1.Image = Resources2.freedelity16;
                        b1.Image32 = Resources2.freedelity32;
                        b1.Name = "Freedelity";
                        b1.Text = "Freedelity";
                        b1.TextE = "Freedelity";
                        b1.TextN = "Freedelity";
                        // Items raise Execute rather than Click, so the Freedelity item is routed
                        // to scFreedelity_Click here.
                        b1.Execute += new ButtonItemPro.ExecuteHandler(scFreedelity_Click);
                        sc.SubItems.Add(b1);

                        ButtonItemPro b = new ButtonItemPro();
                        b.GlobalItem = false;
                        b.Image = Resources2.eid16;
                        b.Image32 = Resources2.eid32;
                        b.Name = "eID";
                        b.Text = "ID carte";
                        b.TextE = "eID";
                        b.TextN = "ID-kart";
                        b.Execute += new ButtonItemPro.ExecuteHandler(scEid_Click);
                        sc.SubItems.Add(b);

                        
                    }
                    this.Controls.Add(sc);
                }
                else
                {
                    ButtonX sc = new ButtonX();
                    sc.AccessibleRole = AccessibleRole.PushButton;
                    sc.BackColor = Color.Transparent;
                    sc.ColorTable = eButtonColor.Flat;
                    sc.Image = Resources2.eid32;
                    sc.Size = new Size(120, 48);
                    sc.Location = new Point(10, 5);
                    sc.Name = "eID";
                    sc.SubItemsExpandWidth = 16;
                    sc.TabIndex = 7;
                    sc.Text = _Divers.Iif_langue(Globals.Langue, "ID-kart", "eID", "ID carte");
                    sc.Click += new EventHandler(scEid_Click);
                   
                    this.Controls.Add(sc);
                }
            }

            #endregion

            #region AddButton

            // Below 830, AddButton is never created and stays null.
            if (Globals.VersionNumber >= 830)
            {
                AddButton = new ButtonX();
                AddButton.AccessibleRole = AccessibleRole.PushButton;
                AddButton.BackColor = Color.Transparent;
                AddButton.ColorTable = eButtonColor.Flat;
                AddButton.Image = Resources2.wadd32;
                AddButton.Size = new Size(120, 48);
                // Placed from the owning form's width, not the strip's. For an 800 px form the
                // left edge is 800 - 120 - 25 = 655.
                AddButton.Location = new Point(form.Width - 120 - 25, 5);
                AddButton.Name = "massAdd";
                AddButton.SubItemsExpandWidth = 16;
                AddButton.TabIndex = 9;
                AddButton.Text = _Divers.Iif_langue(Globals.Langue, "Mass\r\nadding", "Adição\r\nem massa", "Ajout\r\nen masse");
                // A per-module permission column on the current user controls this button. If the
                // column is absent the button stays enabled; only a value that converts to false
                // disables it.
                if (Globals.CurrentUser.Table.Columns.Contains(form.Sig.Module + "_uActiveMassAjout"))
                {
                    if (!Convert.ToBoolean(Globals.CurrentUser[form.Sig.Module + "_uActiveMassAjout"]))
                    {
                        AddButton.Enabled = false;
                    }
                }
                AddButton.Click += new EventHandler(OnAddClick);

                this.Controls.Add(AddButton);
            }
            #endregion
        }

        /// <summary>
        /// Passes the owning form to Sig so the card data can be applied to it; scEid_Click does
        /// the same for the eID reader.
        /// </summary>
        void scFreedelity_Click(object sender, EventArgs e)
        {
            Form.Sig.RunFreedelityAssembly(Form);
        }

        void scEid_Click(object sender, EventArgs e)
        {
            Form.Sig.RunSigAssembly(Form);
        }

        #endregion

        #region Mass Ajout

        /// <summary>
        /// Switches the form to a blank record first, then lets Save-and-close write it.
        /// </summary>
        internal void OnAddClick(object sender, EventArgs e)
        {
            EnterNewRecordMode();

            SaveCloseButton.Click += new EventHandler(saveAndCloseX_Click);

        }

        /// <summary>
        /// Turns the owning form into entry of a new record. It swaps which buttons are shown,
        /// loads a blank record, optionally links it to the parent billing party, and resets
        /// read-only state, user mode and validators on every movable control.
        /// </summary>
        internal void EnterNewRecordMode()
        {
            // None keeps the form open, even if an earlier step set a closing result.
            Form.DialogResult = System.Windows.Forms.DialogResult.None;

            Form.ExtraHelperInstance.OkButton.Visible = false;
            if (AddButton != null) { AddButton.Visible = false; }

            Form.ExtraHelperInstance.CancelButton.DialogResult = DialogResult.Cancel;
            Form.ExtraHelperInstance.CancelButton.Visible = true;

            // Escape now triggers Back, and clearing AcceptButton stops Enter from acting as the
            // hidden Ok button.
            Form.CancelButton = Form.ExtraHelperInstance.CancelButton;
            Form.AcceptButton = null;

            Form.ExtraHelperInstance.SaveCloseButton.Visible = true;

            // The auto-number column is blanked after the blank record is loaded. After a
            // successful Write, saveAndCloseX_Click reads it back into ModuleLabelText.
            Form.SigData.FillNewRecord(Form.DataSource, true);
            Form.DataSourceRow[Form.SigData.Letter1 + "numautoforme"] = "";
            
           
            // Only PROJ and DEST records opened from a BillingForm are linked. A sale fills the
            // client number, a purchase fills the supplier number, and the column name has Letter1
            // inserted after "f".
            if ((Form.SigData.Module == _SigEnum.PROJ || Form.SigData.Module == _SigEnum.DEST) && Form.parentForm != null)
            {
                
                if (Form.parentForm is BillingForm)
                {
                    BillingForm billingForm = (BillingForm)Form.parentForm;

                    if (billingForm.BillingEngine.Client != null && billingForm.BillingEngine.TypeVA.Equals(TypeVAEnum.Sale))
                    {
                        if (Form.DataSource.Columns.Contains(String.Format("f{0}_objetcontractcli", Form.SigData.Letter1)))
                        {
                            string colObjetCli = String.Format("f{0}_objetcontractcli", Form.SigData.Letter1);
                            Form.DataSourceRow[colObjetCli] = billingForm.BillingEngine.Client["f_numerocli"];
                            foreach(Control c in Form.FindMovableControlsBySource(colObjetCli))
                            {
                                if (c is MovableTextBox)
                                {
                                    MovableTextBox mtb = (MovableTextBox)c;
                                    // Refreshes the label that shows the linked record, only for
                                    // text boxes that have such a label.
                                    if (mtb.labelTargetSig != null) mtb.UpdateTargetLabel();
                                }
                            }
                        }
                    }
                    else if (billingForm.BillingEngine.Header != null && billingForm.BillingEngine.TypeVA.Equals(TypeVAEnum.Purchase))
                    {
                        if (Form.DataSource.Columns.Contains(String.Format("f{0}_objetcontractfou", Form.SigData.Letter1)))
                        {
                            string colObjetCli = String.Format("f{0}_objetcontractfou", Form.SigData.Letter1);
                            Form.DataSourceRow[colObjetCli] = billingForm.BillingEngine.Header["f_numerofou"];
                            foreach (Control c in Form.FindMovableControlsBySource(colObjetCli))
                            {
                                if (c is MovableTextBox)
                                {
                                    MovableTextBox mtb = (MovableTextBox)c;
                                    if (mtb.labelTargetSig != null) mtb.UpdateTargetLabel();
                                }
                            }
                        }
                    }
                }
            }

            foreach (Control ch in Form.MovableControls.Values)
            {
                if (ch is IMovableControlReadOnlyReadOnlyOri && ch is IMovableControl)
                {
                    IMovableControlReadOnlyReadOnlyOri ch1 = (IMovableControlReadOnlyReadOnlyOri)ch;
                    // Only controls not already read-only are checked. A control becomes read-only
                    // when the user's u_level is below its Niveau2Ori, or when the user's class
                    // cannot see its Dept2Ori.
                    if (!ch1.ReadOnly)
                    {

                        //Niveau 1
                        if (Convert.ToInt32(Globals.CurrentUser["u_level"]) < ch1.Niveau2Ori)
                        {
                            ch1.ReadOnly = true;
                        }
                        //Visible
                        else if (!MercatorController.General.IsDeptVisible(Globals.CurrentUser["u_classs"].ToString(), ch1.Dept2Ori))
                        {
                            ch1.ReadOnly = true;
                        }
                    }
                }

                // The direct cast throws InvalidCastException for any entry in MovableControls
                // that does not implement IMovableControl.
                IMovableControl ch2 = (IMovableControl)ch;
                // OnAfterRead runs before UserMode is set, so each control reacts to the new
                // record before entering user mode.
                ch2.OnAfterRead(new EventArgs());
                ch2.UserMode = true;

                if (ch is IMovableControlWithSource)
                {
                    IMovableControlWithSource ch3 = (IMovableControlWithSource)ch;
                    // Validators are re-enabled so the new record is checked on entry.
                    if (ch3.Validator != null)
                        ch3.Validator.Enabled = true;
                }

                if (ch is StockDispo)
                {
                    StockDispo s = (StockDispo)ch;
                    // Clears the stock rows left over from the previously shown record; this is
                    // skipped when the grid has no data source.
                    if (s.Grid.DataSource != null) ((DataTable)s.Grid.DataSource).Rows.Clear();
                }
            }

            // Runs once, after every control has been reset.
            Form.Sig.NotifyControlsAfterRead(Form);
        }

        /// <summary>
        /// Fills TactSigDetails from the parent form when the module is TACT, writes the record,
        /// and closes with OK on success.
        /// </summary>
        void saveAndCloseX_Click(object sender, EventArgs e)
        {
            // Reset first so details from an earlier save do not carry over to a non-TACT or
            // parentless form.
            Form.TactSigDetails = null;

            if (Form.SigData.Module == _SigEnum.TACT)
            {
                if (Form.parentForm != null && Form.parentForm is BillingForm)
                {
                    BillingForm billingForm = (BillingForm)Form.parentForm;
                    if (billingForm.BillingEngine.Client != null && billingForm.BillingEngine.TypeVA.Equals(TypeVAEnum.Sale))
                    {
                        Form.TactSigDetails = new TactSigInfo(_SigEnum.CLI, billingForm.BillingEngine.Client["f_numerocli"].ToString());
                    }
                    else if (billingForm.BillingEngine.Header != null && billingForm.BillingEngine.TypeVA.Equals(TypeVAEnum.Purchase))
                    {
                        Form.TactSigDetails = new TactSigInfo(_SigEnum.FOU, billingForm.BillingEngine.Header["f_numerofou"].ToString());
                    }
                }
            }


            // In booking, Type 1 links the customer and Type 2 links the supplier. With Type 1 and
            // a null CustomerRow, the supplier branch still requires Type 2, so nothing is set.
            if (Form.SigData.Module == _SigEnum.TACT && Form.parentForm != null && Form.parentForm is BookingForm)
            {
                BookingForm bookingForm = (BookingForm)Form.parentForm;
                if (bookingForm.BookingEngine.CustomerRow != null && bookingForm.BookingEngine.Type == 1)
                {
                    Form.TactSigDetails = new TactSigInfo(_SigEnum.CLI, bookingForm.BookingEngine.CustomerRow["f_numerocli"].ToString());
                }
                else if (bookingForm.BookingEngine.SupplierRow != null)
                {
                    if (bookingForm.BookingEngine.Type == 2)
                    {
                        Form.TactSigDetails = new TactSigInfo(_SigEnum.FOU, bookingForm.BookingEngine.SupplierRow["f_numerofou"].ToString());
                    }
                }
            }

            // If Write returns false, the form stays open in new-record mode so the entry can be
            // corrected.
            if (Form.SigData.Write(Form, true))
            {
                Form.ModuleLabelText = Form.DataSourceRow[Form.Sig.Letter1 + "numautoforme"].ToString();

                Form.DialogResult = System.Windows.Forms.DialogResult.OK;
                Form.Close();
            }
        }

        #endregion

        /// <summary>
        /// The null checks let this run before the constructor has created the buttons, and when
        /// AddButton was never created.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

           
            if (OkButton != null) OkButton.Left = (this.Width - OkButton.Width) / 2;
            if (CancelButton != null && SaveCloseButton != null)
            {
                // Uses the same right-edge offsets as the constructor, so Back and Save-and-close
                // keep their 22 px gap.
                SaveCloseButton.Left = this.Width - 148;
                CancelButton.Left = this.Width - 290;
            }
            // Like the constructor, this uses the owning form's width, so the button keeps its 25
            // px right margin.
            if (AddButton != null) AddButton.Left = Form.Width - 120 - 25;

        }

    }
}

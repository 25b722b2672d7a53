/*
 * Shows one module's action history as a tree, filled on Load from the DataTable and SQL text
 * passed to the constructor. The title is a localized prefix followed by the module's caption. An
 * optional customizer object gets hooks when the form loads and when it closes, if it implements
 * the matching interface. ShowActionsDialog lets the user query again: it restores the last dialog
 * settings, and on OK it reloads the table, keeps the new query and settings, and refills the
 * tree.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;

using RennoRio.Forms;
using RennoRio.Forms.Hist;


using RennoRio.Sig;
using RennoRio.Forms.Sig;
using RennoRio.Forms.Hist.HistDialogs;
using RennoRio.Forms.Sig.SigClasses;


using Dialogs2;

namespace RennoRio.Forms.Hist
    {
    public class HistParentActionsForm : RennoRio._BaseClasses.BaseForm
        {
        private _SigEnum _module;
        private string _reqSql;
        private string _dialogConfig;
        /// <summary>
        /// This field is untyped. It is only tested at run time against the load and closed
        /// customizer interfaces, so a hook the object does not implement is skipped. It is also
        /// passed on to the dialog and to LoadActionsTable.
        /// </summary>
        internal object formCustomizer;
        private DataTable _dt;
        private SigForm _sigForm;

        public HistParentActionsForm(DataTable dt, _SigEnum module, string reqSql, string dialogConfig, object customizer, SigForm sigForm) : base(Dialogs2.StringPool.GetString(760) + module)
            {
            _module = module;
            _reqSql = reqSql;
            _dialogConfig = dialogConfig;
            formCustomizer = customizer;
            _dt = dt;
            _sigForm = sigForm;

            // InitializeComponent must run first because it creates actionsTreeControl. Calling
            // InitializeColumns before it would use a null field.
            InitializeComponent();
            actionsTreeControl.InitializeColumns();

            Text = _Divers.Iif_langue(Globals.Langue, "Historique des transactions ", "History of actions ", "Historique des transactions ");
            // _none has no signature to look up, so the title keeps just the localized
            // prefix.
            if (_module != _SigEnum._none)
                {
                SigBase sig = _SigsStatic.SigByModule(_module);
                Text = Text + " - " + sig.Caption[Globals.Langue];
                }
            }

        public _SigEnum Module
            {
            get { return _module; }
            }

        public ActionsTreeControl ActionsTreeControl
            {
            get { return actionsTreeControl; }
            }

        private void ActionsForm_Load(object sender, EventArgs e)
            {
            // The tree is filled before the load customizer runs, so the customizer sees a
            // populated control.
            actionsTreeControl.LoadFromQuery(_dt, _reqSql);

            if (formCustomizer != null && formCustomizer is ICustomizers.IFormLoadCustomizer)
                {
                ICustomizers.IFormLoadCustomizer customizer = (ICustomizers.IFormLoadCustomizer)formCustomizer;
                customizer.FormLoadCustomize(this);
                }
            }

        private void ActionsForm_FormClosed(object sender, FormClosedEventArgs e)
            {
            if (formCustomizer != null)
                {
                if (formCustomizer is ICustomizers.IFormClosedCustomizer)
                    {
                    ICustomizers.IFormClosedCustomizer customizer = (ICustomizers.IFormClosedCustomizer)formCustomizer;
                    customizer.FormClosedCustomize(this);
                    }
                }
            }

        internal void ShowActionsDialog()
            {
            using (HistAskActions dialog = new HistDialogs.HistAskActions(_module, formCustomizer, _sigForm, CheckState.Checked))
                {
                // Restores the dialog's controls from the text saved after the last OK, so the
                // user sees their previous criteria again.
                HistDialogHelper.ApplyTagValues(dialog, _dialogConfig);

                DialogResult dialogResult = dialog.ShowDialog(Globals.iw);
                // Any other result, such as Cancel, leaves the query, the saved settings and the
                // tree as they were.
                if (dialog.DialogResult == DialogResult.OK)
                    {
                    switch (dialogResult)
                        {
                        case DialogResult.OK:
                            string newReqSql = dialog.query;
                            // The query is passed by ref, so LoadActionsTable can rewrite it. The
                            // rewritten text is what gets stored and used to fill the tree.
                            DataTable dtRetour = HistActionsForm.LoadActionsTable(ref newReqSql, formCustomizer);
                            dialog.comboBoxAction.Enabled = true;
                            // Saves the dialog state for the next call. Only _reqSql and this
                            // setting change here; _dt keeps the table that was passed to the
                            // constructor.
                            _dialogConfig = HistDialogHelper.CollectText(dialog);
                            _reqSql = newReqSql;
                            actionsTreeControl.LoadFromQuery(dtRetour, newReqSql);
                            break;
                        }
                    }
                }
            }

        protected override void Dispose(bool disposing)
            {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
            }

        #region Conception du C#
        private IContainer components;
        private ActionsTreeControl actionsTreeControl;


        private void InitializeComponent()
            {
            this.actionsTreeControl = new RennoRio.Forms.Sig.SigClasses.ActionsTreeControl();
            this.SuspendLayout();
            // 
            // actionsTreeControl
            // 
            this.actionsTreeControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.actionsTreeControl.Location = new System.Drawing.Point(0, 0);
            this.actionsTreeControl.Name = "actionsTreeControl";
            this.actionsTreeControl.Size = new System.Drawing.Size(719, 473);
            this.actionsTreeControl.TabIndex = 1;
            // 
            // ActionsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(719, 473);
            this.Controls.Add(this.actionsTreeControl);
            this.Name = "ActionsForm";
            this.ShowIcon = false;
            this.Text = "ActionsForm";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ActionsForm_FormClosed);
            this.Load += new System.EventHandler(this.ActionsForm_Load);
            this.ResumeLayout(false);

            }
        #endregion
        }
    }

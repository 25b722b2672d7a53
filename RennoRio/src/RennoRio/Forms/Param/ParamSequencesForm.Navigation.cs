/*
 * Binds the header labels and the tab-page controls to the shared bindingSource, removes those
 * bindings, and moves through its rows. Browsing and the first/previous/next/last buttons all act
 * on the CurrencyManager that BindingContext returns for bindingSource. Each navigation handler
 * first calls ValidateCurrentRow and stops if it fails. After a move it calls RefreshRowState.
 * ClearBindings undoes what BindTabControls sets up, so the two are expected to run in pairs.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;

using Dialogs2;

namespace RennoRio.Forms.Param
{
    public partial class ParamSequencesForm : _BaseClasses.BaseForm, Interfaces.IExternalForm, IDisposable, Interfaces.IEditMenuNew, Interfaces.IEditMenuDuplicate, Interfaces.IEditMenuDelete, Interfaces.IEditMenuNewDuplicateDelete, Interfaces.IFileMenuExport, Interfaces.IFileMenuImport
    {
        /// <summary>
        /// Only the direct children of each tab page are checked for IBindableControl. Bindable
        /// controls nested inside a panel or group box on a page are not reached.
        /// </summary>
        private void BindTabControls()
        {
            // DataSourceUpdateMode.Never makes these label bindings one-way, so the labels display
            // row values but never write back to the source. The binding objects returned here are
            // not used afterwards.
            var titleLabelBinding = titleLabel.DataBindings.Add(StringPool.GetString(9748), bindingSource, StringPool.GetString(23601), false, DataSourceUpdateMode.Never);
            var subtitleLabelBinding = subtitleLabel.DataBindings.Add(StringPool.GetString(9748), bindingSource, StringPool.GetString(957877), false, DataSourceUpdateMode.Never);
            foreach (TabPage Page in tabControl.TabPages)
            {
                foreach (Control ctl in Page.Controls)
                {
                    if (ctl is Interfaces.IBindableControl)
                    {
                        ((Interfaces.IBindableControl)ctl).CreateBinding(bindingSource);
                    }
                }
            }
        }
        private void ClearBindings()
        {
            // Text is blanked before the bindings are removed so the labels do not keep showing
            // the last row's values once unbound.
            titleLabel.Text = "";
            titleLabel.DataBindings.Clear();
            subtitleLabel.Text = "";
            subtitleLabel.DataBindings.Clear();
            foreach (TabPage Page in tabControl.TabPages)
            {
                foreach (Control ctl in Page.Controls)
                {
                    if (ctl is Interfaces.IBindableControl)
                    {
                        ((Interfaces.IBindableControl)ctl).ClearBinding();
                    }
                }
            }
        }
        private void OnBrowseClick(object sender, EventArgs e)
        {
            var columns = CreateBrowseColumns();
            // The dialog receives the form's own CurrencyManager and the column set, and it is
            // owned by Globals.iw. The using block disposes it when it closes.
            using (var browseForm = new BrowseForm((string)null, BindingContext[bindingSource] as CurrencyManager, columns))
            {
                var dialogResult = browseForm.ShowDialog(Globals.iw);
                // Row state is refreshed only when the dialog ends with OK. Cancelling leaves the
                // form untouched.
                if (browseForm.DialogResult == DialogResult.OK)
                {
                    RefreshRowState();
                }
            }
        }
        private DataGridViewColumn[] CreateBrowseColumns()
        {
            DataGridViewTextBoxColumn column1 = new DataGridViewTextBoxColumn();
            // All three language arguments are the same pooled string, so this header does not
            // change with Globals.Langue.
            column1.HeaderText = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(720935), StringPool.GetString(720935), StringPool.GetString(720935));
            column1.Width = 100;
            column1.DataPropertyName = StringPool.GetString(957877);
            DataGridViewTextBoxColumn column2 = new DataGridViewTextBoxColumn();
            column2.HeaderText = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(694317), StringPool.GetString(1055893), StringPool.GetString(24450));
            column2.Width = 70;
            column2.DataPropertyName = StringPool.GetString(23601);
            DataGridViewTextBoxColumn column3 = new DataGridViewTextBoxColumn();
            column3.HeaderText = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(353372), StringPool.GetString(670392), StringPool.GetString(353387));
            column3.Width = 200;
            // The bound column name depends on the language: the pooled prefix is followed by
            // Globals.Langue.ToString(), so a value that prints as 2 binds to the prefix plus "2".
            column3.DataPropertyName = StringPool.GetString(114952) + Globals.Langue.ToString();
            DataGridViewTextBoxColumn column4 = new DataGridViewTextBoxColumn();
            // The header reuses headerLabel's current text with one pooled substring removed.
            column4.HeaderText = headerLabel.Text.Replace(StringPool.GetString(518576), "");
            column4.Width = 150;
            column4.DataPropertyName = StringPool.GetString(60248);
            return new DataGridViewColumn[] { column1, column2, column3, column4 };
        }
        private void OnFirstClick(object sender, EventArgs e)
        {
            // A failed validation leaves the position unchanged and skips the refresh.
            if (ValidateCurrentRow() == false)
                return;
            var currencyManager = BindingContext[bindingSource] as CurrencyManager;
            // The Count check avoids setting a position on an empty list.
            if (currencyManager.Count != 0)
                currencyManager.Position = 0;
            RefreshRowState();
        }
        private void OnPreviousClick(object sender, EventArgs e)
        {
            if (ValidateCurrentRow() == false)
                return;
            var currencyManager = BindingContext[bindingSource] as CurrencyManager;
            // On the first row the position stays at 0, but the row state is still refreshed.
            if (currencyManager.Position > 0)
                currencyManager.Position -= 1;
            RefreshRowState();
        }
        private void OnNextClick(object sender, EventArgs e)
        {
            if (ValidateCurrentRow() == false)
                return;
            var currencyManager = BindingContext[bindingSource] as CurrencyManager;
            // With 5 rows at position 4, the test 4 < 4 fails, so the position stays on the last
            // row.
            if (currencyManager.Position < currencyManager.Count - 1)
                currencyManager.Position += 1;
            RefreshRowState();
        }
        private void OnLastClick(object sender, EventArgs e)
        {
            if (ValidateCurrentRow() == false)
                return;
            var currencyManager = BindingContext[bindingSource] as CurrencyManager;
            // With 5 rows this sets the position to 4. An empty list is left as it is.
            if (currencyManager.Count != 0)
                currencyManager.Position = currencyManager.Count - 1;
            RefreshRowState();
        }
    }
}

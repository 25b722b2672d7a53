/*
 * Dialog that collects a location, a cutoff date and a reference, then returns OK only after the
 * user confirms a yes/no question. The constructor sets texts and defaults, the Load handler fills
 * the location list from a database query and preselects an entry, and the confirm handler checks
 * the selection and asks for confirmation. The caller reads the results from the internal
 * DepotCombo, DateInput and NoteTextBox controls.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace RennoRio.Forms.Inventory.InventoryDialogs
{
    public partial class InventoryAskQuickReset : RennoRio._BaseClasses.BaseForm2007
    {
        public InventoryAskQuickReset()
        {
            InitializeComponent();
            pbxPictoInfo.Image = _Divers.GetSystemImageQuestion();
            _Divers.ChangeForeColor(TextPanel);
            TextPanel.Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(938436), StringTable.StringPool.GetString(938576), StringTable.StringPool.GetString(938732));
            btnAnnuler.Text = MercatorApi.Api.Iif_langue(Globals.Langue, 1);
            // Replaces the fixed date set at design time, so the cutoff defaults to today.
            DateInput.Value = DateTime.Today;
            mylabel6.Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(885537), StringTable.StringPool.GetString(937388), StringTable.StringPool.GetString(937403));
            mylabel12.Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(938886), StringTable.StringPool.GetString(938899), StringTable.StringPool.GetString(938886));
            mylabel4.Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(885279), StringTable.StringPool.GetString(885329), StringTable.StringPool.GetString(885304));
            // Caps the reference at the length of a field taken from FieldListLignes, so typed
            // text cannot exceed it.
            NoteTextBox.MaxLength = Globals.EngineDiverseInstance.FieldListLignes[StringTable.StringPool.GetString(69911)].Length;
        }

        private void InventoryAskQuickReset_Load(object sender, EventArgs e)
        {
            string userField = StringTable.StringPool.GetString(24301);
            // The middle fragment is added only when the current user's field is non-empty, and it
            // embeds that field's value in the query.
            string sql = StringTable.StringPool.GetString(885683)
                + MercatorApi.Api.Iif(Globals.CurrentUser[userField].ToString() != "",
                    StringTable.StringPool.GetString(873187) + Globals.CurrentUser[userField].ToString() + StringTable.StringPool.GetString(873230),
                    "")
                + StringTable.StringPool.GetString(284293);
            DataSet ds = MercatorApi.Api.Zselect(Globals.RepDataValue, sql);
            // With no result or no rows there is nothing to choose, so confirming is disabled and
            // the dialog can only be cancelled.
            if (ds == null || ds.Tables[0].Rows.Count == 0)
            {
                btnValider.Enabled = false;
                return;
            }
            MercatorApi.Api.TrimEndDataTable(ds.Tables[0]);
            string idColumn = StringTable.StringPool.GetString(4610);
            DepotCombo.DisplayMember = StringTable.StringPool.GetString(17453);
            DepotCombo.ValueMember = idColumn;
            DepotCombo.DataSource = ds.Tables[0];
            // Selects Globals.DepotDefCustom when a row matches it; otherwise the first row is
            // selected.
            if (ds.Tables[0].Select(string.Format(StringTable.StringPool.GetString(72234), MercatorApi.Api.UnquoteSql(Globals.DepotDefCustom))).Length > 0)
            {
                DepotCombo.SelectedValue = Globals.DepotDefCustom;
                return;
            }
            DepotCombo.SelectedValue = ds.Tables[0].Rows[0][idColumn];
        }

        private void btnValider_Click(object sender, EventArgs e)
        {
            // A null SelectedValue means no location is chosen, so the dialog stays open and focus
            // moves to the list.
            if (DepotCombo.SelectedValue == null)
            {
                _Divers.FocusError(DepotCombo);
                return;
            }
            string question = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(937968), StringTable.StringPool.GetString(938067), StringTable.StringPool.GetString(938168))
                + StringTable.StringPool.GetString(5503)
                + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(31294), StringTable.StringPool.GetString(31315), StringTable.StringPool.GetString(31342));
            // Answering no leaves the dialog open with no result set.
            if (!Dialogs.AnswerYesNo(question))
                return;
            DialogResult = DialogResult.OK;
        }
    }
}

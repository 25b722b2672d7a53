/*
 * Collects a name, a mail address and a role value, pre-filled from the user_profile row flagged
 * as default, or from the config file monsysgen.mer when no such row exists. The constructor keeps
 * the role table and sets localized texts. Load binds the role list and fills the fields. OK
 * closes the dialog only once every field is filled.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using MercatorApi;
using RennoRio;
using RennoRio._BaseClasses;

namespace Dialogs2
{
	#region RecipientEditDialog

	partial class RecipientEditDialog : BaseForm2007
	{
		/// <summary>
		/// Bound to RoleComboBox in Load, so it must hold "Text" and "Value" columns.
		/// </summary>
		private System.Data.DataTable BuildData;

		public RecipientEditDialog(System.Data.DataTable BuildData)
		{
			this.BuildData = BuildData;
			InitializeComponent();
			pictureBox1.Image = _Divers.GetSystemImageQuestion();
			_Divers.ChangeForeColor(panelEx1);
			panelEx1.Text = _Divers.Iif_langue(Globals.Langue, "Quelque soit l'utilisateur choisi le catalogue des filtres restera identique.", "Regardless of the selected user the filter catalog will remain the same.", "Cualquiera que sea el usuario elegido el catalogo de filtros se mantendra igual.");
			CancelActionButton.Text = Api.Iif_langue(Globals.Langue, 1);
		}

		private void RecipientEditDialog_Load(object sender, EventArgs e)
		{
			// DisplayMember and ValueMember are set before DataSource so that SelectedValue below
			// matches against the "Value" column.
			RoleComboBox.DisplayMember = "Text";
			RoleComboBox.ValueMember = "Value";
			RoleComboBox.DataSource = BuildData;
			// Table 0 supplies name and mail, and table 2 the role value.
			string req = @"
 select  profile_company as company,profile_mssmtp as mssmtp
  from user_profile 
  where
  profile_default='X'
  ;
  select  profile_user as company
  from user_profile 
  where
  profile_default='X'
  ;
  select  profile_numrow as company
  from user_profile 
  where
  profile_default='X'
  ;
";
			DataSet ds = Api.Zselect(Globals.RepDataValue, req);
			// With no DataSet every field stays empty, so OK keeps refusing until the user types
			// them.
			if (ds != null)
			{
				if (ds.Tables[0].Rows.Count > 0)
					NameTextBox.Text = ds.Tables[0].Rows[0]["company"].ToString().TrimEnd();
				else
					NameTextBox.Text = Api.MemFileReadString(Globals.RepDataValue + "\\Config\\monsysgen.mer", "COMPANY").TrimEnd();

				if (ds.Tables[0].Rows.Count > 0)
					MailTextBox.Text = ds.Tables[0].Rows[0]["mssmtp"].ToString().TrimEnd();
				else
					MailTextBox.Text = Api.MemFileReadString(Globals.RepDataValue + "\\Config\\monsysgen.mer", "MSSMTP").TrimEnd();

				// The stored text must equal one of BuildData's "Value" entries to select a row.
				if (ds.Tables[2].Rows.Count > 0)
					RoleComboBox.SelectedValue = ds.Tables[2].Rows[0]["company"].ToString().TrimEnd();
				else
					RoleComboBox.SelectedValue = Api.MemFileReadString(Globals.RepDataValue + "\\Config\\monsysgen.mer", "NUMROW").TrimEnd();
			}

		}

		private void RecipientEditDialog_Shown(object sender, EventArgs e)
		{
			bool resultat = NameTextBox.Focus();
		}

		/// <summary>
		/// Checks run name, then mail, then role, and whitespace-only text counts as empty. The
		/// first failure gets focus and the dialog stays open. Only when all three pass is
		/// DialogResult set to OK, which closes the form.
		/// </summary>
		private void OkButton_Click(object sender, EventArgs e)
		{
			if (NameTextBox.Text.Trim() == "")
			{
				_Divers.FocusError(NameTextBox);
				return;
			}

			if (MailTextBox.Text.Trim() == "")
			{
				_Divers.FocusError(MailTextBox);
				return;
			}

			if (RoleComboBox.SelectedValue == null)
			{
				_Divers.FocusError(RoleComboBox);
				return;
			}

			this.DialogResult = DialogResult.OK;
		}
	}
	#endregion
}

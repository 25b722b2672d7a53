/*
 * Filters a source DataTable by a typed label, a chosen identifier from a combo box, or both, and
 * leaves the matching rows in Results. The constructor copies the option table and sets localized
 * captions, the Load handler adds a blank option, and the OK click builds a DataTable.Select
 * filter from whichever inputs are filled. Callers read Results after the dialog closes.
 */
using System;
using System.Data;
using System.Windows.Forms;
using MercatorApi;
using RennoRio;
using DevComponents.DotNetBar.Controls;

namespace Dialogs2
{
	internal partial class LookupDialog : RennoRio._BaseClasses.BaseForm2007
	{
		private DataTable dt_src;
		private DataTable dt;

		internal DataRow[] Results;

		public LookupDialog(DataTable src, DataTable colls)
		{
			this.dt_src = src;
			// Works on a copy so the blank row added on load does not change the caller's table.
			this.dt = colls.Copy();

			InitializeComponent();

			buttonX1.Text = Api.Iif_langue(Globals.Langue, 1);
			pic.Image = _Divers.GetSystemImage(MessageBoxIcon.Question);

			panelExCaption.Text = _Divers.Iif_langue(Globals.Langue, Php.S_BACKUP_PASSWORD, Php.S_BACKUP_PASSWORD_SAVE, Php.S_BACKUP_PASSWORD_LOAD);
			labelXPassword.Text = Php.S_WALLET + _Divers.Iif_langue(Globals.Langue, Php.S_MASTERPASSWORD, Php.S_MASTERPASSWORD, Php.S_MASTERPASSWORD);
			labelXBackup.Text = Php.S_WALLET + _Divers.Iif_langue(Globals.Langue, Php.S_BACKUP, Php.S_BACKUP, Php.S_BACKUP);
		}

		private void MasterPassword_Load(object sender, EventArgs e)
		{
			DataRow dr = dt.NewRow();
			dr[DB.FLD_ID] = "";
			dr[DB.FLD_LIBELLE_COLLABORATEUR] = "";

			// The blank row is put first so it is listed first and stands for "no identifier
			// chosen".
			if (dt.Rows.Count == 0) dt.Rows.Add(dr);
			else dt.Rows.InsertAt(dr, 0);

			combo.DisplayMember = DB.FLD_LIBELLE_COLLABORATEUR;
			combo.ValueMember = DB.FLD_ID;
			combo.DataSource = dt;


		}

		private void buttonOk_Click(object sender, EventArgs e)
		{
			Hide();

			// An empty trimmed text or the blank combo row counts as no criterion; with both
			// empty, Results is left unchanged.
			if ((SearchBox.Text.Trim() != "" && combo.SelectedValue.ToString() != ""))
			{
				Results = dt_src.Select(string.Format(
					"LIBELLE_COLLABORATEUR = '{0}' AND COLLABORATEUR_ID = '{1}'",
					Api.UnquoteSql(SearchBox.Text.Trim()),
					Api.UnquoteSql(combo.SelectedValue.ToString())));
			}
			else if (SearchBox.Text.Trim() == "" && combo.SelectedValue.ToString() != "")
			{
				Results = dt_src.Select(string.Format(
					"COLLABORATEUR_ID = '{0}'",
					Api.UnquoteSql(combo.SelectedValue.ToString())));
			}
			else if (SearchBox.Text.Trim() != "" && combo.SelectedValue.ToString() == "")
			{
				Results = dt_src.Select(string.Format(
					"LIBELLE_COLLABORATEUR = '{0}'",
					Api.UnquoteSql(SearchBox.Text.Trim())));
			}
			else return;

			// When nothing matches, a message is shown and Results is set to null.
			if (Results.Length == 0)
			{
				Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7));
				Results = null;
			}



		}



	}

}

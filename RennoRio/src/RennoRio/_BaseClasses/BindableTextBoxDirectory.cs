/*
 * Text box whose side button lets the user pick a folder and writes the choice into Text. The
 * folder comes either from a local folder browser or from a SQL storage dialog.
 * OnButtonCustomClick uses Storage to choose the path, and Ask defers the choice to a runtime
 * prompt. InitialDirectory and DialogPrompt only feed the SQL dialog.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using MercatorApi;
using System.IO;
using System.Management;

namespace RennoRio._BaseClasses
{
	[ToolboxItem(false)]
	[DesignerCategory("")]
    public class BindableTextBoxDirectory : RennoRio._BaseClasses.BindableTextBox
    {
		StorageEnum storage = StorageEnum.Disk;
		/// <summary>
		/// Held as text and parsed into Api.SqlFilePathRoots only when the SQL dialog opens; a
		/// value that does not parse falls back to the enum default.
		/// </summary>
		string initialDirectory = "Api.SqlFilePathRoots.Debit";
		string dialogPrompt = "";

#region Constructor

        public BindableTextBoxDirectory()
        {
			ButtonCustom.Visible = true;
			ButtonCustom.Shortcut = (DevComponents.DotNetBar.eShortcut)(Keys.Control | Keys.Enter);
        }
#endregion

		#region Properties


		[Description("Torlevik : storage type : Disk, SQl or Ask")]
		[Category("Behavior")]
		[DefaultValue(typeof(StorageEnum), "Disk")]
		public StorageEnum Storage
		{
			get { return storage; }
			set { storage = value; }
		}

		[Description("Torlevik : initial directory for file dialog prompt")]
		[Category("Behavior")]
		public string InitialDirectory
		{
			get { return initialDirectory; }
			set { initialDirectory = value; }
		}

		[Description("Torlevik : file dialog prompt")]
		[Category("Behavior")]
		public string DialogPrompt
		{
			get { return dialogPrompt; }
			set { dialogPrompt = value; }
		}
		
		#endregion

		#region Override methods
		protected override void OnButtonCustomClick(System.EventArgs e)
		{
			base.OnButtonCustomClick(e);

			// With Globals.VersionNumber below 810 the disk browser is used whatever Storage says,
			// so Sql and Ask only take effect from 810 up.
			if (storage == StorageEnum.Disk || Globals.VersionNumber < 810)
			{
				DiskDrivesButtonCustomClick();
				return;
			}
			
			if (storage == StorageEnum.Sql)
			{
				SqlDrivesButtonCustomClick();
				return;
			}
			
			// ask choice

			Dialogs.DrivesEnum driveState = Dialogs.AskDriveType();

			// Any answer other than Disk or Sql leaves Text unchanged.
			switch (driveState)
			{
				case Dialogs.DrivesEnum.Disk:
					{
						DiskDrivesButtonCustomClick();
						break;
					}
				case Dialogs.DrivesEnum.Sql:
					{
						SqlDrivesButtonCustomClick();
						break;
					}
			}
		}
#endregion

#region Private Methods

		private void DiskDrivesButtonCustomClick()
		{
			using (FolderBrowserDialog dlg = new FolderBrowserDialog())
			{
				dlg.ShowNewFolderButton = true;
				dlg.Description = _Divers.Iif_langue(Globals.Langue,
					"On pourra ici utiliser dans les ressources les popup pour faire les dialogues en français",
					"On pourra ici utiliser dans les ressources les popup pour faire les dialogues",
					"On pourra ici utiliser dans les ressources les popup pour faire les dialogues");
				// The current trimmed text is preselected only when it names an existing
				// directory; otherwise the dialog opens at its own default location.
				if (Text.Trim() != "")
				{
					if (Directory.Exists(Text.Trim()))
						dlg.SelectedPath = Text.Trim();
				}
				if (dlg.ShowDialog(Globals.iw) == DialogResult.OK)
				{
					// Text is set only on OK, and the chosen path goes through Api.AddBS rather
					// than being stored as returned.
					Text = Api.AddBS(dlg.SelectedPath);
				}
			}
			// Runs after the dialog is closed and disposed, whatever the user chose, resetting the
			// working directory to Globals.MainDir when that is set.
			if (!string.IsNullOrEmpty(Globals.MainDir))
                Directory.SetCurrentDirectory(Globals.MainDir);
        }
		private void SqlDrivesButtonCustomClick()
		{
			Api.SqlFilePathRoots initialRoot = default(Api.SqlFilePathRoots);
			if (!string.IsNullOrEmpty(initialDirectory))
			{
				try
				{
					initialRoot = (Api.SqlFilePathRoots)Enum.Parse(typeof(Api.SqlFilePathRoots), initialDirectory);
				}
				catch
				{
					// silent invalid entry	
				}
			}
			string folder = Dialogs.GetSqlDir(dialogPrompt, initialRoot);
			// An empty string from the SQL dialog leaves Text as it was.
			if (folder != "")
			{
				Text = folder;
			}
		}
#endregion

#region Enums

		public enum StorageEnum
		{
			Disk = 0,
			Sql = 1,
			Ask = 2
		}
		#endregion

    }
}

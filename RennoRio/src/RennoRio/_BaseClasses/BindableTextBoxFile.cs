/*
 * A text box whose custom button (Ctrl+Enter) opens a file dialog and puts the chosen path in its
 * text. The click handler picks the disk dialog or the SQL dialog from Storage and the version
 * number, or by asking the user. Both dialogs build their filters from Extensions. Every result
 * goes through GetResultText, which ignores an empty answer and rejects one longer than MaxLength.
 * Disk paths under the main directory are stored relative to it.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace RennoRio._BaseClasses
{
    [DesignerCategory("")]
    [ToolboxItem(false)]
    public class BindableTextBoxFile : BindableTextBox
    {
        /// <summary>
        /// Bare letters such as "pdf"; AskDisk and AskSql each add "*." themselves, and null means
        /// no filter at all.
        /// </summary>
        private string[] _Extensions;
        private StorageEnum _Storage = StorageEnum.Disk;
        private string _DialogPrompt = "";
        /// <summary>
        /// AskDisk uses this as a folder, while AskSql tries to read it as a SqlFilePathRoots
        /// member name.
        /// </summary>
        private string _InitialDirectory = _Divers.AppData;

        [Category("Behavior")]
        [Description("Torlevik : file extensions (only letters, without * and .)")]
        public string[] Extensions
        {
            get { return _Extensions; }
            set { _Extensions = value; }
        }

        [Description("Torlevik : file dialog prompt")]
        [Category("Behavior")]
        public string DialogPrompt
        {
            get { return _DialogPrompt; }
            set { _DialogPrompt = value; }
        }

        [Category("Behavior")]
        [Description("Torlevik : initial directory for file dialog prompt")]
        public string InitialDirectory
        {
            get { return _InitialDirectory; }
            set { _InitialDirectory = value; }
        }

        [Description("Torlevik : storage type : Disk, SQl or Ask")]
        [Category("Behavior")]
        [DefaultValue(StorageEnum.Disk)]
        public StorageEnum Storage
        {
            get { return _Storage; }
            set { _Storage = value; }
        }

        public enum StorageEnum { Disk, Sql, Ask };

        public BindableTextBoxFile()
        {
            //paramètre pour le buttonCustom
            ButtonCustom.Visible = true;
            ButtonCustom.Shortcut = (DevComponents.DotNetBar.eShortcut)(Keys.Control | Keys.Enter);
        }

        protected override void OnButtonCustomClick(EventArgs e)
        {
            base.OnButtonCustomClick(e);
            // Below version 810 the disk dialog is used whatever Storage says. With Ask, an
            // AskDriveType answer other than Disk or Sql leaves the text unchanged.
            if (_Storage == StorageEnum.Disk || Globals.VersionNumber < 810)
            {
                AskDisk();
                return;
            }
            if (_Storage == StorageEnum.Sql)
            {
                AskSql();
                return;
            }
            Dialogs.DrivesEnum drive = Dialogs.AskDriveType();
            if (drive == Dialogs.DrivesEnum.Disk)
            {
                AskDisk();
                return;
            }
            if (drive == Dialogs.DrivesEnum.Sql)
            {
                AskSql();
                return;
            }
        }

        private void AskDisk()
        {
            string filters = "";
            if (_Extensions != null)
            {
                // Walking backwards and prepending keeps the filters in array order: {"PDF","txt"}
                // gives the pdf entry first, then the txt entry, each pattern lowercased, with a
                // trailing "|".
                for (int i = _Extensions.Length - 1; i >= 0; i--)
                {
                    filters = string.Format("{0} files (*.{1})|*.{1}|", MercatorApi.Api.Proper(_Extensions[i]), _Extensions[i].ToLower()) + filters;
                }
            }
            string path = Dialogs.GetFile(filters, _DialogPrompt, _InitialDirectory, false, Globals.Langue, Globals.MercatorVersion, Globals.RepData);
            // The prefix test ignores case: with main directory "C:\App\" and path
            // "c:\app\docs\a.pdf", the stored text becomes "docs\a.pdf".
            if (path.ToUpper().StartsWith(Globals.MainDirectory.ToUpper()))
            {
                int l = Globals.MainDirectory.Length;
                path = path.Substring(l, path.Length - l);
            }
            GetResultText(path);
        }

        private void AskSql()
        {
            string filters = "";
            if (_Extensions != null)
            {
                for (int i = _Extensions.Length - 1; i >= 0; i--)
                {
                    filters = string.Format("{0} files (*.{1})|*.{1}|", MercatorApi.Api.Proper(_Extensions[i]), _Extensions[i].ToLower()) + filters;
                }
            }
            //Ici le récupérer le root par defaut si InitialDirectory contient ApplicationMbDocs ou ApplicationMbData
            MercatorApi.Api.SqlFilePathRoots root = MercatorApi.Api.SqlFilePathRoots.CurrentApplHome;
            if (!string.IsNullOrEmpty(_InitialDirectory))
            {
                try
                {
                    // Enum.Parse is case sensitive here, and an unknown name throws. The exception
                    // is swallowed, so root stays CurrentApplHome.
                    root = (MercatorApi.Api.SqlFilePathRoots)System.Enum.Parse(typeof(MercatorApi.Api.SqlFilePathRoots), _InitialDirectory);
                }
                catch { }
            }
            string[] extensions = null;
            if (_Extensions != null)
            {
                // Unlike the disk filter, these patterns keep the original case, so "PDF" becomes
                // "*.PDF".
                extensions = new string[_Extensions.Length];
                int i = 0;
                foreach (string v in _Extensions)
                {
                    extensions[i] = "*." + v;
                    i++;
                }
            }
            string path = Dialogs.GetSqlFile(DialogPrompt, root, extensions);
            GetResultText(path);
        }


        private void GetResultText(string value)
        {
            // An empty result leaves Text as it was.
            if (value != "")
            {
                // Length is checked only when MaxLength is positive. A longer value shows a stop
                // message in the current language, and Text keeps its old value.
                if (MaxLength > 0)
                {
                    if (value.Length > MaxLength)
                    {
                        Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Impossible d'attribuer cette valeur car le nom du fichier retourné est plus long que la taille maximale du ",
                                 "It's not possible to assign this value because the name of the file returned is longer than the limit size of",
                                 "Unmöglich, diesen Wert zuweisen, da den zurückgegebenen Namen der Datei größer als die Grenzgröße"));
                        return;
                    }
                }
                this.Text = value;
            }
        }
    }
}

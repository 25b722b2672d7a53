/*
 * Customizes the open-file dialog used to pick a file-name property, so that it filters for .jlr
 * files using the current language and starts in Globals.MainDir.
 */
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using MercatorHtml;
using RennoRio;

namespace Dialogs2
{
    internal class LocalizedFileNameEditor : FileNameEditor
    {
        public LocalizedFileNameEditor()
        {
        }

        protected override void InitializeDialog(OpenFileDialog openFileDialog)
        {
            // The base call runs first, so the settings below overwrite its defaults.
            base.InitializeDialog(openFileDialog);
            openFileDialog.Filter = Dialogs.BuildFileFilter("JLR files (*.jlr)|*.jlr", Globals.Langue);
            openFileDialog.RestoreDirectory = true;
            openFileDialog.InitialDirectory = Globals.MainDir;
        }
    }
}

/*
 * Builds and shows a modal about dialog. Show places it from the caller's screen coordinates and
 * fills its title and body. It then sets footer, label and button texts from a three-letter
 * language code and applies a style. Last, it blocks until the user closes the dialog and disposes
 * it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Dialogs2;

namespace RennoRio.Forms.Other
{
    public static class InfoFormStatic
    {
        public static void Show(string Langue, string Licence, string Style, int screenX, int screenY, int screenW, int screenH, int screenHwnd, int version)
        {
            AboutDialog infoForm = new AboutDialog();
            // Size and position come straight from the caller, and OwnerId takes screenHwnd as
            // given.
            infoForm.DialogLeft = screenX;
            infoForm.DialogTop = screenY;
            infoForm.DialogWidth = screenW;
            infoForm.DialogHeight = screenH;
            infoForm.OwnerId = screenHwnd;

            infoForm.DialogTitle = Langue;
            infoForm.DialogBody = Style;

            // Below version 730 the options button is hidden and OK is centred; for example, a
            // 400-wide form with an 80-wide OK gets Left = 200 - 40 = 160.
            if (version < 730)
            {
                infoForm.OptionsButton.Visible = false;
                infoForm.OkButton.Left = (infoForm.Width / 2) - (infoForm.OkButton.Width / 2);
            }

            // Codes other than ESP, ENG and FRA go to default, which sets only the footer and
            // leaves label and button texts as designed.
            switch (Langue)
            {
                case "ESP":
                    infoForm.footerLabel.Text = _Divers.Iif_langue(Langue, "Licence ") + Licence;
                    infoForm.licenseLabel.Text = infoForm.licenseLabel.Text.Replace("Your License", "Votre Licence");
                    infoForm.supportLabel.Text = infoForm.supportLabel.Text.Replace("Your License", "Votre Licence");
                    infoForm.webLabel.Text = infoForm.webLabel.Text.Replace("Your License", "Votre Licence");
                    infoForm.OptionsButton.Text = _Divers.Iif_langue(Langue, "Close");
                    break;
                case "ENG":
                    infoForm.footerLabel.Text = "Licence " + Licence;
                    infoForm.licenseLabel.Text = infoForm.licenseLabel.Text.Replace("Your License", "Your License");
                    infoForm.supportLabel.Text = infoForm.supportLabel.Text.Replace("Your License", "Your License");
                    infoForm.webLabel.Text = infoForm.webLabel.Text.Replace("Your License", "Your License");
                    infoForm.OptionsButton.Text = "Close";
                    break;
                case "FRA":
                    infoForm.footerLabel.Text = "Licence " + Licence;
                    infoForm.licenseLabel.Text = infoForm.licenseLabel.Text.Replace("Your License", "Votre Licence");
                    infoForm.supportLabel.Text = infoForm.supportLabel.Text.Replace("Your License", "Votre Licence");
                    infoForm.webLabel.Text = infoForm.webLabel.Text.Replace("Your License", "Votre Licence");
                    infoForm.OptionsButton.Text = "Fermer";
                    break;
                default:
                    infoForm.footerLabel.Text = "Licence " + Licence;
                    break;
            }

            // Style is applied once all texts and the button layout are set.
            infoForm.ApplyStyle(Style);

            // ShowDialog is modal and returns only when the dialog closes, with
            // Globals.ScreenWindow as its owner.
            DialogResult DialogResult = infoForm.ShowDialog(Globals.ScreenWindow);

            // A form shown with ShowDialog is not disposed when it closes, so it is released here.
            infoForm.Dispose();
        }
    }
}

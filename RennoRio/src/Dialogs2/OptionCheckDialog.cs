/*
 * Shows a yes/no confirmation dialog built on MessageDialog with one extra checkbox, and picks the
 * dialog's identifier from the constructor flag and the "CommeAction" entry in Globals.ParamsMap.
 * The constructor passes that identifier and the localized texts to the base, then builds the
 * controls and sets the checkbox's visibility and label. On Load, the checkbox state is derived
 * from Globals.OptionsValue and ParamsMap, and then an optional customizer may adjust the form.
 * Resizing realigns the checkbox with OkButton, and closing notifies a customizer again. All three
 * handlers are attached in InitializeComponent.
 */
using System;
using System.Windows.Forms;
using RennoRio;

namespace Dialogs2
{
    partial class OptionCheckDialog : MessageDialog
    {
        public OptionCheckDialog(bool afficher_dans_chkbox_en_haut)
            : base(GetIdFormulaire(afficher_dans_chkbox_en_haut), 
            _Divers.Iif_langue(Globals.Langue, "Voulez-vous remboursez l'objet lié", "Do you want to reimburse the linked object", "Vuoi rimborsare attaccato oggetto"),
            _Divers.Iif_langue(Globals.Langue, "Remboursez ausi les actions liées", "Reimburse also linked actions", "Anche rimborsare azioni collegati"),
            MercatorApi.Api.Iif_langue(Globals.Langue,1))
        {
            TopOffset = 30;
            WidthAdjust = 40;
            InitializeComponent();

            // The checkbox is shown only when OptionsValue contains "Affichages", and the Load
            // handler checks that same condition again.
            OptionCheckBox.Visible = Globals.OptionsValue.Contains("Affichages");
            // This is set after InitializeComponent, so it replaces the label the designer
            // assigned.
            OptionCheckBox.Text = _Divers.Iif_langue(Globals.Langue, "Livraison possible aux clients", "Possible delivery to customers", "Possibile consegna ai clienti"); 
        }

        /// <summary>
        /// There are four identifier families. When choixg is false, the
        /// "RemboursezOptionsPourCetAvancement" set is used unless "CommeAction" maps to
        /// "RemboursezOptionsPourCetAction". When choixg is true, the same choice is made between
        /// the "ligne" variants.
        /// </summary>
        private static string GetIdFormulaire(bool choixg)
        {
            if (!choixg)
            {
                if (!Globals.ParamsMap.ContainsKey("CommeAction"))
                    return _Divers.Iif_langue(Globals.Langue, "RemboursezOptionsPourCetAvancement", "RemboursezOptionsPourCetAvancement_En", "RemboursezOptionsPourCetAvancement_It");
                else if (Globals.ParamsMap["CommeAction"] != "RemboursezOptionsPourCetAction") 
                    return    _Divers.Iif_langue(Globals.Langue, "RemboursezOptionsPourCetAvancement", "RemboursezOptionsPourCetAvancement_En", "RemboursezOptionsPourCetAvancement_It");
            }

            // This is reached only when choixg is false and "CommeAction" maps exactly to
            // "RemboursezOptionsPourCetAction".
            if (!choixg)
                return _Divers.Iif_langue(Globals.Langue, "RemboursezAvancementPasLeMemeDansLesActions", "RemboursezAvancementPasLeMemeDansLesActions_En", "RemboursezAvancementPasLeMemeDansLesActions_It");

            if (!Globals.ParamsMap.ContainsKey("CommeAction"))
                return    _Divers.Iif_langue(Globals.Langue, "RemboursezOptionsPourCetAvancementligne", "RemboursezOptionsPourCetAvancementligne_En", "RemboursezOptionsPourCetAvancementligne_It");

            if (Globals.ParamsMap["CommeAction"] != "RemboursezOptionsPourCetAction")
                return    _Divers.Iif_langue(Globals.Langue, "RemboursezOptionsPourCetAvancementligne", "RemboursezOptionsPourCetAvancementligne_En", "RemboursezOptionsPourCetAvancementligne_It");

            // For example, choixg true with "CommeAction" set to "RemboursezOptionsPourCetAction"
            // passes both checks above and ends here.
            return    _Divers.Iif_langue(Globals.Langue, "RemboursezAvancementPasLeMemeDansLesActionsligne", "RemboursezAvancementPasLeMemeDansLesActionsligne_En", "RemboursezAvancementPasLeMemeDansLesActionsligne_It"); 
        }

        void FormulaireDialoguerAvecSingleCheckbox_Load(object sender, EventArgs e)
        {
            // The && operators short-circuit, so ContainsKey runs before the indexer and a missing
            // key yields false instead of throwing.
            bool commeAction = Globals.OptionsValue.Contains("Affichages")
                && Globals.ParamsMap.ContainsKey("CommeAction")
                && Globals.ParamsMap["CommeAction"] == "RemboursezOptionsPourCetAction";

            if (commeAction)
            {
                // In the action case the option is forced off and locked, so the user cannot turn
                // it on.
                OptionCheckBox.Checked = false;
                OptionCheckBox.Enabled = false;
            }
            else
            {
                // This follows the visibility rule, so a hidden checkbox stays unchecked here.
                OptionCheckBox.Checked = Globals.OptionsValue.Contains("Affichages");
            }
            
            // Add-ins are called only if Customizer implements the load interface. This runs
            // after the checkbox state is set, so an add-in can override it.
            if (Globals.MainInstance.Customizer != null)
                if (Globals.MainInstance.Customizer is RennoRio.ICustomizers.IDialogLoadCustomizer)
                {
                    RennoRio.ICustomizers.IDialogLoadCustomizer iglod = (RennoRio.ICustomizers.IDialogLoadCustomizer)
                            Globals.MainInstance.Customizer;
                    iglod.DialogLoadCustomize(this);
                }
        }

        void Ftest_SizeChanged(object sender, EventArgs e)
        {
            // Keeps the checkbox one pixel to the right of OkButton after each resize, matching
            // the designer positions of 88 and 89.
            OptionCheckBox.Left = OkButton.Left + 1;
        }

        void FormulaireDialogerOuvert_FormClosed(object sender, FormClosedEventArgs e)
        {
            // This runs after the form has closed, so a customizer sees the final checkbox state
            // and DialogResult.
            if (Globals.MainInstance.Customizer != null)
                if (Globals.MainInstance.Customizer is RennoRio.ICustomizers.IDialogClosedCustomizer)
                {
                    RennoRio.ICustomizers.IDialogClosedCustomizer iglod = (RennoRio.ICustomizers.IDialogClosedCustomizer)
                            Globals.MainInstance.Customizer;
                    iglod.DialogClosedCustomize(this);
                }

        }
    
        }
}

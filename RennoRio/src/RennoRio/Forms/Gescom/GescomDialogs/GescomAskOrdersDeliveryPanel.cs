/*
 * Fills the panel's two drop-down lists when it is built. The source list is split from a
 * comma-separated label string and keyed 1, 2, 3… as short values, with a fifth entry only when
 * the billing engine's line fields hold a numeric "sta_dl_livraison". The state list is fixed and
 * keyed by letters. The source list's selection handler, wired in InitializeComponent, turns the
 * state list off for sources 4 and 5. That handler also runs when the constructor sets the default
 * source.
 */
using RennoRio._BaseClasses;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace RennoRio.Forms.Gescom.GescomDialogs
{
    [ToolboxItem(false)]
    public partial class GescomAskOrdersDeliveryPanel : UserControl
    {

        #region Constructor

        public GescomAskOrdersDeliveryPanel()
        {
            this.InitializeComponent();

            // In design mode only the layout from InitializeComponent is kept, and no Globals
            // settings are read.
            if (Globals.DesignModeFlag)
            {
                return;
            }

            //== ID de départ
            lblIdStart.Text = string.Format("Id. départ (sélection) :", Globals.ParamsMap["id_clients_start"]);

            //== Limite des documents
            AmountInput.DisplayFormat = Globals.PictBase;

            //== Détermination de la source
            string source = _Divers.Iif_langue(Globals.Langue, "Toutes les commandes,Commandes non résolues,Commandes non transformées,Commandes non soldées",
                                               "All orders,Unresolved orders,Non-transformet orders,Non settled orders",
                                               "Toutes les commandes,Commandes non résolues,Commandes non transformées,Commandes non soldées");

            // ContainsKey is checked first so that indexing a missing field cannot throw. A
            // present but non-numeric field also leaves the list at four entries.
            if (Globals.EngineBillingV.FieldListLignes.ContainsKey("sta_dl_livraison") && Globals.EngineBillingV.FieldListLignes["sta_dl_livraison"].IsNumeric)
            {
                source += ",";
                source += _Divers.Iif_langue(Globals.Langue, "Livraisons non résolues", "Unresolved deliveries", "Livraisons non résolues");
            }

            List<TorlevikComboItem> sourceDataSource = new List<TorlevikComboItem>();
            // Keys follow split order: "All orders" is 1, "Non settled orders" is 4 and the
            // optional "Unresolved deliveries" is 5. They are shorts, so only a boxed short such
            // as (short)5 matches them when assigning SelectedValue.
            short sourceKey = 1;
            string[] sources = source.Split(',');
            foreach (string currentSource in sources)
            {
                sourceDataSource.Add(new TorlevikComboItem(currentSource, sourceKey));
                sourceKey++;
            }
            // The members name the TorlevikComboItem properties used for the label and the key.
            // They are set before DataSource so the binding uses them.
            DeliveryModeCombo.DisplayMember = "Display";
            DeliveryModeCombo.ValueMember = "Value";
            DeliveryModeCombo.DataSource = sourceDataSource;

            //== Sélection par défaut
            //--Si la source "Livraisons non résolues" est disponible
            if (sourceDataSource.Count == 5)
            {
                // A count of 5 means the optional delivery source was added, so it becomes the
                // default. Changing the selection from 1 to 5 raises the handler, which disables
                // DeliveryDetailCombo.
                DeliveryModeCombo.SelectedValue = (short)5;
            }
            //--Sinon "Toutes les commandes"
            else
            {
                // With four entries the first one stays selected, so the state list remains
                // enabled.
                DeliveryModeCombo.SelectedValue = (short)1;
            }

            //== Etat
            List<TorlevikComboItem> stateDataSource = new List<TorlevikComboItem>();
            stateDataSource.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "Non confirmée", "Unconfirmed", "Não confirmada"), "A"));
            stateDataSource.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "Confirmée", "Confirmed", "Confirmada"), "C"));
            stateDataSource.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "Commencée", "Started", "Iniciada"), "E"));
            stateDataSource.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "Partiellement expédiée", "Partially shipped", "Parcialmente enviado"), "P"));
            stateDataSource.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "Partiellement prête", "Partially ready", "Parcialmente pronto"), "Q"));
            stateDataSource.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "Prête à être préparée", "Ready", "Pronta a ser preparada"), "R"));
            stateDataSource.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "Abandonnée", "Abandoned", "Abandonado"), "X"));
            stateDataSource.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "Résolue, Envoyée", "Sent", "Enviada"), "E"));
            stateDataSource.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "En cours de préparation", "In preparation", "Em fase de preparação"), "L"));
            stateDataSource.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "Expédiée", "Shipped", "Enviada"), "S"));
            stateDataSource.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "Reçue", "Received", "Recebida"), "D"));
            stateDataSource.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "Reçue partiellement", "Partially received", "Recebida parcialmente"), "T"));
            DeliveryDetailCombo.DisplayMember = "Display";
            DeliveryDetailCombo.ValueMember = "Value";
            DeliveryDetailCombo.DataSource = stateDataSource;
            // The state keys are strings, so the default is the string "A" ("Unconfirmed").
            DeliveryDetailCombo.SelectedValue = "A";
        }
        #endregion
        private void cmbSource_SelectedValueChanged(object sender, EventArgs e)
        {
            // SelectedValue can be null while the list is rebinding or has nothing selected, so in
            // that case the enabled state is left as it is.
            if (DeliveryModeCombo.SelectedValue != null)
            {
                // Convert.ToInt32 reads the boxed short key. For example, source 2 gives true and
                // enables the state list, while 4 or 5 gives false and disables it.
                DeliveryDetailCombo.Enabled = ((Convert.ToInt32(DeliveryModeCombo.SelectedValue) != 5) && (Convert.ToInt32(DeliveryModeCombo.SelectedValue) != 4));
            }

        }
    }
}

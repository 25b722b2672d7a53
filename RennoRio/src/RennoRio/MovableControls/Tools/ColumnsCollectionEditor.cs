/*
 * Extends the designer's collection editor for lists of Column objects so that, besides the stock
 * add and remove, the user can insert preset groups of columns from a drop-down and cannot confirm
 * a list with incomplete or duplicate sources. CreateCollectionForm lets the base build the
 * dialog, then finds its list box, property grid, add, remove and OK buttons by their positions in
 * its table layouts, hooks their events and adds a combo box whose entries depend on the type of
 * MovableStatic.Form and on enabled options and engine field lists. Choosing a combo entry builds
 * the matching columns and hands them to the dialog's non-public AddItems method by reflection.
 * Every add, remove, grid edit or combo insert ends in checkContent, which reads each list item's
 * private column field and enables OK only when the whole list passes its rules. The fields are
 * set only in CreateCollectionForm, and the handlers that read them are subscribed only there.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Reflection;
using MercatorApi;
using RennoRio.Sig;
using RennoRio.Engine.Gescom;
using RennoRio.Forms.Booking;
using RennoRio.Forms.Billing;
using RennoRio.Forms.Transfer;
using RennoRio.Forms.Inventory;
using System.Drawing;
using RennoRio._BaseClasses;

namespace RennoRio.MovableControls.Tools
{
    /// <summary>
    /// Each dialog this editor creates replaces the references kept in these fields, so the
    /// handlers always work on the most recently created form.
    /// </summary>
    internal class ColumnsCollectionEditor : CollectionEditor
    {

        /// <summary>
        /// Kept so the combo handler can call AddItems on the same dialog instance whose controls
        /// were hooked.
        /// </summary>
        private CollectionEditor.CollectionForm collectionForm;
        /// <summary>
        /// Built in CreateCollectionForm; its selected value picks which preset group of columns
        /// gets inserted.
        /// </summary>
        private ComboBox comboBoxAdd;
        private System.Windows.Forms.PropertyGrid propertyGrid;
        /// <summary>
        /// The dialog's member list; checkContent walks its items to validate every column
        /// currently in the collection.
        /// </summary>
        private ListBox listBox;
        /// <summary>
        /// Its Enabled state is the only output of checkContent; it stays null if the layout does
        /// not match, since it is looked up by position.
        /// </summary>
        private Button okButton;

        public ColumnsCollectionEditor(Type type) : base(type) { }

        /// <summary>
        /// Lets the base build the standard dialog, then reaches into its control tree by index;
        /// each as-cast yields null on a mismatch, so a different layout simply skips the
        /// customising steps and the plain dialog is returned.
        /// </summary>
        protected override CollectionForm CreateCollectionForm()
        {
            collectionForm = base.CreateCollectionForm();
            // Opening the editor already flags MovableStatic.Modif, before the user changes
            // anything.
            MovableStatic.Modif = true;

            if (collectionForm.Controls.Count > 0)
            {
                TableLayoutPanel mainTableLayout = collectionForm.Controls[0] as TableLayoutPanel;
                if (mainTableLayout != null)
                {
                    // More than seven children guarantees that the indices 1, 4, 5 and 6 read
                    // below all exist.
                    if (mainTableLayout.Controls.Count > 7)
                    {
                        // Positions 4 and 5 of the main layout are taken as the member list and
                        // the property grid.
                        listBox = mainTableLayout.Controls[4] as ListBox;
                        propertyGrid = mainTableLayout.Controls[5] as System.Windows.Forms.PropertyGrid;
                        // Editing any property of the selected column, such as its source, re-runs
                        // the validation so the OK button follows the edit.
                        if (propertyGrid != null) propertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(propertyGrid_PropertyValueChanged);

                        // Position 1 holds the inner panel with the add button first and the
                        // remove button second, hence the Count > 1 check.
                        TableLayoutPanel TableLayout = mainTableLayout.Controls[1] as TableLayoutPanel;
                        if (TableLayout != null)
                        {
                            if (TableLayout.Controls.Count > 1)
                            {
                                Button addButton = TableLayout.Controls[0] as Button;
                                if (addButton != null)
                                {
                                    // Handlers subscribed here run after any the dialog attached
                                    // earlier, so checkContent sees the list after the base has
                                    // added the item.
                                    addButton.Click += new EventHandler(addButton_Click);

                                    // Each entry pairs a display caption with the key that
                                    // comboBoxAdd_SelectedValueChanged matches to choose a column
                                    // group.
                                    List<TorlevikComboItem> items = new List<TorlevikComboItem>();

                                    // The entries offered depend on the concrete type of
                                    // MovableStatic.Form; a form of any other type leaves the list
                                    // empty, and the combo then has no selection.
                                    if (MovableStatic.Form is BookingForm)
                                    {
                                        // The caption is chosen by Globals.Langue from the French,
                                        // English and German words given.
                                        items.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "Désignation", "Description", "Bezeichnung"), "F_COMPTE_GENERAL"));
                                        // The day-date entry is offered only when the form's
                                        // module code starts with "GVE".
                                        if (MovableStatic.Form.Smodule.StartsWith("GVE"))
                                        {
                                            items.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "Date Jour", "Day date", "Tag datum"), "dtJour"));
                                        }

                                        if (Globals.OptionsValue.Contains("LIG_3_LIBRE"))
                                        {
                                            // Checks the nine parameters L3L1 to L3L9; each
                                            // non-empty one adds an entry keyed by its digit, so a
                                            // single character suffix is enough for the handler to
                                            // recover it.
                                            for (int i = 1; i <= 9; i++)
                                            {
                                                if (Globals.ParamsMap["L3L" + i.ToString()] != "")
                                                {
                                                    items.Add(new TorlevikComboItem("Ligne libre " + Globals.ParamsMap["L3L" + i.ToString()], "LIG_3_LIBRE" + i.ToString()));
                                                }
                                            }
                                        }

                                        // Project and destination entries need both the option
                                        // switched on and the matching field present in the
                                        // accounting engine's line fields.
                                        if (Globals.OptionsValue.Contains("ProjetFR"))
                                        {
                                            if (Globals.EngineCptaInstance.FieldListLignes.ContainsKey("F_EN_PROJET"))
                                            {
                                                Sig.SigBase sig = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.PROJ);
                                                items.Add(new TorlevikComboItem(sig.Caption[Globals.Langue], "ProjetFR"));
                                            }
                                        }

                                        if (Globals.OptionsValue.Contains("DestinationFR"))
                                        {
                                            if (Globals.EngineCptaInstance.FieldListLignes.ContainsKey("F_DESTINATION"))
                                            {
                                                Sig.SigBase sig = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.DEST);
                                                items.Add(new TorlevikComboItem(sig.Caption[Globals.Langue], "DestinationFR"));
                                            }
                                        }

                                    }
                                    else if (MovableStatic.Form is BillingForm)
                                    {
                                        items.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "Désignation", "Description", "Bezeichnung"), "iDesL_1"));
                                        RennoRio.Engine.Gescom.Billing engineBillingV;
                                        // Modules starting with "GPR" read the V billing engine
                                        // and all others the A engine; its field list then decides
                                        // which entries appear.
                                        if (MovableStatic.Form.Smodule.StartsWith("GPR"))
                                        {
                                            engineBillingV = Globals.EngineBillingV;
                                        }
                                        else
                                        {
                                            engineBillingV = Globals.EngineBillingA;
                                        }
                                        if (Globals.OptionsValue.Contains("ProjetFR"))
                                        {
                                            if (engineBillingV.FieldListLignes.ContainsKey("F_EN_PROJET"))
                                            {
                                                Sig.SigBase sig = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.PROJ);
                                                items.Add(new TorlevikComboItem(sig.Caption[Globals.Langue], "ProjetFR"));
                                            }
                                        }

                                        if (Globals.OptionsValue.Contains("DestinationFR"))
                                        {
                                            if (engineBillingV.FieldListLignes.ContainsKey("F_DESTINATION"))
                                            {
                                                Sig.SigBase sig = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.DEST);
                                                items.Add(new TorlevikComboItem(sig.Caption[Globals.Langue], "DestinationFR"));
                                            }
                                        }

                                        // The advance entry needs the option, the field and a
                                        // "GPR" module, so it never appears for the A engine.
                                        if (Globals.OptionsValue.Contains("AvanceFR"))
                                        {
                                            if (engineBillingV.FieldListLignes.ContainsKey("F_TYPE_YPREST"))
                                            {
                                                if (MovableStatic.Form.Smodule.StartsWith("GPR"))
                                                {
                                                    Sig.SigBase sig = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.YPREST);
                                                    items.Add(new TorlevikComboItem(sig.Caption[Globals.Langue], "AvanceFR"));
                                                }
                                            }
                                        }

                                        // The supply entry depends only on the field being
                                        // present, with no option switch.
                                        if (engineBillingV.FieldListLignes.ContainsKey("F_TYPE_YFOURNITURE"))
                                        {
                                            Sig.SigBase sig = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.FOU);
                                            items.Add(new TorlevikComboItem(sig.Caption[Globals.Langue], "F_TYPE_YFOURNITURE"));
                                        }

                                        // The key is "F_COMPTE_GENERAL" followed by the engine's
                                        // DocumentType as text, and the same string becomes the
                                        // entry's value, which the handler matches by prefix.
                                        if (engineBillingV.FieldListLignes.ContainsKey("F_COMPTE_GENERAL" + engineBillingV.DocumentType.ToString()))
                                        {
                                            // The account entry also needs either Mercator
                                            // accounting or an external general table to be
                                            // available.
                                            if (Globals.MercatorComptaAvailable || Globals.ExternalGenTable != null)
                                            {
                                                items.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "Compte client", "Customer Account", "Kundekonto"), "F_COMPTE_GENERAL" + engineBillingV.DocumentType.ToString()));
                                            }
                                        }
                                    }
                                    else if (MovableStatic.Form is TransferForm)
                                    {
                                        // Transfer and inventory forms both read the shared
                                        // Diverse engine and offer the same entries.
                                        items.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "Désignation", "Description", "Bezeichnung"), "FournitureFR"));
                                        RennoRio.Engine.Gescom.Diverse engineT = Globals.EngineDiverseInstance;
                                        if (Globals.OptionsValue.Contains("ProjetFR"))
                                        {
                                            if (engineT.FieldListLignes.ContainsKey("F_EN_PROJET"))
                                            {
                                                Sig.SigBase sig = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.PROJ);
                                                items.Add(new TorlevikComboItem(sig.Caption[Globals.Langue], "ProjetFR"));
                                            }
                                        }

                                        // Unlike the project entry, the destination entry here
                                        // checks only the option, not the engine's field list.
                                        if (Globals.OptionsValue.Contains("DestinationFR"))
                                        {
                                            Sig.SigBase sig = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.DEST);
                                            items.Add(new TorlevikComboItem(sig.Caption[Globals.Langue], "DestinationFR"));
                                        }
                                    }
                                    else if (MovableStatic.Form is InventoryForm)
                                    {
                                        items.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "Désignation", "Description", "Bezeichnung"), "FournitureFR"));
                                        RennoRio.Engine.Gescom.Diverse engineT = Globals.EngineDiverseInstance;
                                        if (Globals.OptionsValue.Contains("ProjetFR"))
                                        {
                                            if (engineT.FieldListLignes.ContainsKey("F_EN_PROJET"))
                                            {
                                                Sig.SigBase sig = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.PROJ);
                                                items.Add(new TorlevikComboItem(sig.Caption[Globals.Langue], "ProjetFR"));
                                            }
                                        }

                                        if (Globals.OptionsValue.Contains("DestinationFR"))
                                        {
                                            Sig.SigBase sig = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.DEST);
                                            items.Add(new TorlevikComboItem(sig.Caption[Globals.Langue], "DestinationFR"));
                                        }
                                    }

                                    // A drop-down list style means the user can only pick one of
                                    // the bound entries, never type a free key.
                                    comboBoxAdd = new ComboBox();
                                    comboBoxAdd.DropDownStyle = ComboBoxStyle.DropDownList;
                                    comboBoxAdd.FormattingEnabled = true;
                                    comboBoxAdd.DisplayMember = "ComboDisplay";
                                    comboBoxAdd.ValueMember = "ComboValue";
                                    // The DataSource is bound before SelectedValueChanged is
                                    // subscribed, so the first entry selected during binding does
                                    // not insert columns on opening.
                                    comboBoxAdd.DataSource = items;

                                    // The location puts the combo just under the add button, but
                                    // the table layout places the control in its next free cell
                                    // once it is added.
                                    comboBoxAdd.Location = new Point(addButton.Left, addButton.Top + addButton.Height + 5);
                                    comboBoxAdd.Name = "comboBoxAdd";
                                    // Kept 17 pixels wide, so only the 100-pixel drop-down shows
                                    // the captions.
                                    comboBoxAdd.Size = new Size(17, 21);
                                    comboBoxAdd.DropDownWidth = 100;
                                    comboBoxAdd.TabIndex = 99;
                                    comboBoxAdd.SelectedValueChanged += new EventHandler(comboBoxAdd_SelectedValueChanged);
                                    // The combo takes over the add button's right margin, while
                                    // the add button keeps its left and top margins, gets a right
                                    // margin of 0 and takes the old right margin as its bottom
                                    // margin.
                                    comboBoxAdd.Margin = new Padding(0, 4, addButton.Margin.Right, 0);

                                    addButton.Margin = new Padding(addButton.Margin.Left, addButton.Margin.Top, 0, addButton.Margin.Right);

                                    TableLayout.Controls.Add(comboBoxAdd);
                                }
                                // The remove button sits at position 1 of the same inner panel and
                                // is hooked whether or not the add button was found.
                                Button removeButton = TableLayout.Controls[1] as Button;
                                if (removeButton != null)
                                {
                                    removeButton.Click += new EventHandler(removeButton_Click);
                                }
                            }
                        }
                        // Position 6 is the bottom panel, whose first control is taken as the OK
                        // button that checkContent enables and disables.
                        TableLayout = mainTableLayout.Controls[6] as TableLayoutPanel;
                        if (TableLayout != null)
                        {
                            if (TableLayout.Controls.Count > 1)
                            {
                                okButton = TableLayout.Controls[0] as Button;
                            }
                        }
                    }
                }
            }
            return collectionForm;
        }

        /// <summary>
        /// Any property change re-runs the validation.
        /// </summary>
        private void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            checkContent();
        }

        /// <summary>
        /// The base handler has already added the new item by the time this runs.
        /// </summary>
        private void addButton_Click(object sender, EventArgs e)
        {
            checkContent();
        }
        /// <summary>
        /// Removing an item can clear a duplicate or an empty column, so OK may become enabled
        /// again.
        /// </summary>
        private void removeButton_Click(object sender, EventArgs e)
        {
            checkContent();
        }
        /// <summary>
        /// Maps the selected key to a preset group of columns; an unknown key leaves the list empty
        /// and nothing is added.
        /// </summary>
        private void comboBoxAdd_SelectedValueChanged(object sender, EventArgs e)
        {
            // A null value occurs while the combo has no items or no selection.
            if (comboBoxAdd.SelectedValue == null) return;
            List<Column> list = new List<Column>();
            // Matched by prefix so that both the plain key from booking forms and the key with the
            // DocumentType suffix from billing forms land here; the first column's source is the
            // full selected value.
            if (comboBoxAdd.SelectedValue.ToString().StartsWith("F_COMPTE_GENERAL"))
            {
                // Most groups follow one pattern: a main column 90 wide with the last argument
                // true, a 34-wide free column, and a 200-wide column with the seventh argument
                // true.
                list.Add(new Column(DataGridViewContentAlignment.MiddleLeft, "", "", "", 0, 0, false, comboBoxAdd.SelectedValue.ToString(), "", "", "Bezeichnung", "Description", "Désignation", "Référence", 90, true));
                list.Add(new Column(DataGridViewContentAlignment.MiddleLeft, "", "", "", 0, 0, false, "_LIBRE", "", "", "", "", "", "", 34, false));
                list.Add(new Column(DataGridViewContentAlignment.MiddleLeft, "", "", "", 0, 0, true, "LIG_1_LIBRE", "", "", "Ligne libre 1", "Line free n°1", "Freie Linie 1", "ex: Ceci est la ligne 1", 200, false));
            }
            else if (comboBoxAdd.SelectedValue.ToString() == "iDesL_1")
            {
                list.Add(new Column(DataGridViewContentAlignment.MiddleLeft, "", "", "", 0, 0, false, "dtJour", "", "", "Réf. 1", "Réf. 1", "Réf. 1", "Réf. 1", 90, true));
                list.Add(new Column(DataGridViewContentAlignment.MiddleLeft, "", "", "", 0, 0, false, "_LIBRE", "", "", "", "", "", "", 34, false));
                list.Add(new Column(DataGridViewContentAlignment.MiddleLeft, "", "", "", 0, 0, true, "LIG_1_LIBRE", "", "", "Ligne libre 1", "Line free n°1", "ComboDisplay", "ex: Ceci est la ligne 1", 200, false));
            }
            else if (comboBoxAdd.SelectedValue.ToString() == "FournitureFR")
            {
                list.Add(new Column(DataGridViewContentAlignment.MiddleLeft, "", "", "", 0, 0, false, "F_TYPE_YFOURNITURE", "", "", "Réf. 1", "Réf. 1", "Réf. 1", "Réf. 1", 90, true));
                list.Add(new Column(DataGridViewContentAlignment.MiddleLeft, "", "", "", 0, 0, false, "_LIBRE", "", "", "", "", "", "", 34, false));
                list.Add(new Column(DataGridViewContentAlignment.MiddleLeft, "", "", "", 0, 0, true, "LIG_1_LIBRE", "", "", "Ligne libre 1", "Line free n°1", "ComboDisplay", "ex: Ceci est la ligne 1", 200, false));
            }
            else if (comboBoxAdd.SelectedValue.ToString() == "dtJour")
            {
                list.Add(new Column(DataGridViewContentAlignment.MiddleLeft, "", "", "", 0, 0, false, "iDesL_1Assoc", "", "", "Tag datum", "Date Jour", "Day date", "ID", 80, true));
                list.Add(new Column(DataGridViewContentAlignment.MiddleLeft, "", "", "", 0, 0, false, "typeAssoc", "", "", "Type", "Type", "Typ", "Typ", 80, false));
                list.Add(new Column(DataGridViewContentAlignment.MiddleLeft, "", "", "", 0, 0, false, "F_CATCOMPTA_ASSOCIE", "", "", "Catégorie compta", "Catégorie compta", "Catégorie compta", "Catégorie compta", 40, false));
                list.Add(new Column(DataGridViewContentAlignment.MiddleRight, "", "", "", 0, 0, false, "F_STATUT", "", "", "Statuts", "Status", "Status", "Statuts", 85, true));
            }
            else if (comboBoxAdd.SelectedValue.ToString().StartsWith("LIG_3_LIBRE"))
            {
                // Api.Right takes the last character as the parameter digit; for example
                // "LIG_3_LIBRE4" gives "4", the caption comes from ParamsMap["L3L4"], and the
                // sources become LIG_3_LIBRE4, _LIBRE4 and LIG_2_LIBRE4.
                string ls = Api.Right(comboBoxAdd.SelectedValue.ToString(), 1);
                string sLibelle = Globals.ParamsMap["L3L" + ls];
                // The parameter text serves as the caption in all four caption slots.
                list.Add(new Column(DataGridViewContentAlignment.MiddleLeft, "", "", "", 0, 0, false, "LIG_3_LIBRE" + ls, "", "", sLibelle, sLibelle, sLibelle, sLibelle, 90, true));
                list.Add(new Column(DataGridViewContentAlignment.MiddleLeft, "", "", "", 0, 0, false, "_LIBRE" + ls, "", "", "", "", "", "", 34, false));
                list.Add(new Column(DataGridViewContentAlignment.MiddleLeft, "", "", "", 0, 0, true, "LIG_2_LIBRE" + ls, "", "", "Ligne libre 1", "Line free n°1", "Freie Linie 1", "ex: Ceci est la ligne 1", 200, false));
            }
            else if (comboBoxAdd.SelectedValue.ToString() == "ProjetFR")
            {
                Sig.SigBase sig = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.PROJ);
                // Without a SIG definition for the module no caption can be built, so the handler
                // returns and adds nothing.
                if (sig == null) return;
                // Each caption slot reads the SIG caption for one language key, so the header
                // follows the SIG definition.
                list.Add(new Column(DataGridViewContentAlignment.MiddleLeft, "", "", "", 0, 0, false, "F_EN_PROJET", "", "", sig.Caption[ApiLangues.F], sig.Caption[ApiLangues.E], sig.Caption[ApiLangues.D], sig.Caption[ApiLangues.C], 90, true));
                list.Add(new Column(DataGridViewContentAlignment.MiddleLeft, "", "", "", 0, 0, false, "PROJET3_LIBRE", "", "", "", "", "", "", 34, false));
                list.Add(new Column(DataGridViewContentAlignment.MiddleLeft, "", "", "", 0, 0, true, "LIG_2_LIBRE_PROJET", "", "", "Ligne libre 1", "Line free n°1", "Freie Linie 1", "ex: Ceci est la ligne 1", 200, false));
            }
            else if (comboBoxAdd.SelectedValue.ToString() == "DestinationFR")
            {
                Sig.SigBase sig = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.DEST);
                if (sig == null) return;
                list.Add(new Column(DataGridViewContentAlignment.MiddleLeft, "", "", "", 0, 0, false, "F_DESTINATION", "", "", sig.Caption[ApiLangues.F], sig.Caption[ApiLangues.E], sig.Caption[ApiLangues.D], sig.Caption[ApiLangues.C], 90, true));
                list.Add(new Column(DataGridViewContentAlignment.MiddleLeft, "", "", "", 0, 0, false, "DESTINATION3_LIBRE", "", "", "", "", "", "", 34, false));
                list.Add(new Column(DataGridViewContentAlignment.MiddleLeft, "", "", "", 0, 0, true, "LIG_2_LIBRE_DESTINATION", "", "", "Ligne libre 1", "Line free n°1", "Freie Linie 1", "ex: Ceci est la ligne 1", 200, false));
            }
            else if (comboBoxAdd.SelectedValue.ToString() == "AvanceFR")
            {
                Sig.SigBase sig = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.YPREST);
                if (sig == null) return;
                list.Add(new Column(DataGridViewContentAlignment.MiddleLeft, "", "", "", 0, 0, false, "F_TYPE_YPREST", "", "", sig.Caption[ApiLangues.F], sig.Caption[ApiLangues.E], sig.Caption[ApiLangues.D], sig.Caption[ApiLangues.C], 90, true));
                list.Add(new Column(DataGridViewContentAlignment.MiddleLeft, "", "", "", 0, 0, false, "AVANCE3_LIBRE", "", "", "", "", "", "", 34, false));
                list.Add(new Column(DataGridViewContentAlignment.MiddleLeft, "", "", "", 0, 0, true, "LIG_2_LIBRE_AVANCE", "", "", "Code source", "Code source", "Code source", "Code source", 200, false));
            }
            else if (comboBoxAdd.SelectedValue.ToString() == "F_TYPE_YFOURNITURE")
            {
                Sig.SigBase sig = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.FOU);
                if (sig == null) return;
                list.Add(new Column(DataGridViewContentAlignment.MiddleLeft, "", "", "", 0, 0, false, "F_TYPE_YFOURNITURE", "", "", sig.Caption[ApiLangues.F], sig.Caption[ApiLangues.E], sig.Caption[ApiLangues.D], sig.Caption[ApiLangues.C], 90, true));
                list.Add(new Column(DataGridViewContentAlignment.MiddleLeft, "", "", "", 0, 0, false, "FOURNITURE3_LIBRE", "", "", "", "", "", "", 34, false));
                list.Add(new Column(DataGridViewContentAlignment.MiddleLeft, "", "", "", 0, 0, true, "LIG_2_LIBRE_FOURNITURE", "", "", "Code source", "Code source", "Code source", "Code source", 200, false));
            }
            else if (comboBoxAdd.SelectedValue.ToString() == "iReference")
            {
                list.Add(new Column(DataGridViewContentAlignment.MiddleLeft, "", "", "", 0, 0, false, "iReference", "", "", "Bezeichnung", "Description", "Désignation", "Référence", 90, true));
                // The free accounting-reference column is included only when Mercator accounting
                // is available, so this group has two or three columns.
                if (Globals.MercatorComptaAvailable)
                {
                    list.Add(new Column(DataGridViewContentAlignment.MiddleLeft, "", "", "", 0, 0, false, "RefCpta_LIBRE", "", "", "", "", "", "", 34, false));
                }
                list.Add(new Column(DataGridViewContentAlignment.MiddleLeft, "", "", "", 0, 0, true, "LIG_1_LIBRE_REF", "", "", "Ligne libre 1", "Line free n°1", "Freie Linie 1", "ex: Ceci est la ligne 1", 200, false));
            }
            else if (comboBoxAdd.SelectedValue.ToString() == "F_REGIMETVA")
            {
                list.Add(new Column(DataGridViewContentAlignment.MiddleLeft, "", "", "", 0, 0, false, "F_REGIMETVA", "", "", "Bezeichnung", "Description", "Désignation", "Référence", 90, true));
                if (Globals.MercatorComptaAvailable)
                {
                    list.Add(new Column(DataGridViewContentAlignment.MiddleLeft, "", "", "", 0, 0, false, "RefCpta_LIBRE", "", "", "", "", "", "", 34, false));
                }
                list.Add(new Column(DataGridViewContentAlignment.MiddleLeft, "", "", "", 0, 0, true, "LIG_1_LIBRE_REF", "", "", "Ligne libre 1", "Line free n°1", "Freie Linie 1", "ex: Ceci est la ligne 1", 200, false));
            }
            // Only a non-empty group is inserted, revalidated and flagged as a modification.
            if (list.Count > 0)
            {
                // AddItems is looked up by name as a non-public instance method of the dialog's
                // runtime type and called with the whole list as its single argument.
                MethodInfo mi = collectionForm.GetType().GetMethod("AddItems", BindingFlags.NonPublic | BindingFlags.Instance);
                object[] parameterArray = new object[] { list };
                mi.Invoke(collectionForm, parameterArray);
                // Validation runs after the insert so the new columns, for example a source
                // already in the list, can disable OK.
                checkContent();
                MovableStatic.Modif = true;
            }
        }

        /// <summary>
        /// OK is disabled as soon as one column has no Source, Formula or SourceReadOnly, or shares
        /// a non-empty Source with another item; otherwise OK is enabled, which includes an empty
        /// list.
        /// </summary>
        private void checkContent()
        {
            // With no list box found, the OK button keeps whatever state it had.
            if (listBox != null)
            {
                foreach (object op in listBox.Items)
                {
                    Column ci = columnFromItem(op);
                    // A column passes this first test if any one of its three fields is set, so a
                    // formula-only column is allowed.
                    if (!(String.IsNullOrEmpty(ci.Source)) || !(String.IsNullOrEmpty(ci.Formula)) || !(String.IsNullOrEmpty(ci.SourceReadOnly)))
                    {
                        foreach (object op1 in listBox.Items)
                        {
                            // Items are compared by reference, so a column is never counted as its
                            // own duplicate.
                            if (op != op1)
                            {
                                Column colone = columnFromItem(op1);
                                if (ci.Source == colone.Source)
                                {
                                    // Two columns with an empty Source, for instance two formula
                                    // columns, are not a duplicate; two columns both sourced from
                                    // F_DESTINATION are, and OK is disabled.
                                    if (!String.IsNullOrEmpty(ci.Source))
                                    {
                                        okButton.Enabled = false;
                                        return;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // A column with all three fields empty has nothing to show, so the list
                        // cannot be confirmed.
                        okButton.Enabled = false;
                        return;
                    }
                }
                // Reached only when every item passed both tests.
                okButton.Enabled = true;
            }
        }

        /// <summary>
        /// The list box holds the dialog's own wrapper objects, so the Column is read from their
        /// non-public instance field named "column".
        /// </summary>
        private Column columnFromItem(object listItem)
        {
            FieldInfo fieldInfo = listItem.GetType().GetField("column", BindingFlags.NonPublic | BindingFlags.Instance);
            return (Column)fieldInfo.GetValue(listItem);
        }
    }
}

/*
 * Sets up a parameter-editing dialog on top of BaseForm, with bindable text, integer, combo, check
 * and rights controls spread over three tab pages, plus a color panel, menu items and new,
 * duplicate and delete buttons. The constructor first runs the designer setup, then adjusts the
 * form at runtime. It sets a minimum size, registers touch controls, sets language-dependent
 * captions, overlays two file and name boxes, fixes spinner steps and chooses the caption style.
 * The host button for the new, duplicate and delete commands is exposed through a property
 * required by the edit-menu interfaces.
 */
using DevComponents.DotNetBar;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using RennoRio.BoutonsPro;
using RennoRio.Interfaces;
using RennoRio._BaseClasses;
namespace RennoRio.Forms.Param
{
    public partial class ParamActionsForm : BaseForm, IExternalForm, IEditMenuNew, IEditMenuDuplicate, IEditMenuDelete, IEditMenuNewDuplicateDelete
    {
        #region Variables globales

        bool isModified;
        DataTable dataTable;

        private System.ComponentModel.IContainer components;
        private BleuPro actionButton;
        private ButtonXPro duplicateButton;
        private ButtonXPro deleteButton;
        private ButtonXPro newButton;
        public ButtonXPro naviguer;
        private ButtonItemPro newItem;
        private ButtonItemPro duplicateItem;
        private ButtonItemPro deleteItem;
        private ButtonItemPro editItem;
        private TabControlClassic tabControl;
        private System.Windows.Forms.TabPage firstTab;
        private System.Windows.Forms.TabPage secondTab;
        private System.Windows.Forms.Panel colorPanel;
        private RennoRio._BaseClasses.LabelX statusLabel;
        private ButtonXPro newDuplicateDeleteHost;
        private TorlevikLabelX firstTextLabel;
        private BindableTextBox firstTextBox;
        private TorlevikLabelX secondTextLabel;
        private BindableTextBox secondTextBox;
        private TorlevikLabelX thirdTextLabel;
        private BindableTextBox thirdTextBox;
        private TorlevikLabelX fourthTextLabel;
        private BindableTextBox fourthTextBox;
        private BindableIntegerInput firstIntegerInput;
        private TorlevikLabelX firstIntegerLabel;
        private TorlevikLabelX integerLabel;
        private BindableComboBox firstComboBox;
        private TorlevikLabelX firstComboLabel;
        private BindableIntegerInput secondIntegerInput;
        private BindableCheckBox firstCheckBox;
        private ButtonItemPro firstMenuItem;
        private ButtonItemPro secondMenuItem;
        private System.Windows.Forms.TabPage thirdTab;
        private BindableCheckBox secondCheckBox;
        private BindableTextBoxFile filePathBox;
        private BindableTextBox dbNameBox;
        private ButtonItemPro browseMenuItem;
        private BindableComboBox listCombo;
        private TorlevikLabelX thirdComboLabel;
        private BindableComboTree groupTree;
        private BindableTextBoxFile layoutFileBox;
        private TorlevikLabelX fourthComboLabel;
        private BindableComboBox fourthComboBox;
        private TorlevikLabelX fifthComboLabel;
        private DevComponents.DotNetBar.ButtonX browseButton;
        private BindableCheckBox activeCheckBox;
        private BindableComboBox choiceComboBox;
        private TorlevikLabelX sixthComboLabel;
        private BindableComboBox kindCombo;
        private TorlevikLabelX seventhComboLabel;
        private BindableComboBox seventhComboBox;
        private TorlevikLabelX eighthComboLabel;
        private ButtonItemPro thirdMenuItem;
        private ButtonItemPro fourthMenuItem;
        private ButtonItemPro fifthMenuItem;
        private TorlevikLabelX rightsLabel;
        private BindableDroitsBox firstRightsBox;
        private TorlevikLabelX secondRightsLabel;
        private BindableDroitsBox secondRightsBox;
        private BindableTextBox notesTextBox;
        private DevComponents.DotNetBar.ColorPickerButton colorPicker;
        private TorlevikLabelX colorLabel;

        private List<string> deletedKeys = new List<string>();
        private string titleText = "";

        #endregion

        /// <summary>
        /// Instance field initializers run before any constructor body, so this object is created
        /// by reflection from two pooled strings before InitializeComponent runs and before the
        /// designer controls exist.
        /// </summary>
        private object customizer = _Divers.InstanciateObjectWithReflection(Dialogs2.StringPool.GetString(704897), Dialogs2.StringPool.GetString(704908));

        #region _código_generado_por_el_Diseñador_de_Windows_Forms

        public ParamActionsForm()
        {
            // Must come first, because every line below reads or writes controls that
            // InitializeComponent creates; calling any of them earlier would hit null fields.
            InitializeComponent();
            // Minimum size and touch-control registration are applied only outside design mode, so
            // the designer surface keeps the sizes it lays out itself.
            if (!Globals.DesignModeFlag)
            {
                this.MinimumSize = new System.Drawing.Size(600, 374);
                this.TouchControls.AddRange(new System.Windows.Forms.Control[]
                {
                    this.colorPanel,
                    this.thirdTab,
                    this.secondTab,
                    this.firstTab
                });
            }
            // The layout call happens after the design-mode guard, so it runs in the designer as
            // well as at runtime.
            this.actionButton.AutomateLayout();
            // On écrit le Titre de la form
            this.Text = _Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(1435899), Dialogs2.StringPool.GetString(1435934), Dialogs2.StringPool.GetString(1435868));

            // The status label starts empty, so no designer placeholder text shows when the form
            // opens.
            this.statusLabel.Text = "";
            // Iif_langue picks one of three strings according to Globals.Langue. For this tab the
            // first two choices are the same pooled string, so two of the languages show the same
            // caption.
            this.firstTab.Text = _Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(1435965), Dialogs2.StringPool.GetString(1435965), Dialogs2.StringPool.GetString(13235));
            this.secondTab.Text = _Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(1384423), Dialogs2.StringPool.GetString(1435986), Dialogs2.StringPool.GetString(1435608));

            // Moving the name box onto the file box's position makes the two controls share one
            // spot on the form. The file box also takes the caption of the name box's custom
            // button, so the button reads the same whichever box is showing.
            dbNameBox.Location = filePathBox.Location;
            filePathBox.ButtonCustom2.Text = dbNameBox.ButtonCustom2.Text;
            // The file picker opens in the application's main directory rather than the system
            // default.
            filePathBox.InitialDirectory = Globals.MainDirectory;

            // On met les increments à 1
            firstIntegerInput.Increment = 1;
            // Both integer inputs step by 1 per click or arrow key, whatever increment the
            // designer set.
            secondIntegerInput.Increment = 1;

            // The line below the caption is drawn only when the current style name matches one of
            // two pooled names; any other style keeps BaseForm's setting.
            if (Globals.StyleName == Dialogs2.StringPool.GetString(5658) || Globals.StyleName == Dialogs2.StringPool.GetString(5669))
            {
                base.DrawLineBelowCaption = true;
            }
        }

        #endregion

        #region Implement IEditMenuDelete

        /// <summary>
        /// Returns the newDuplicateDeleteHost field as the button the edit-menu interfaces use to
        /// host the new, duplicate and delete commands.
        /// </summary>
        public ButtonXPro ButtonXProForNewDuplicateDelete => newDuplicateDeleteHost;
        #endregion
    }
}

/*
 * Builds the sequence settings form for one SequencesEnum kind and adapts its controls, caption
 * and tabs to that kind. The static constructor computes IsSelnora once, before any instance
 * exists, and the instance constructor reads it at the end to trim or wire the Selnora-only
 * controls. The instance constructor first sets sequenceKind and isValidated, then calls
 * InitializeComponent, then changes the designer-created controls. Captions come from pooled
 * strings, with _Divers.Iif_langue choosing one of three variants by Globals.Langue. Kind C
 * returns early with its own reduced tab set, and every other kind falls through to the Selnora
 * handling.
 */
using RennoRio.BoutonsPro;
using RennoRio.Interfaces;
using RennoRio.Sig;
using RennoRio._BaseClasses;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;


namespace RennoRio.Forms.Param
{
   public partial class ParamSequencesForm : BaseForm, IExternalForm, IDisposable, IEditMenuNew, IEditMenuDuplicate, IEditMenuDelete, IEditMenuNewDuplicateDelete, IFileMenuExport, IFileMenuImport
   {

      #region Variables locales

      /// <summary>
      /// Created per form instance, so each form starts with an empty map from string keys to int
      /// values.
      /// </summary>
      Dictionary<string, int> deletedCodes = new Dictionary<string, int>();

      StringBuilder columnNames = new StringBuilder();
      /// <summary>
      /// Field initializers run before the base constructor call, so this object is created by
      /// reflection from two pooled strings before any statement in the constructor body.
      /// </summary>
      object customizer = _Divers.InstanciateObjectWithReflection(StringTable.StringPool.GetString(704897), StringTable.StringPool.GetString(704908));

      #endregion

      #region Constructeur et initialisation

      /// <summary>
      /// Constructeur de la classe
      /// </summary>
      public ParamSequencesForm(SequencesEnum sequencesEnum)
         : base(StringTable.StringPool.GetString(1556490) + sequencesEnum.ToString())
      {
         // The base constructor receives a pooled prefix joined to the enum member name, so for
         // kind V it gets the prefix followed by "V", and each kind passes its own string.
         sequenceKind = sequencesEnum;

         // isValidated depends only on whether the module's signaletic defines a given field. It
         // is set only for V, A and P, and every other kind keeps its default.
         if (sequenceKind == SequencesEnum.V)
         {
            var fich = _SigsStatic.SigByModule(_SigEnum.CLI);
            isValidated = fich.FieldList.ContainsKey(StringTable.StringPool.GetString(590526));
         }
         else if (sequenceKind == SequencesEnum.A || sequenceKind == SequencesEnum.P)
         {
            // A and P run the same lookup on the same module and key, so they always end up with
            // the same isValidated value.
            var fich = _SigsStatic.SigByModule(_SigEnum.FOU);
            isValidated = fich.FieldList.ContainsKey(StringTable.StringPool.GetString(597141));
         }
         // Every control used below is created here, so none of the later control changes can move
         // above this call.
         InitializeComponent();
         // When the design-mode flag is set, the minimum size and the touch-control registration
         // are skipped.
         if (!Globals.DesignModeFlag)
         {
            MinimumSize = new System.Drawing.Size(600, 374);
            // detailsTabPage is registered for every kind, including the kinds that later remove
            // it from the tab control.
            TouchControls.AddRange(new Control[] { contentPanel, attachmentsTabPage, generalTab, secondaryTabPage, detailsTabPage, advancedTab, actionsTabPage });
         }

         if (sequencesEnum == SequencesEnum.C)
         {
            // The property at the end of the class returns openButton, so for kind C the options
            // entry is removed from openButton's sub-items.
            ButtonXProForNewDuplicateDelete.SubItems.Remove(optionsItemButton);
         }

         bleuButton.AutomateLayout();
         // The caption is the chosen base title, then the separator string, then a kind-specific
         // suffix. Kinds other than C, V, A and P get no suffix.
         Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(966865),
                                              StringTable.StringPool.GetString(966884),
                                              StringTable.StringPool.GetString(966905));
         if (sequencesEnum == SequencesEnum.C)
         {
            Text += StringTable.StringPool.GetString(5243) + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1525624),
                                                            StringTable.StringPool.GetString(1525645),
                                                            StringTable.StringPool.GetString(1524964));
         }
         else if (sequenceKind == SequencesEnum.V)
         {
            Text += StringTable.StringPool.GetString(5243) + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(539678),
                                                            StringTable.StringPool.GetString(539689),
                                                            StringTable.StringPool.GetString(539706));
         }
         else if (sequenceKind == SequencesEnum.A)
         {
            Text += StringTable.StringPool.GetString(5243) + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(550030),
                                                            StringTable.StringPool.GetString(539738),
                                                            StringTable.StringPool.GetString(539755));
         }
         else if (sequencesEnum == SequencesEnum.P)
         {
            // For P the first and third choices are the same pooled string, so those two languages
            // share one suffix.
            Text += StringTable.StringPool.GetString(5243) + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(925775),
                                                            StringTable.StringPool.GetString(925796),
                                                            StringTable.StringPool.GetString(925775));
         }
         titleLabel.Text = "";
         subtitleLabel.Text = "";
         generalTab.Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(967045),
                                                              StringTable.StringPool.GetString(967060),
                                                              StringTable.StringPool.GetString(962014));
         secondaryTabPage.Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(967077),
                                                            StringTable.StringPool.GetString(967086),
                                                            StringTable.StringPool.GetString(965778));

         // Both combo boxes take the left edge of comboBoxPrimary so that all three line up in one
         // column.
         typeComboBox.Left = comboBoxPrimary.Left;
         comboBoxOther.Left = comboBoxPrimary.Left;

         checkBoxRange.Visible = Globals.OptionsValue.Contains(StringTable.StringPool.GetString(32914));
         // The ContainsKey test comes first, so the indexer is only read for a key that is
         // present. The box is shown only when that entry equals the expected pooled value.
         approvedCheckBox.Visible = Globals.ParamsMap.ContainsKey(StringTable.StringPool.GetString(100878)) && Globals.ParamsMap[StringTable.StringPool.GetString(100878)] == StringTable.StringPool.GetString(1878);

         // attachmentNameTextBox is moved onto fileTextBox's position, so the two occupy the same
         // spot. fileTextBox copies the other box's second button caption and starts browsing in
         // the main directory.
         attachmentNameTextBox.Location = fileTextBox.Location;
         fileTextBox.ButtonCustom2.Text = attachmentNameTextBox.ButtonCustom2.Text;
         fileTextBox.InitialDirectory = Globals.MainDirectory;

         // Each numeric input below steps by one unit per click.
         quantityInput.Increment = 1;
         pageNumberInput.Increment = 1;
         columnCountInput.Increment = 1;

         discountInput.Increment = 1;
         delayInput.Increment = 1;
         indexInput.Increment = 1;

         historyRetentionInput.Increment = 1;

         // The caption underline is drawn only for two specific style names, and every other style
         // leaves the default.
         if (Globals.StyleName == StringTable.StringPool.GetString(5658) || Globals.StyleName == StringTable.StringPool.GetString(5669))
         {
            DrawLineBelowCaption = true;
         }

         // Kind C keeps only the general, secondary and details tabs and leaves the constructor
         // early. Because of this return, the IsSelnora handling below never runs for C, and its
         // advanced-tab controls are neither removed nor wired.
         if (sequenceKind == SequencesEnum.C)
         {
            tabControl.TabPages.Remove(advancedTab);
            tabControl.TabPages.Remove(scheduleTab);
            tabControl.TabPages.Remove(actionsTabPage);
            tabControl.TabPages.Remove(filesTabPage);
            tabControl.TabPages.Remove(historyTab);
            // The details tab gets the same three title strings that the advanced tab receives for
            // the other kinds.
            detailsTabPage.Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1435965),
                                                                       StringTable.StringPool.GetString(1435965),
                                                                       StringTable.StringPool.GetString(13235));
            return;
         }
         else
         {
            // The other kinds do the reverse of C: they remove the details tab and keep the five
            // tabs that C removes, each with its own title.
            tabControl.TabPages.Remove(detailsTabPage);
            advancedTab.Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1435965),
                                                                 StringTable.StringPool.GetString(1435965),
                                                                 StringTable.StringPool.GetString(13235));
            scheduleTab.Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1556527),
                                                                        StringTable.StringPool.GetString(1556540),
                                                                        StringTable.StringPool.GetString(1553719));
            actionsTabPage.Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(555960),
                                                                    StringTable.StringPool.GetString(555977),
                                                                    StringTable.StringPool.GetString(555998));
            historyTab.Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(967112),
                                                                    StringTable.StringPool.GetString(965127),
                                                                    StringTable.StringPool.GetString(965127));
            filesTabPage.Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(967097),
                                                                    StringTable.StringPool.GetString(967097),
                                                                    StringTable.StringPool.GetString(964066));

            // The label text is the chosen language string with a fixed pooled suffix appended.
            pathLabel.Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1556563),
                                                                      StringTable.StringPool.GetString(1556563),
                                                                      StringTable.StringPool.GetString(1556578)) + StringTable.StringPool.GetString(518576);
         }
         // Without the Selnora module, the four Selnora-only controls are removed from the advanced
         // tab. With it, only the unit combo box gets a handler to refresh the check states.
         if (IsSelnora == false)
         {
            advancedTab.Controls.Remove(limitUnitComboBox);
            advancedTab.Controls.Remove(hintLabel);
            advancedTab.Controls.Remove(optionCheckBox);
            advancedTab.Controls.Remove(autoSaveCheckBox);
         }
         else
         {
            // The handler is attached once per form instance and only in the Selnora case. Without
            // Selnora this combo box is removed from the advanced tab instead.
            limitUnitComboBox.SelectedValueChanged += UpdateCheckStates;
         }
      }

      /// <summary>
      /// IsSelnora is computed once per process, on first use of the type. Later changes to the
      /// version, options or modules have no effect until restart.
      /// </summary>
      static ParamSequencesForm()
      {
         // The && chain short-circuits left to right. A version below 850 skips both option
         // lookups and the module call, and a missing option skips the module call. The same
         // pooled code is used for the first option test and for the module check.
         IsSelnora =
            Globals.VersionNumber >= 850
            && Globals.OptionsValue.Contains(StringTable.StringPool.GetString(139849))
            && Globals.OptionsValue.Contains(StringTable.StringPool.GetString(215610))
            && _Divers.IsModuleSelnora(StringTable.StringPool.GetString(139849));
      }
      #endregion

      /// <summary>
      /// The property returns openButton on every read. The constructor uses it to edit that
      /// button's sub-items for kind C.
      /// </summary>
      public ButtonXPro ButtonXProForNewDuplicateDelete => openButton;
   }
}

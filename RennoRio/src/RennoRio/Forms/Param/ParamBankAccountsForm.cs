/*
 * Prepares the bank-accounts parameter form when it opens. One SQL query, which the customizer may
 * rewrite first, returns a data set: the first table holds the account rows, the next two feed the
 * tree combos, the fourth supplies a generic default value and the fifth is kept in banksTable.
 * For agency users, RIB values are rebuilt in IBAN form before the table is marked unchanged.
 * Drop-down lists, combo columns and the check box rights are then set by user type and program
 * version. Controls are bound only when accounts exist, and the customizer gets the finished form
 * last.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using MercatorApi;
using MercatorController;
using RennoRio.BoutonsPro;
using RennoRio.ICustomizers;
using RennoRio.Interfaces;
using RennoRio._BaseClasses;

#endregion

namespace RennoRio.Forms.Param
{
    public partial class ParamBankAccountsForm : BaseForm, IExternalForm, IDisposable, IEditMenuNew, IEditMenuDelete, IEditMenuNewDuplicateDelete
    {
        private bool isInitialized;
        /// <summary>
        /// Holds the result of the load query; every table below is read from it by index, so the
        /// query must keep returning its tables in the same order.
        /// </summary>
        private DataSet dataSet;
        /// <summary>
        /// Account rows, table 0 of dataSet; whether it has rows decides between binding the
        /// controls and clearing them.
        /// </summary>
        private DataTable accountTable;
        private DataTable banksTable;
        private List<string> deletedKeys;
        /// <summary>
        /// Taken from the GENERIQUE column of the first row of the fourth result table during load.
        /// </summary>
        private string defaultValue;
        private bool forceIbanDisplay;
        /// <summary>
        /// Optional hook, null when unused; the load step tests it at run time for IStringUpdater,
        /// to rewrite the query text, and for IFormLoadCustomizer, to adjust the finished form.
        /// </summary>
        private object customizer;
        private IContainer components;
        private BleuPro saveButton2;
        private ButtonXPro saveButton;
        private ButtonXPro closeButton;
        private ButtonXPro deleteButton;
        public ButtonXPro naviguer;
        private ButtonItemPro menuNewItem;
        private ButtonItemPro menuDuplicateItem;
        private ButtonItemPro menuDeleteItem;
        private ButtonItemPro menuEditItem;
        private Panel backgroundPanel;
        private TabControlClassic tabControl;
        private TabPage tabPageFirst;
        private TabPage tabPageSecond;
        private TabPage tabPageThird;
        private TabPage tabPageFourth;
        private LabelX labelHeader;
        private LabelX bankNameLabel;
        private LabelX codeLabel;
        private TorlevikLabelX fieldLabel1;
        private TorlevikLabelX fieldLabel2;
        private TorlevikLabelX fieldLabel3;
        private TorlevikLabelX fieldLabel4;
        private TorlevikLabelX fieldLabel5;
        private TorlevikLabelX fieldLabel6;
        private TorlevikLabelX fieldLabel7;
        private TorlevikLabelX fieldLabel8;
        private BindableTextBoxMail emailBox;
        private BindableTextBox inputBox1;
        private BindableTextBox inputBox2;
        private BindableTextBoxCity cityBox1;
        private BindableTextBoxZip zipBox1;
        private BindableTextBox inputBox3;
        private BindableTextBox inputBox4;
        private BindableTextBox bbanTextBox;
        private BindableTextBoxTargetSig targetSigBox1;
        private BindableTextBoxCity cityBox2;
        private BindableTextBoxZip zipBox2;
        private BindableTextBox inputBox6;
        private BindableTextBox inputBox7;
        private TorlevikLabelX fieldLabel9;
        private BindableTextBox inputBox8;
        private TorlevikLabelX fieldLabel10;
        private TorlevikLabelX fieldLabel11;
        private TorlevikLabelX fieldLabel12;
        private TorlevikLabelX fieldLabel13;
        private BindableTextBox inputBox9;
        private TorlevikLabelX fieldLabel14;
        private TorlevikLabelX fieldLabel15;
        private BindableTextBoxDirectory directoryBox1;
        private BindableComboBoxLangue languageCombo1;
        private BindableDoubleInput amountInput;
        private BindableTextBoxTargetSig targetSigBox2;
        private BindableComboTree treeCombo1;
        private BindableComboTree treeCombo2;
        private TorlevikLabelX fieldLabel16;
        private BindableTextBoxDirectory directoryBox2;
        private TorlevikLabelX fieldLabel17;
        private BindableComboBoxLangue languageCombo2;
        private TorlevikLabelX fieldLabel18;
        private BindableTextBox inputBox10;
        private TorlevikLabelX fieldLabel19;
        private BindableTextBox inputBox11;
        private TorlevikLabelX fieldLabel20;
        private BindableTextBoxTargetSig targetSigBox3;
        private TorlevikLabelX fieldLabel21;
        private BindableComboTree treeCombo3;
        private TorlevikLabelX fieldLabel22;
        private BindableTextBoxDirectory directoryBox3;
        private TorlevikLabelX fieldLabel23;
        private BindableComboBoxLangue languageCombo3;
        private TorlevikLabelX fieldLabel24;
        private BindableComboBoxLangue languageCombo4;
        private TorlevikLabelX fieldLabel25;
        private BindableTextBox ibanTextBox;
        private ButtonItemPro deleteMenuItem;
        private BindableCheckBox checkBox;

        /// <summary>
        /// Gives the new/duplicate/delete menu interface the delete button as its anchor button.
        /// </summary>
        public ButtonXPro ButtonXProForNewDuplicateDelete
        {
            get { return deleteButton; }
        }

        private void HandleFormLoad(object sender, EventArgs e)
        {
            #region TYPE UTILISATEUR

            // For company users one field and its label are hidden, and every control on the
            // fourth tab moves up 29 pixels to close the gap they leave.
            if (TypeUtilisateur.Societe)
            {
                fieldLabel20.Visible = false;
                inputBox11.Visible = false;
                foreach (Control Control in tabPageFourth.Controls)
                    Control.Top -= 29;
            }

            #endregion

            // The background panel is checked for null before its colour is set to the form's own
            // colour.
            if (backgroundPanel != null) backgroundPanel.BackColor = BackColor;
            var sb = new StringBuilder();
            // The language code picked by Iif_langue is written into the SQL text three times; the
            // CASE takes LIBELLE1, 2 or 3 from whichever langue column matches it, and gives null
            // if none matches.
            sb.AppendFormat(@"else null end QUALIF,case when langue1 = '{0}' then LIBELLE1 when langue2 = '{0}' then LIBELLE2 when langue3 = '{0}' then LIBELLE3 else null end LIBELLE,", _Divers.Iif_langue(Globals.Langue, "FR", "EN", "IT"), _Divers.Iif_langue(Globals.Langue, "BR", "BR1", "BR2"));
            // Computed flag column: 1 when the current language code, cast to two characters,
            // occurs anywhere in CODE_TARIF, otherwise 0; the agency loop below reads it by the
            // alias titi*BOOL.
            sb.AppendFormat("cast(case when charindex(cast('{0}' as char(2)), e.CODE_TARIF) > 0 then 1 else 0 end as bit) [titi*BOOL]", Globals.Langue);
            sb.AppendFormat(", f.COLOR ![CODECOLOR*COLORBACKGROUND]", Globals.Langue);
            sb.Append(" from PARAM_CODE_RESULTAT e left join PARAM_CR_COULEUR f on e.COULEUR = f.CODE where ");
            // Rows with a null SOCIETE count as 1, so they pass this filter.
            sb.Append("isnull(SOCIETE, 1) = 1");

            string requete = sb.ToString();
            // The customizer may replace the whole query text before it runs; a customizer that
            // does not implement IStringUpdater leaves the text unchanged.
            if (customizer != null)
                if (customizer is IStringUpdater)
                {
                    var stringUpdater = (IStringUpdater) customizer;
                    requete = stringUpdater.StringUpdate(requete);
                }
            // The query has no SQL parameters because all values are already formatted into the
            // text. A null result disables the save button and ends the load, because everything
            // below reads the result tables.
            dataSet = Api.Zselect(Globals.RepData, requete, new List<MercatorSqlParam>(), true);
            if (dataSet == null)
            {
                saveButton2.Enabled = false;
                return;
            }

            Api.TrimEndDataSet(dataSet);
            accountTable = dataSet.Tables[0];

            #region TYPE UTILISATEUR agence : IBAN automatique

            // For agency users, each account whose flag is false has its RIB split into a code
            // part and an account-number part; only the code part is converted to IBAN form. For
            // example, if the split gives code "X" and no number, RIB becomes the converted X
            // alone; otherwise it becomes the converted X, a space, and the number.
            if (TypeUtilisateur.Agence)
                foreach (DataRow DrCr in accountTable.Rows)
                    if (!Convert.ToBoolean(DrCr["titi*BOOL"]))
                    {
                        string codeBanque = "";
                        string numCompte = "";
                        SplitOnSeparator(DrCr["RIB"], ref codeBanque, ref numCompte);

                        codeBanque = xFunctions.xIbanFromBban(codeBanque, true);
                        if (numCompte == "")
                            DrCr["RIB"] = codeBanque;
                        else DrCr["RIB"] = codeBanque + @" " + numCompte;
                    }

            #endregion

            // Marks the IBAN rewrites as the original values, so the rows start in the Unchanged
            // state and the rewrites are not treated as user edits when changes are collected.
            accountTable.AcceptChanges();
            // Tables 1 and 2 each get a row from AddEmptyRow before they are bound to the tree
            // combos below, so that row is among the combos' choices.
            AddEmptyRow(dataSet.Tables[1]);
            AddEmptyRow(dataSet.Tables[2]);
            // The fourth table must have at least one row, or Rows[0] throws here.
            defaultValue = dataSet.Tables[3].Rows[0]["GENERIQUE"].ToString();

            banksTable = dataSet.Tables[4];

            #region Valeur Dropdowns

            // The display text follows the interface language, but the stored values Mme, M. and
            // M. et Mme stay the same in every language.
            var listQualif = new List<TorlevikComboItem>();
            listQualif.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "Madame", "Mrs", "Signora"), "Mme"));
            listQualif.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "Monsieur", "Mr", "Signore"), "M."));
            listQualif.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "Monsieur & Madame", "Mr & Mrs", "Signori e Signora"), "M. et Mme"));
            languageCombo2.DisplayMember = "Text";
            languageCombo2.ValueMember = "Value";
            languageCombo2.DataSource = listQualif;

            var listComplement = new List<TorlevikComboItem>();
            listComplement.Add(new TorlevikComboItem("FR", "FR"));
            listComplement.Add(new TorlevikComboItem("EN", "EN"));
            languageCombo4.DisplayMember = "Text";
            languageCombo4.ValueMember = "Value";
            languageCombo4.DataSource = listComplement;

            #endregion

            treeCombo1.ValueMember = "ID";
            treeCombo1.DisplayMembers = "LIBELLE;";
            treeCombo1.DataSource = dataSet.Tables[1];

            // The first column is fixed at 60 pixels, and the second takes the rest minus 30; for
            // example, a combo 300 pixels wide gets a second column of 300 - 60 - 30 = 210.
            treeCombo1.AdvTree.Columns[0].Width.Absolute = 60;
            treeCombo1.AdvTree.Columns[1].Width.Absolute = treeCombo1.Width - treeCombo1.AdvTree.Columns[0].Width.Absolute - 30;
            treeCombo1.AdvTree.Columns[0].Text = _Divers.Iif_langue(Globals.Langue, "FR", "EN", "IT");
            treeCombo1.AdvTree.Columns[1].Text = _Divers.Iif_langue(Globals.Langue, "COMMENTAIRE", "COMMENT", "COMMENTO");

            treeCombo3.ValueMember = "ID";
            treeCombo3.DisplayMembers = "LIBELLE;";
            // treeCombo3 is bound to a copy of table 1, so the two combos do not share one table
            // and their positions move independently.
            treeCombo3.DataSource = dataSet.Tables[1].Copy();

            treeCombo3.AdvTree.Columns[0].Width.Absolute = 60;
            treeCombo3.AdvTree.Columns[1].Width.Absolute = treeCombo3.Width - treeCombo3.AdvTree.Columns[0].Width.Absolute - 30;
            treeCombo3.AdvTree.Columns[0].Text = _Divers.Iif_langue(Globals.Langue, "FR", "EN", "IT");
            treeCombo3.AdvTree.Columns[1].Text = _Divers.Iif_langue(Globals.Langue, "COMMENTAIRE", "COMMENT", "COMMENTO");

            treeCombo2.ValueMember = "ID";
            treeCombo2.DisplayMembers = "LIBELLE;";
            treeCombo2.DataSource = dataSet.Tables[2];
            treeCombo2.AdvTree.Columns[0].Width.Absolute = 60;
            treeCombo2.AdvTree.Columns[1].Width.Absolute = treeCombo1.Width - treeCombo1.AdvTree.Columns[0].Width.Absolute - 30;
            treeCombo2.AdvTree.Columns[0].Text = _Divers.Iif_langue(Globals.Langue, "FR", "EN", "IT");
            treeCombo2.AdvTree.Columns[1].Text = _Divers.Iif_langue(Globals.Langue, "COMMENTAIRE", "COMMENT", "COMMENTO");

            #region Niveau d'habilitation sur les zones du formulaire

            // The check box appears only for agency or company users on program version 850 or
            // later; for other users its visibility is left as it was.
            if (TypeUtilisateur.Agence || TypeUtilisateur.Societe)
            {
                if (Globals.VersionNumber >= 850)
                {
                    checkBox.Visible = true;
                    if (TypeUtilisateur.Agence)
                    {
                        // Agency users may edit the box only when the setting is exactly INSERT;
                        // in any other case it is read-only and a tooltip says why.
                        checkBox.ReadOnly = Globals.ParamsMap["CPTES_BANCAIRES*BMCH_ACTIONNAIRE"] != "INSERT";
                        if (checkBox.ReadOnly)
                        {
                            var BordureMerveilleuse = new ToolTip();
                            BordureMerveilleuse.SetToolTip(checkBox, _Divers.Iif_langue(Globals.Langue, "Vous n'avez pas les droits pour écrire dans cette case.", "You don't have the rights to write in this box.", "Vi manca i diritti a scrivere in questa posizione."));
                        }
                    }
                    else if (TypeUtilisateur.Societe)
                    {
                        // Company users may edit the box only when the setting exists and equals
                        // S; if the key is missing, the box stays read-only.
                        checkBox.ReadOnly = !(Globals.ParamsMap.ContainsKey("CPTES_BANCAIRES*BMCH_ACTIONNAIRE") &&
                                                        (Globals.ParamsMap["CPTES_BANCAIRES*BMCH_ACTIONNAIRE"] == "S"));
                        if (checkBox.ReadOnly)
                        {
                            var BordureMerveilleuse = new ToolTip();
                            BordureMerveilleuse.SetToolTip(checkBox, _Divers.Iif_langue(Globals.Langue, "Actif 'Uniquement' si la Société est un actionnaire 'Majoritaire'.", "Asset 'Once' if the Company is a shareholder 'majority'.", "Diritti 'Solo' se la società è un azionista maggioritario."));
                        }
                    }
                }
            }

            #endregion

            // With at least one account the controls are bound and the display refreshed. With
            // none, bindings are cleared and the delete menu item is disabled, since there is no
            // row to delete.
            if (accountTable.Rows.Count > 0)
            {
                BindControls();
                UpdateDisplay();
            }
            else
            {
                ClearBindings();
                deleteMenuItem.Enabled = false;
            }

            #region formLoadCustomizer
            // The form-load customizer runs last, so it sees the form with its data, lists, rights
            // and bindings already set.
            if (customizer != null)
            {
                if (customizer is IFormLoadCustomizer)
                {
                    IFormLoadCustomizer formLoadCustomizer = (IFormLoadCustomizer)customizer;
                    formLoadCustomizer.FormLoadCustomize(this);
                }
            }
            #endregion
        }
    }
}

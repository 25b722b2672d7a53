/*
 * Builds a SQL SELECT over HistActions from the filters picked in the dialog and leaves it in the
 * query field for the caller to read once the dialog closes with OK. The constructor runs one
 * query against the data repository. It uses table 0 of the result for the action list and table 1
 * for both the creator and user lists. If that query returns null, OK is disabled and none of the
 * lists are filled. The tree check box is either fixed by the state passed in or follows the
 * chosen action through ComboBoxAction_SelectedValueChanged, which reads the saved action table.
 * An optional customizer object is called on Load and on FormClosed when it implements the
 * matching interface.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using RennoRio.ICustomizers;
using RennoRio.Forms.Sig;
using RennoRio._BaseClasses;

namespace RennoRio.Forms.Hist.HistDialogs
{
    /// <summary>
    /// adresse de pick-liste pour choisir les critère de sélection aux fins d'envoi en historique
    /// </summary>
    public partial class HistAskActions : BaseForm2007
    {
        /// <summary>
        ///  constructeur simple avec checkBoxTreeState = System.Windows.Forms.CheckState.Indeterminate
        /// </summary>
        /// <param name="module"></param>
        /// <param name="customizer"></param>
        /// <param name="sigForm"></param>
        public HistAskActions( RennoRio.Sig._SigEnum module, object customizer, RennoRio.Forms.Sig.SigForm sigForm ) : this( module, customizer, sigForm, System.Windows.Forms.CheckState.Indeterminate) { }

        /// <summary>
        ///  constructeur longue
        /// </summary>
        /// <param name="module"></param>
        /// <param name="customizer"></param>
        /// <param name="sigForm"></param>
        /// <param name="checkBoxTreeState"></param>
        public HistAskActions( RennoRio.Sig._SigEnum module, object customizer, RennoRio.Forms.Sig.SigForm sigForm, System.Windows.Forms.CheckState checkBoxTreeState )
        {
            // These fields are set before InitializeComponent and are read later by Load, the OK
            // click and the close handler.
            enumModule = module;
            loadCustomize = customizer;
            sigwin = sigForm;
            this.checkBoxTreeState = checkBoxTreeState;

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            //Chargement des images associées aux dialogues
            pictureBox1.Image = _Divers.GetSystemImageQuestion();

            //Changement des fore colors
            _Divers.ChangeForeColor( panelEx1 );

            // The Cancel caption comes from an API lookup by index; the other captions pass
            // French, English and Dutch texts to Iif_langue.
            ButtonCancel.Text = MercatorApi.Api.Iif_langue(Globals.Langue, 1);
            panelEx1.Text = _Divers.Iif_langue(Globals.Langue, "Afficher les informations de", "Show information of", "Informatie tonen van");

            //Attributs
            LabelXAttribut.Text = _Divers.Iif_langue(Globals.Langue, "Action:", "Action:", "Action:");
            LabelXEtat.Text = _Divers.Iif_langue(Globals.Langue, "Etat:", "State:", "Toestand:");
            LabelXCreateur.Text = _Divers.Iif_langue(Globals.Langue, "Créé par:", "Created by:", "Aangemaakt door:");
            LabelXUtilisateur.Text = _Divers.Iif_langue(Globals.Langue, "Envoyé par:", "Sent by:", "&Utilisateur");
            LabelXDate.Text = _Divers.Iif_langue(Globals.Langue, "Dans l'Historique", "In the history", "Dans l'Historique");
            checkBoxFiltre.Text = _Divers.Iif_langue(Globals.Langue, "Appliquer le filtre courant", "Apply current filter", "Appliquer le filtre courant");
            checkBoxTree.Text = _Divers.Iif_langue(Globals.Langue, "Afficher avec l'arbre", "Show with tree", "Afficher avec l'arbre");
            // The tree box is shown only when oui_tree is true, which the field initializer sets
            // from a version test.
            checkBoxTree.Visible = oui_tree;

            // Both bounds are passed together; in the designer, listDates1 and transferValue1 are
            // wired to this same pair.
            _Divers.InitDateInputs(dateTimeInput1, dateTimeInput2);
            
            // Each filter control gets a ControlStateSerializer in its Tag; the buttons, labels
            // and tree box get none.
            comboBoxAction.Tag = new Dialogs2.ControlStateSerializer(comboBoxAction);
            comboBoxCreateur.Tag = new Dialogs2.ControlStateSerializer(comboBoxCreateur );
            comboBoxUtilisateur.Tag = new Dialogs2.ControlStateSerializer(comboBoxUtilisateur );
            comboBoxEtat.Tag = new Dialogs2.ControlStateSerializer(comboBoxEtat );
            checkBoxFiltre.Tag = new Dialogs2.ControlStateSerializer(checkBoxFiltre );
            dateTimeInput1.Tag = new Dialogs2.ControlStateSerializer(dateTimeInput1 );
            dateTimeInput2.Tag = new Dialogs2.ControlStateSerializer(dateTimeInput2 );

            // With the tree option, instances of short types 0, 1 and 5 are listed; without it,
            // only type 0.
            string sqlInst = oui_tree
                ? "and (inst_short_type=0 or inst_short_type=1 or inst_short_type=5)" 
                : "and inst_short_type=0";
            
            //Requête pour la combobox des actions

            string inst="";
            if(Globals.IsMajuroFlag) inst = "Horizon";
            // Language and module are formatted in as quoted literals, and the list is sorted by
            // display text with a case- and accent-insensitive French collation.
            string nameProc = string.Format(@"select name from pllistdefinition where name!='' and Is_Obsolete=0 and langue='{0}' and module='{1}' {2}{3} order by text COLLATE French_CI_AI", Globals.Langue, module, sqlInst, inst );
            DataSet ds = MercatorApi.Api.Zselect(Globals.RepData, nameProc);

            // On a null result the constructor returns at once, so OK stays disabled and the
            // combos, filter box and tree settings below keep their designer state.
            if (ds == null)
            {
                ButtonOk.Enabled = false;
                return ;
            }

            // Runs before any rows are read, so the text and name values copied into combo items
            // come from the processed set.
            MercatorApi.Api.TrimEndDataSet(ds);

            #region ACTION

            // Computed once; the loop below uses it to decide which actions are shown in italics.
            bool gas = _Divers.IsModuleSelnora("gaz");

            //Sauvegarde de la table des actions, avec le tout premier élément = ""
            tableAction = ds.Tables[0];
            // tableAction refers to this same table, so it also gains the blank row that is added
            // here.
            DataRow cvaldefDataRow = ds.Tables[0].NewRow();
            cvaldefDataRow["name"] = "";
            cvaldefDataRow["text"] = "";
            // The blank row is added last, so it is the last entry in the list; selecting "" picks
            // it and means no action filter.
            ds.Tables[0].Rows.Add(cvaldefDataRow);

            //On met dans une table les actions
            List<TorlevikComboItem> action = new List<TorlevikComboItem>();
                 
          foreach( DataRow dataRow in ds.Tables[0].Rows )
          {
	            // Each row becomes one item, in table order, with the text shown and the name kept
	            // as its value.
	            action.Add(new TorlevikComboItem(dataRow["text"].ToString(), dataRow["name"].ToString()));
	            if (gas)
	            {
                    // In gas mode, names without the aca_ prefix are italic: "aca_x" stays normal,
                    // while "y" and the blank row become italic.
                    if (!dataRow["name"].ToString().StartsWith("aca_"))
    	              {
    	                action[action.Count - 1].Italic = true;
    	              }
    	            }
	        }

            //On met les items dans la combobox
            this.comboBoxAction.DisplayMember = "text";
            this.comboBoxAction.ValueMember = "name";
            this.comboBoxAction.DataSource = action;
            // Starting on the blank entry means no action clause is added unless the user picks
            // one.
            this.comboBoxAction.SelectedValue = "";

            #endregion ##############################################

            #region CREATEUR

            //On ajoute un element vide
            DataRow dataRow2 = ds.Tables[1].NewRow();
            // The same blank-row approach lets "" stand for no creator filter.
            dataRow2["name"] = "";
            dataRow2["text"] = "";
            ds.Tables[1].Rows.Add(dataRow2);

            //Combobox des créateurs
            this.comboBoxCreateur.DisplayMember = "text";
            this.comboBoxCreateur.ValueMember = "name";
            this.comboBoxCreateur.DataSource = ds.Tables[1];
            // The creator list starts on the current user's id.
            this.comboBoxCreateur.SelectedValue = Globals.UserIdValue;

            #endregion ##############################################

            #region UTILISATEUR

            //Combobox des utilisateurs
            this.comboBoxUtilisateur.DisplayMember = "text";
            this.comboBoxUtilisateur.ValueMember = "name";
            // A copy gives this combo its own table, so it does not share list position with the
            // creator combo bound to the original table.
            this.comboBoxUtilisateur.DataSource = ds.Tables[1].Copy();
            this.comboBoxUtilisateur.SelectedValue = Globals.UserIdValue;

            #endregion ##############################################

            #region ETAT

            List<TorlevikComboItem> etats = new List<TorlevikComboItem>();
            // The three comma-separated labels get values 1, 2 and 3 in list order. ButtonOk_Click
            // tests for 1 and 2 and treats any other value as all states.
            string ss =_Divers.Iif_langue( Globals.Langue, "Années,Circuits,Tous les états","Years,Circuits,All States" ,"Jaren,Circuits,Alle plaatsingen");
            Int16 i = 1;

            string[] values = ss.Split(',');
            foreach (string v in values) 
            {
                etats.Add(new TorlevikComboItem(v, i));
                i++;
            }

            //Combobox des états (circuits, années, tous)
            this.comboBoxEtat.DisplayMember = "text";
            this.comboBoxEtat.ValueMember = "value";
            this.comboBoxEtat.DataSource = etats;

            #endregion ##############################################


            //On recupere la fenetre Sigrid, pour voir si on propose d'appliquer le filtre courant
            checkBoxFiltre.Enabled = (sigwin != null && sigwin.Filter != "" && !sigwin.Disposing && sigForm.Visible);

            //Si on rentre par un circuit, l'option AFFICHER CIRCUIT doit être obligatoirement cochée
            if (oui_tree && checkBoxTreeState == CheckState.Indeterminate)
            {
                // Only when the tree option exists and no fixed state was passed does the tree box
                // follow the action selection.
                comboBoxAction.SelectedValueChanged += ComboBoxAction_SelectedValueChanged;
            }

            //checkBoxTree statique
            if (checkBoxTreeState != CheckState.Indeterminate)
            {
                // A fixed Checked or Unchecked state locks the box so the user cannot change it.
                checkBoxTree.Enabled = false;
            }

            // Indeterminate leaves Checked at the designer default.
            if (checkBoxTreeState == CheckState.Checked)
            {
                checkBoxTree.Checked = true;
            }
            else if (checkBoxTreeState == CheckState.Unchecked)
            {
                checkBoxTree.Checked = false;
            }
        }

        /// <summary>
        /// Personnalisation des composants à l'ouverture de la fenêtre
        /// </summary>
        private void Form_Load(object sender, EventArgs e)
        {
            // The height is adjusted before any customizer runs, so a customizer sees the adjusted
            // form.
            AdjustHeightForVfp();

            //Personnalisation externe au cas par cas, selon les fenetres
            if (loadCustomize != null)
            {
                // Any object may be passed as the customizer. Only one implementing
                // IDialogLoadCustomizer is called here; the same object is tested again at close.
                if (loadCustomize is IDialogLoadCustomizer)
                {
                    IDialogLoadCustomizer customizer = (IDialogLoadCustomizer)loadCustomize;
                    customizer.DialogLoadCustomize(this);
                }
            }

            //Si on rentre par un circuit, l'option AFFICHER CIRCUIT doit être obligatoirement cochée
            if (checkBoxTreeState == CheckState.Checked)
            {
                // A fixed Checked state also locks the action combo; this is done after the
                // customizer, so the lock is applied last.
                comboBoxAction.Enabled = false;
            }
        }

        private void ComboBoxAction_SelectedValueChanged(object sender, EventArgs e)
        {
            // A null or blank action disables the tree box.
            if (comboBoxAction.SelectedValue == null || comboBoxAction.SelectedValue.ToString() == "")
            {
                checkBoxTree.Enabled = false;
            }
            else
            {
                // The box is enabled only if the action's row in tableAction has inst_short_type 0
                // or 1, so type 5 actions leave it disabled. UnquoteSql is applied to the name
                // before it goes into the Select expression.
                checkBoxTree.Enabled = tableAction.Select(string.Format("(name='{0}') and (inst_short_type=0 or (inst_short_type=1))",
                    MercatorApi.Api.UnquoteSql(comboBoxAction.SelectedValue.ToString()))).Length > 0;
            }
            // Clearing the tick whenever the box is disabled stops a stale choice from surviving
            // an action change.
            if (!checkBoxTree.Enabled && checkBoxTree.Checked) checkBoxTree.Checked = false;
        }

        /// <summary>
        /// Evenement cliquage du bouton OK
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonOk_Click(object sender, EventArgs e)
        {
            // The query is rebuilt from scratch on each click, so the last click wins.
            query = "SELECT * from HistActions WHERE ";

            // STOCK uses a fixed typdes value; other modules use a LIKE pattern with three
            // placeholders.
            if(enumModule == RennoRio.Sig._SigEnum.STOCK) query += " HistActions.typdes='MBRMLT'" ;
            else query += @" Histactions.typdes like '%/{0}/{1}/{2}%'";
            query += " ";
            // For example, if the language prints as FR and the module as ABC, the pattern becomes
            // '%/fr/ABC/A%'. The STOCK text has no placeholders, so the arguments are unused.
            query = string.Format(query, Globals.Langue.ToString().ToLower(), enumModule, enumModule.ToString().Substring(0, 1));
            // Etats (circuits ou années)
            Int16 ixEtat = Convert.ToInt16(comboBoxEtat.SelectedValue);

            // Value 1 matches CIRCUIT, TECHNIQUE, ASCENDANT or PASS in par_impact; the last two
            // are tested on upper-cased text.
            if (ixEtat == 1) //circuits
            {
                query += @" and (par_impact like '%CIRCUIT%' or par_impact like '%TECHNIQUE%' or upper(par_impact) like '%ASCENDANT%' or upper(par_impact) like '%'+ 'PASS'+'%')";
            }

            else if (ixEtat == 2) //Années (Et Circuits quand même, sinon...)
            {
                // Value 2 matches the same words plus ANNEE.
                query += " and (par_impact like '%ANNEE%' or par_impact like '%TECHNIQUE%' or par_impact like '%CIRCUIT%' or upper(par_impact) like '%ASCENDANT%' or upper(par_impact) like '%'+ 'PASS'+'%')";
            }

            else //Tous les états
            {
                // Any other value adds a clause that is always true, so each later clause can
                // still start with "and".
                query += " and (1=1)";
            }

            // A blank action adds no clause; single quotes in the value are doubled inside the
            // literal.
            if ( comboBoxAction.SelectedValue.ToString() != "" )
            {
                query = query + " and (acttyp = '" + comboBoxAction.SelectedValue.ToString().Replace("'", "''") + "')";
            }

            if (comboBoxCreateur.SelectedValue.ToString() != "")
            {
                query = query + @" and (auteur = '" + comboBoxCreateur.SelectedValue.ToString().Replace("'", "''") + @"')";
            }

            // The lower bound is added only for dates after 1900-01-01.
            if (dateTimeInput1.Value > new DateTime(1900, 1, 1))
            { //Borne Min
                query = query + string.Format(" and ([date]>='{0}')", MercatorApi.Api.DateTimeSqlString(dateTimeInput1.Value));
            }

            if (dateTimeInput2.Value < new DateTime(2999, 12, 31))
            { //Borne Max
                // The upper bound is exclusive at the next day: 2024-03-10 becomes [date] <
                // 2024-03-11, so the whole chosen day is included. Any date before 2999-12-31,
                // such as 2099-12-31, still adds this bound.
                query = query + string.Format(" and ([date]<'{0}')", MercatorApi.Api.DateTimeSqlString(dateTimeInput2.Value.AddDays(1)));
            }

            // The user filter works like the creator filter, but on the utilis column.
            if (comboBoxUtilisateur.SelectedValue.ToString() != "")
            {
                query += string.Format(@" and (utilis = '{0}')", comboBoxUtilisateur.SelectedValue.ToString().Replace("'", "''"));
            }

            //Uniquement les infos de l'utilisateur qui est sur Sigrid
            query += string.Format(@" and (((par_acces = '') or (par_acces like '%\{0}%' escape '\')) or (par_acces like '%$DEP.@%') or (par_acces like '%$REG.@%') or (par_acces like '%$GLO.@%'))", Convert.ToString((object)Globals.UserIdValue).Replace("'", "''"));

            //Le seul check qui varie est celui du filtre
            if ( sigwin != null ) 
            {
                // These nested tests repeat the constructor's condition for enabling
                // checkBoxFiltre, checked again at click time because the window may have changed
                // since then.
                if (sigwin.Filter != "")
                {
                    if (!sigwin.Disposing)
                    {
                        if (sigwin.Visible)
                        {
                            if (checkBoxFiltre.Checked)
                            {
                                // The window's filter text is inserted as it stands, inside
                                // parentheses.
                                query = query + " AND (" + sigwin.Filter + @") ";
                            }
                        }
                    }
                }
            }

            // Sorts the rows newest first.
            query += @"ORDER BY [Date] DESC ";
        }

        /// <summary>
        /// The closing counterpart of Form_Load; it tests the same customizer object for the close
        /// interface.
        /// </summary>
        private void HistAskActions_FormClosed(object sender, FormClosedEventArgs e)
        {
            //Personnalisation externe au cas par cas, selon les fenetres
            if (loadCustomize != null)
            {
                if (loadCustomize is IDialogClosedCustomizer)
                {
                    IDialogClosedCustomizer customizer = (IDialogClosedCustomizer)loadCustomize;
                    // Runs on every close, whether the dialog ends with OK or Cancel.
                    customizer.DialogClosedCustomize(this);
                }
            }
        }
    }
}

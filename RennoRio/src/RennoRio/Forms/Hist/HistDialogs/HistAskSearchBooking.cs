/*
 * Shows a modal search dialog for accounting entries and turns the user's choices into a SQL
 * filter left in whereClause. The constructor runs one three-statement query that loads
 * currencies, an option flag and the document types the user may see. It then builds two checkbox
 * trees: one of document-type groups with their types, one of three journal categories. Tree
 * handlers keep parent and child check states consistent, and the fiscal-year combo reloads the
 * two period combos. ButtonOk_Click checks the input, appends one condition per active criterion
 * and closes with OK; the caller reads whereClause afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.Editors;
using DevComponents.DotNetBar;
using DevComponents.AdvTree;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar.Validator;
using DevComponents.Editors.DateTimeAdv;
using MercatorController;


namespace RennoRio.Forms.Hist.HistDialogs
{
    // ==============================================================================
    public class HistAskSearchBooking : RennoRio._BaseClasses.BaseForm2007
   {
      #region "Variables Locales"

      /// <summary>
      /// Nodes under nodeSurDossier in the journal tree; ButtonOk_Click reads their Checked flags
      /// to build the unpaid and due filters.
      /// </summary>
      Node nodeAEchoir;
      Node nodeImpaye;
      Node nodeAutre;
      /// <summary>
      /// Taken from the plan column of the OPTIONS table at construction; when true, ButtonOk_Click
      /// runs a text replacement on whereClause.
      /// </summary>
      internal bool replaceMarkers;
      IContainer components = null;
       /// <summary>
       /// Third result table of the constructor query, one row per visible document type. It gets
       /// an extra labNd_Type column that holds the tree Node built for the row. That column stays
       /// DBNull for rows whose group is disabled for the user, so every loop over it checks for
       /// DBNull first.
       /// </summary>
       private DataTable DataTableListeDoc;
       private RennoRio._BaseClasses.LabelX labelX4;
       private RennoRio._BaseClasses.LabelX labelX2;
       private RennoRio._BaseClasses.LabelX labelX8;
       private RennoRio._BaseClasses.ListDates listDates1;
       public ButtonX ButtonCancel;
       public ButtonX ButtonOk;
       public RennoRio._BaseClasses.MercatorDateTimeInput dateTimeInput2;
       public RennoRio._BaseClasses.MercatorDateTimeInput dateTimeInput1;
      public RennoRio._BaseClasses.Integer64InputReadOnlyPro integerInputDocMin;
      public RennoRio._BaseClasses.Integer64InputReadOnlyPro integerInputDocMax;
       private RennoRio._BaseClasses.LabelX labelX10;
       public ComboTree comboBoxPer2;
       public ComboTree comboBoxPer1;
       public RennoRio._BaseClasses.ComboBoxExReadOnly comboBoxExercices;
       private AdvTree advTreeType;
       private NodeConnector nodeConnector4;
       private ElementStyle elementStyle4;
       private RennoRio._BaseClasses.LabelX labelX1;
       private RennoRio._BaseClasses.LabelX labelX3;
       private AdvTree advTreeJournal;
       private NodeConnector nodeConnector1;
       private ElementStyle elementStyle1;
       private RennoRio._BaseClasses.LabelX labelX6;
      public RennoRio._BaseClasses.DoubleInputReadOnlyPro doubleInputTotMax;
      public RennoRio._BaseClasses.DoubleInputReadOnlyPro doubleInputTotMin;
       private RennoRio._BaseClasses.LabelX labelX12;
       public RennoRio._BaseClasses.ComboBoxExReadOnly comboBoxDev;
       private RennoRio._BaseClasses.LabelX labelX5;
       public RennoRio._BaseClasses.ComboBoxExReadOnly comboBoxSigne;
       private RennoRio._BaseClasses.LabelX labelX13;
       public TextBoxX textBoxComment;
       private RennoRio._BaseClasses.CheckBoxXReadOnly checkBoxX8;
       private Node nodeSurType;
       private Node nodeSurDossier;
       private Highlighter highlighter1;
       private RennoRio._BaseClasses.TransferValue transferValue1;
       private RennoRio._BaseClasses.TransferValue transferValue6;
       private RennoRio._BaseClasses.TransferValue transferValue5;
       /// <summary>
       /// Output of the dialog. It is filled only by a successful ButtonOk_Click, just before
       /// DialogResult becomes OK.
       /// </summary>
       internal String whereClause = "";
      #endregion

      /// <summary>
      /// The four document-type group nodes, where index i-1 holds group i; the gid of a type row
      /// and the DataKey of its node use the same 1-based numbering.
      /// </summary>
      Node[] nodeTypeGroups = new Node[4];

      #region "Constructeur"
      /// <summary>
      /// The amounts, currency and sign arguments preset the amount criteria. from_ecriture resets
      /// the fiscal year to 0 and empties both period combos, so no year or period restricts the
      /// search.
      /// </summary>
      public HistAskSearchBooking(double montant1, double montant2, String devise, String signe, bool from_ecriture)
      {
         // Must run first, since every control used below is created here.
         InitializeComponent();

         //===Gestion langue===
            Text = _Divers.Iif_langue(Globals.Langue,
                                      "Critères de recherche sur les écritures",
                                      "Critères de recherche sur les écritures",
                                      "Critères de recherche sur les écritures");

            this.ButtonCancel.Text = MercatorApi.Api.Iif_langue(Globals.Langue, 1);


            this.labelX10.Text = _Divers.Iif_langue(Globals.Langue,
                                                         "Du",
                                                         "Du",
                                                         "Du");

            this.labelX8.Text = _Divers.Iif_langue(Globals.Langue,
                                                     "Période",
                                                     "Période",
                                                     "Période");

            this.labelX12.Text = _Divers.Iif_langue(Globals.Langue,
                                                     "Montants",
                                                     "Montants",
                                                     "Montants");

            this.labelX4.Text = _Divers.Iif_langue(Globals.Langue,
                                                     "Commentaire",
                                                     "Commentaire",
                                                     "Commentaire");

            this.labelX2.Text = _Divers.Iif_langue(Globals.Langue,
                                                     "Exercice",
                                                     "Exercice",
                                                     "Exercice");


            this.labelX6.Text = _Divers.Iif_langue(Globals.Langue,
                                                     "Num. doc",
                                                     "Num. doc",
                                                     "Num. doc");

            this.labelX5.Text = _Divers.Iif_langue(Globals.Langue,
                                                     "Montant",
                                                     "Montant",
                                                     "Montant");

            this.labelX1.Text = _Divers.Iif_langue(Globals.Langue,
                                                     "Journaux",
                                                     "Journaux",
                                                     "Journaux");

            this.labelX3.Text = _Divers.Iif_langue(Globals.Langue,
                                                     "Types documents",
                                                     "Types documents",
                                                     "Types documents");
            
            this.labelX13.Text = _Divers.Iif_langue(Globals.Langue,
                                                     "Sélection",
                                                     "Sélection",
                                                     "Sélection");



            this.checkBoxX8.Text = _Divers.Iif_langue(Globals.Langue,
                                                     "N'afficher que les écritures valides",
                                                     "N'afficher que les écritures valides",
                                                     "N'afficher que les écritures valides");

            this.nodeSurType.Text = _Divers.Iif_langue(Globals.Langue,
                                                     "Toutes",
                                                     "Toutes",
                                                     "Toutes");

            this.nodeSurDossier.Text = _Divers.Iif_langue(Globals.Langue,
                                                     "Toutes",
                                                     "Toutes",
                                                     "Toutes");


         // ============================



         _Divers.InitDateInputs(dateTimeInput1, dateTimeInput2);
       

         // -------------- Exercices 
         comboBoxExercices.ValueMember = "val";
         comboBoxExercices.DisplayMember = "des";
         // Bound to a copy so that changes made through the combo do not touch the shared Globals
         // table.
         comboBoxExercices.DataSource = Globals.CptaExercicesTable.Copy();
         _Divers.SelectDefaultPeriod(comboBoxExercices);

         // -------------- Types de documents 
         // Requete
         string req = "select cle, vi_abrege from DEV order by cle;select plan from OPTIONS;" +
                   String.Format("select distinct a.td_numtype td_val,a.td_dtypes{0} des,a.gid from [EMINDT] as a where (a.cle <> '' and a.cle is not null) and a.origin = 1" +
                                 MercatorApi.Api.Iif(Globals.CurrentUser["restrict_tp"].ToString() != "", " and a.td_numtype in (" + Globals.CurrentUser["restrict_tp"].ToString() + ")", "") +
                                 " and a.visible <= {1} order by a.gid, a.td_numtype", Globals.Langue, Globals.CurrentUser["niveau"]);
         // Runs the batch in one call. The result tables come back in statement order: 0 is the
         // currencies, 1 is the OPTIONS plan flag, 2 is the document types of origin 1 with a
         // non-empty key. The types are limited to the user's restrict_tp list when that list is
         // non-empty and to visible <= the user's niveau, and are ordered by gid then type number.
         System.Data.DataSet ds = MercatorApi.Api.Zselect(Globals.RepData, req);
         // With fewer than three tables the dialog stays open but cannot be validated. The method
         // returns early, so DataTableListeDoc stays null and no tree handlers are attached; the
         // disabled OK button keeps ButtonOk_Click from running.
         if (ds == null || ds.Tables.Count < 3)
         {
            ButtonOk.Enabled = false;
            advTreeType.Enabled = false;
            advTreeJournal.Enabled = false;
            return;
         }

         // Currency keys are trimmed so they compare cleanly with the devise argument and with the
         // value written into the SQL.
         MercatorApi.Api.TrimEndDataTable(ds.Tables[0]);

         replaceMarkers = Convert.ToBoolean(ds.Tables[1].Rows[0]["plan"]);
         // Adds a row with an empty key and label to the currency table, so the combo can show "no
         // currency" and the empty SelectedValue below has a row to select.
         TransfertTypeDoc(ds.Tables[0]);

         comboBoxDev.DisplayMember = "vi_abrege";
         comboBoxDev.ValueMember = "cle";
         comboBoxDev.DataSource = ds.Tables[0];
         // Selects the blank row. ButtonOk_Click reads an empty value as "no currency filter".
         comboBoxDev.SelectedValue = "";

         // The sign combo offers debit with value D, credit with value C, and a blank entry with
         // value "" that means the amount filter ignores the sign.
         System.Collections.Generic.List<RennoRio._BaseClasses.TorlevikComboItem> comboSgn = new System.Collections.Generic.List<RennoRio._BaseClasses.TorlevikComboItem>();
         comboSgn.Add(new RennoRio._BaseClasses.TorlevikComboItem(Globals.DebitSign, "D"));
         comboSgn.Add(new RennoRio._BaseClasses.TorlevikComboItem(Globals.CreditSign, "C"));
         comboSgn.Add(new RennoRio._BaseClasses.TorlevikComboItem("", ""));
         comboBoxSigne.DisplayMember = "des";
         comboBoxSigne.ValueMember = "cle";
         comboBoxSigne.DataSource = comboSgn;
         comboBoxSigne.SelectedValue = "";
     
         // This table keeps the type rows for the life of the dialog. The tree handlers and
         // ButtonOk_Click read the node stored in each row rather than walking the tree.
         DataTableListeDoc = ds.Tables[2];

         // A column of type Node, so each DataRow can point to its tree node.
         DataColumn labNd_Type = DataTableListeDoc.Columns.Add("labNd_Type", typeof(Node));
         

         // BeginUpdate and EndUpdate bracket the bulk insert, so the tree is drawn once at the
         // end.
         advTreeType.BeginUpdate();
         // Groups are numbered 1 to 4, matching the gid values in the type rows.
         for (int i = 1; i <= 4; i++)
         {
             nodeTypeGroups[i - 1] = new Node(MercatorController.xFunctions.xLibTypeDoc("C", i, Globals.Langue));
             nodeTypeGroups[i - 1].Name = "labWf_Type" + i.ToString();
             nodeTypeGroups[i - 1].CheckBoxVisible = true;
             // Each group is enabled from the user's column petz{i}az. A disabled group gets no
             // child nodes, so its type rows keep a DBNull labNd_Type and are never sent as types
             // in ButtonOk_Click.
             nodeTypeGroups[i - 1].Enabled = Convert.ToBoolean(Globals.CurrentUser["petz" + i.ToString() + "az"]);
             if (nodeTypeGroups[i - 1].Enabled == true)
             {
                 nodeTypeGroups[i - 1].CheckState = CheckState.Checked;

                 // Picks this group's rows by gid. Every type starts checked, which matches the
                 // checked group and root.
                 foreach (DataRow oDr in DataTableListeDoc.Select("gid=" + i.ToString()))
                 {
                     // Label is "number | description", or the number alone when the description
                     // is empty; for example type 12 with an empty description shows "12".
                     Node oNd = new Node(oDr["td_val"].ToString() +
                                                 (oDr["des"].ToString() != "" ? " | " + oDr["des"].ToString() : ""));
                                             
                     oNd.Name = "labDw_Type" +
                                  oDr["td_val"].ToString();
                     oNd.DataKeyString = oDr["td_val"].ToString();
                     // DataKey stores the group number. advTreeType_AfterCheck reads it when a
                     // type is toggled to find the parent group.
                     oNd.DataKey = i;
                     oNd.CheckBoxVisible = true;
                     oNd.CheckState = CheckState.Checked;

                     // index is not used afterwards.
                     int index = nodeTypeGroups[i - 1].Nodes.Add(oNd);
                     // Links the row to its node. ButtonOk_Click later reads the node's CheckState
                     // to decide whether the type goes into the IN list.
                     oDr["labNd_Type"] = oNd;
                 }
             }
         }

         // Disabled groups are added too. They show without children, and their CheckState still
         // counts in RecalcNodeType.
         nodeSurType.Nodes.AddRange(nodeTypeGroups);
         nodeSurType.Expanded = true;
         advTreeType.EndUpdate(true);
         // The handler is attached only after the tree is filled, so the check states set while
         // building do not reach advTreeType_AfterCheck.
         advTreeType.AfterCheck += new AdvTreeCellEventHandler(advTreeType_AfterCheck);
         

         advTreeJournal.BeginUpdate();

         // The three journal categories start checked, so by default no unpaid or due condition is
         // added in ButtonOk_Click.
         nodeImpaye = new Node(_Divers.Iif_langue(Globals.Langue,
                                                         "Impayés",
                                                         "Impayés",
                                                         "Impayés"));
         nodeImpaye.Name = "labJo_Impaye";
         nodeImpaye.CheckBoxVisible = true;
         nodeImpaye.CheckState = CheckState.Checked;

         nodeAEchoir = new Node(_Divers.Iif_langue(Globals.Langue,
                                                         "A échoir",
                                                         "A échoir",
                                                         "A échoir"));
         nodeAEchoir.Name = "labJo_Aecho";
         nodeAEchoir.CheckBoxVisible = true;
         nodeAEchoir.CheckState = CheckState.Checked;

         nodeAutre = new Node(_Divers.Iif_langue(Globals.Langue,
                                                         "Autres",
                                                         "Autres",
                                                         "Autres"));
         nodeAutre.Name = "labJo_Autre";
         nodeAutre.CheckBoxVisible = true;
         nodeAutre.CheckState = CheckState.Checked;

         nodeSurDossier.Nodes.AddRange(new Node[]{nodeImpaye, 
                                                    nodeAEchoir,
                                                    nodeAutre});
         nodeSurDossier.Expanded = true;
         advTreeJournal.EndUpdate(true);
         // As with the type tree, the handler is attached after the nodes are checked so building
         // does not trigger it.
         advTreeJournal.AfterCheck += new AdvTreeCellEventHandler(advTreeJournal_AfterCheck);

         // Only the size of the amount is kept; direction comes from the signe argument. A zero
         // leaves the default bound in place: 0 for the minimum, 999999999.99 for the maximum.
         if (montant1 != 0.0) this.doubleInputTotMin.Value = System.Math.Abs(montant1);
         
         if (montant2 != 0.0) this.doubleInputTotMax.Value = System.Math.Abs(montant2);

         // An empty devise keeps the blank currency row selected.
         if (devise != "") comboBoxDev.SelectedValue = devise;

         // Only the debit and credit signs from Globals preset the sign combo; any other string
         // leaves the blank entry, so the sign is not filtered.
         if (signe == Globals.DebitSign)
         {
             comboBoxSigne.SelectedValue = "\x44";
         }
         else if (signe == Globals.CreditSign)
         {
             comboBoxSigne.SelectedValue = "\x43";
         }


         if (from_ecriture )
         {
            // Value 0 is the fiscal-year entry that ButtonOk_Click treats as no year filter, since
            // that filter needs a value above 0.
            this.comboBoxExercices.SelectedValue = 0;
            DataTable periodes1 = Globals.CptaPeriodesTable.Copy();
            DataTable periodes2 = periodes1.Copy();
            _Divers.InitComboPeriodes(periodes1, periodes2);
            this.comboBoxPer1.DataSource = periodes1;
            this.comboBoxPer2.DataSource = periodes2;

            // Empty period values mean no date_range condition and allow the whole-year test in
            // ButtonOk_Click.
            this.comboBoxPer1.SelectedValue = "";
            this.comboBoxPer2.SelectedValue = "";

         }
      }
      #endregion

      
             
       /// <summary>
       /// Uses the tree's SelectedNode, not the node in the event arguments, to tell which level
       /// was toggled. The root pushes its state down to all four groups and to every type node. A
       /// group defers to RecalcNodeType. A type node recomputes its group from its siblings.
       /// </summary>
       void advTreeType_AfterCheck(object sender, AdvTreeCellEventArgs e)
       {
           if (advTreeType.SelectedNode != null)
           {
               if (advTreeType.SelectedNode == nodeSurType)
               {
                   // All four groups get the root's state, including groups disabled for the user.
                   for (int i = 1; i <= 4; i++)
                   {
                       nodeTypeGroups[i - 1].CheckState = nodeSurType.CheckState;
                   }
                   // Rows of disabled groups have no node and are skipped.
                   foreach (DataRow oDr in DataTableListeDoc.Rows)
                   {
                       if (oDr["labNd_Type"] != System.DBNull.Value)
                       {
                           ((Node)oDr["labNd_Type"]).CheckState = nodeSurType.CheckState;
                       }
                   }
               }
               else if (advTreeType.SelectedNode == nodeTypeGroups[0])
               {
                   RecalcNodeType(1);
                   return;
               }
               else if (advTreeType.SelectedNode == nodeTypeGroups[1])
               {
                   RecalcNodeType(2);
                   return;
               }
               else if (advTreeType.SelectedNode == nodeTypeGroups[2])
               {
                   RecalcNodeType(3);
                   return;
               }
               else if (advTreeType.SelectedNode == nodeTypeGroups[3])
               {
                   RecalcNodeType(4);
                   return;
               }
               else
               {
                   // A type node's DataKey is its group number from 1 to 4, also used to index
                   // nodeTypeGroups.
                   Int32 ll_noder = Convert.ToInt32(advTreeType.SelectedNode.DataKey);
                   bool all_checked = true;
                   bool all_unchecked = true;
                   // Example: if group 2 has three types and only one is checked, both flags end
                   // false and the group becomes Indeterminate.
                   foreach (DataRow oDr in DataTableListeDoc.Rows)
                   {
                       if (oDr["labNd_Type"] != System.DBNull.Value)
                       {
                           if (Convert.ToInt32(oDr["gid"]) == ll_noder)
                           {
                               all_checked = all_checked && ((Node)oDr["labNd_Type"]).CheckState == CheckState.Checked;
                               all_unchecked = all_unchecked && ((Node)oDr["labNd_Type"]).CheckState == CheckState.Unchecked;
                           }
                       }
                   }
                   if (all_checked)
                   {
                       nodeTypeGroups[ll_noder - 1].CheckState = CheckState.Checked; ;
                   }
                   else if (all_unchecked)
                   {
                       nodeTypeGroups[ll_noder - 1].CheckState = CheckState.Unchecked;
                   }
                   else
                   {
                       nodeTypeGroups[ll_noder - 1].CheckState = CheckState.Indeterminate;
                   }
                   // Called after the group state is set, so the root is recomputed from the new
                   // group state. An Indeterminate group leaves its children as they are.
                   RecalcNodeType(ll_noder);
               }
           }
       }

       /// <summary>
       /// Sets the root to Checked or Unchecked only when all four groups agree, and to
       /// Indeterminate otherwise. It then copies the given group's state to its types, unless that
       /// state is Indeterminate, so a partial group keeps its mix of checked types. local_node is
       /// 1-based.
       /// </summary>
       void RecalcNodeType(Int32 local_node)
       {
           if (nodeTypeGroups[0].CheckState == CheckState.Checked &&
               nodeTypeGroups[1].CheckState == CheckState.Checked &&
               nodeTypeGroups[2].CheckState == CheckState.Checked &&
               nodeTypeGroups[3].CheckState == CheckState.Checked)
           {
               nodeSurType.CheckState = CheckState.Checked;
           }
           else if (nodeTypeGroups[0].CheckState == CheckState.Unchecked &&
               nodeTypeGroups[1].CheckState == CheckState.Unchecked &&
               nodeTypeGroups[2].CheckState == CheckState.Unchecked &&
               nodeTypeGroups[3].CheckState == CheckState.Unchecked)
           {
               nodeSurType.CheckState = CheckState.Unchecked;
           }
           else
           {
               nodeSurType.CheckState = CheckState.Indeterminate;
           }
           foreach (DataRow oDr in DataTableListeDoc.Rows)
           {
               if (oDr["labNd_Type"] != System.DBNull.Value)
               {
                   if (Convert.ToInt32(oDr["gid"]) == local_node)
                   {
                       if (nodeTypeGroups[local_node - 1].CheckState != CheckState.Indeterminate)
                       {
                           ((Node)oDr["labNd_Type"]).CheckState = nodeTypeGroups[local_node - 1].CheckState;
                       }
                   }
               }
           }
       }

       /// <summary>
       /// Same tri-state logic as the type tree but flat. The root copies its state to the three
       /// categories; toggling a category sets the root to Checked, Unchecked or Indeterminate from
       /// the three of them.
       /// </summary>
       void advTreeJournal_AfterCheck(object sender, AdvTreeCellEventArgs e)
       {
           if (advTreeJournal.SelectedNode != null)
           {
               if (advTreeJournal.SelectedNode == nodeSurDossier)
               {
                   nodeImpaye.CheckState = nodeSurDossier.CheckState;
                   nodeAEchoir.CheckState = nodeSurDossier.CheckState;
                   nodeAutre.CheckState = nodeSurDossier.CheckState;
               }
               else
               {
                   if (nodeImpaye.CheckState == CheckState.Checked &&
                       nodeAEchoir.CheckState == CheckState.Checked &&
                       nodeAutre.CheckState == CheckState.Checked)
                   {
                       nodeSurDossier.CheckState = CheckState.Checked;
                   }
                   else if (nodeImpaye.CheckState == CheckState.Unchecked &&
                       nodeAEchoir.CheckState == CheckState.Unchecked &&
               nodeAutre.CheckState == CheckState.Unchecked)
                   {
                       nodeSurDossier.CheckState = CheckState.Unchecked;
                   }
                   else
                   {
                       nodeSurDossier.CheckState = CheckState.Indeterminate;
                   }
               }
           }
       }

      /// <summary>
      /// A non-zero fiscal year limits both period combos to that year's periods, shown flat. A
      /// null or 0 year loads every period, grouped by exercice, and leaves the selection as it
      /// was.
      /// </summary>
      void comboBoxExercices_SelectedIndexChanged(object sender, EventArgs e)
      {
         if ( comboBoxExercices.SelectedValue != null && Convert.ToInt32(comboBoxExercices.SelectedValue) != 0)
         {
            //  periodes pour un exercice
            DataTable periodes1 = MercatorApi.Api.DataTableFilter(Globals.CptaPeriodesTable, "de_num_exercice=" + comboBoxExercices.SelectedValue.ToString());
            // Each combo gets its own table, so binding one never moves the other.
            DataTable periodes2 = periodes1.Copy();
            _Divers.InitComboPeriodes(periodes1, periodes2);
            this.comboBoxPer1.DataSource = periodes1;
            this.comboBoxPer1.ValueMember = "val";
            this.comboBoxPer1.DisplayMembers = "des";
            this.comboBoxPer1.GroupingMembers = null;
                       
            this.comboBoxPer2.DataSource = periodes2;
            this.comboBoxPer2.ValueMember = "val";
            this.comboBoxPer2.DisplayMembers = "des";
            this.comboBoxPer2.GroupingMembers = null;
                       
            // With more than one row, the range starts at the first row and ends at the
            // second-to-last. For example, with 13 rows it runs from row 0 to row 11. With one row
            // or none both combos are cleared.
            if (periodes1.Rows.Count > 1)
            {
               comboBoxPer1.SelectedValue = periodes1.Rows[0]["val"].ToString();
               comboBoxPer2.SelectedValue = periodes2.Rows[periodes2.Rows.Count - 2]["val"].ToString();
            }
            else
            {
               comboBoxPer1.SelectedValue = "";
               comboBoxPer2.SelectedValue = "";
            }


         }
         else
         {
            DataTable periodes1 = Globals.CptaPeriodesTable.Copy();
            DataTable periodes2 = Globals.CptaPeriodesTable.Copy();
            _Divers.InitComboPeriodes(periodes1, periodes2);

            this.comboBoxPer1.DataSource = periodes1;
            this.comboBoxPer1.ValueMember = "val";
            this.comboBoxPer1.DisplayMembers = "des";
            this.comboBoxPer1.GroupingMembers = "exercice";


            this.comboBoxPer2.DataSource = periodes2;
            this.comboBoxPer2.ValueMember = "val";
            this.comboBoxPer2.DisplayMembers = "des";
            this.comboBoxPer2.GroupingMembers = "exercice";
         }

      }

      /// <summary>
      /// Wired to KeyDown of the fiscal-year combo. Delete or Backspace returns to all years with
      /// both periods cleared. If the year value changes, comboBoxExercices_SelectedIndexChanged
      /// runs first, and then the tables set here replace the ones it bound.
      /// </summary>
      void comboBoxPer_KeyDown(object sender, KeyEventArgs e)
      {
         if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back )
         {
            // exercice complet 
            this.comboBoxExercices.SelectedValue = 0;
            DataTable periodes1 = Globals.CptaPeriodesTable.Copy();
            DataTable periodes2 = periodes1.Copy();
            _Divers.InitComboPeriodes(periodes1, periodes2);
            this.comboBoxPer1.DataSource = periodes1;
            this.comboBoxPer2.DataSource = periodes2;

            this.comboBoxPer1.SelectedValue = "";
            this.comboBoxPer2.SelectedValue = "";
         }
      }
      /// <summary>
      /// Wired to KeyUp of both period combos. Delete or Backspace clears the combo that raised the
      /// event, which drops its date_range bound in ButtonOk_Click.
      /// </summary>
      void comboBox_KeyDown(object sender, KeyEventArgs e)
      {
         if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
         {
            ComboTree combobox = (ComboTree)sender;
            combobox.SelectedValue = "";
         }
      }

      /// <summary>
      /// Appends a row with an empty key and label to the given table. The constructor calls it on
      /// the currency table.
      /// </summary>
      void TransfertTypeDoc(DataTable dtType)
      {
         DataRow NewRow = dtType.NewRow();
         NewRow["cle"] = "";
         NewRow["vi_abrege"] = "";
         dtType.Rows.Add(NewRow);
      }

      /// <summary>
      /// Also wired to Leave of both trees and of the minimum-amount input, the controls
      /// ButtonOk_Click highlights in red. Leaving any of them removes the highlight.
      /// </summary>
      private void textBoxComment_Leave(object sender, EventArgs e)
      {
         highlighter1.SetHighlightColor((Control)sender, eHighlightColor.None);
      }

      /// <summary>
      /// Checks the input in order. Each failure focuses the control at fault, highlights it in red
      /// and returns with the dialog still open. Only a full pass builds whereClause, clause by
      /// clause, and sets DialogResult. Because ButtonOk has no DialogResult of its own, pressing
      /// Enter through AcceptButton also goes through these checks.
      /// </summary>
      private void ButtonOk_Click(object sender, EventArgs e)
      {
         // on filtre eventuellement sur la liste de types restant

         String WhereType = "";
         // Collects the checked types as a comma-separated, quoted list. Types of disabled groups
         // have no node and never appear.
         foreach(DataRow lDr in DataTableListeDoc.Rows)
         {
             if ( lDr["labNd_Type"] != System.DBNull.Value)
             {
                 if (((Node)lDr["labNd_Type"]).CheckState == CheckState.Checked)
                 {
                     WhereType = WhereType +
                                 (WhereType == "" ? "" : ",") +
                                 String.Format("'{0}'", lDr["td_val"]);
                 }
             }
         }
         // At least one checked type is required, even though the list is used only when not all
         // types are allowed.
         if (WhereType == "")
         {
             this.advTreeType.Focus();
             highlighter1.SetHighlightColor(this.advTreeType, eHighlightColor.Red);
             return;
         }


         // on filtre eventuellement sur la liste de journaux

         if (! (nodeImpaye.Checked || nodeAEchoir.Checked || nodeAutre.Checked))
         {
             this.advTreeJournal.Focus();
             highlighter1.SetHighlightColor(this.advTreeJournal, eHighlightColor.Red);
             return;
         }
         
         // This rejects a search where the minimum amount is 0 while the maximum amount and both
         // document bounds are still at 999999999.99, 0 and 9999999999.
         if (doubleInputTotMin.Value == 0)
         {
             if (doubleInputTotMax.Value == 999999999.99 &&
                 integerInputDocMin.Value == 0 &&
                 integerInputDocMax.Value == 9999999999)
             {
                 this.doubleInputTotMin.Focus();
                 highlighter1.SetHighlightColor(this.doubleInputTotMin, eHighlightColor.Red);
                 return;
             }
         }

         whereClause = String.Format("wtype<>0 and valide<>0 and tlval <> '*'");
         if (nodeSurType.CheckState != CheckState.Checked ||
             Array.Exists(nodeTypeGroups, delegate(Node n) { return !n.Enabled; }) ||
             Globals.CurrentUser["restrict_tp"].ToString() != "")
         {
             // The type list is added when the root is not fully checked, or when some groups or
             // types are not open to the user. Each value is
             // quoted, as in "ecriture.tp in ('1','5')".
             whereClause = whereClause + String.Format(" and ecriture.tp in ({0})", WhereType);
         }

         if (replaceMarkers)
         {
             // The replacement touches only text already in whereClause at this point.
             whereClause = whereClause.Replace("journal.tip and tipdos.origin=3", "journal.tip<>3 and tipdos.cee=1");
         }

         // The clauses are added only when some category is unchecked. A checked category turns
         // its clause into "or 1=1", which is always true. For example, with Impayés unchecked and
         // the others checked the result is " and (m.impaye=0) and (m.aechoir=0 or 1=1)". Autres
         // has no column of its own; unchecking it only triggers these two clauses.
         if (!nodeImpaye.Checked || !nodeAEchoir.Checked || !nodeAutre.Checked)
         {
             whereClause = whereClause + " and (m.impaye=0" + MercatorApi.Api.Iif(nodeImpaye.Checked, " or 1=1", "") + ")";
             whereClause = whereClause + " and (m.aechoir=0" + MercatorApi.Api.Iif(nodeAEchoir.Checked, " or 1=1", "") + ")";
         }

         // Equal non-zero bounds give an exact document number. Otherwise each bound is added only
         // when it differs from its default: for example, min 0 and max 500 give just " and
         // m.nobord <= 500".
         if (integerInputDocMin.Value != 0 && integerInputDocMax.Value != 0 &&
             integerInputDocMin.Value == integerInputDocMax.Value) 
         {
            whereClause += String.Format(" and m.nobord = {0}", integerInputDocMin.Value);
         }
         else
         { 
            if (integerInputDocMin.Value > 0)
            {
               whereClause += String.Format(" and m.nobord >= {0}", integerInputDocMin.Value);
            }
            if (integerInputDocMax.Value < 9999999999)
            {
               whereClause += String.Format(" and m.nobord <= {0}", integerInputDocMax.Value);
            }
         }
         // The whole fiscal year is used only when both periods are empty and a year above 0 is
         // chosen. The argument counts rows back from the end of the table: with 5 years and
         // SelectedIndex 1 it passes 4.
         if ((comboBoxPer1.SelectedValue == null || comboBoxPer1.SelectedValue.ToString() == "") &&
              (comboBoxPer2.SelectedValue == null || comboBoxPer2.SelectedValue.ToString() == "")  &&
               comboBoxExercices.SelectedValue != null && Convert.ToInt32(comboBoxExercices.SelectedValue) > 0)
         {
            whereClause += String.Format(" and exercice=lexercicedec({0})", Globals.CptaExercicesTable.Rows.Count - comboBoxExercices.SelectedIndex);
         }
         // Each period bound is independent; the period value is compared with m.date_range as a
         // quoted string.
         if (comboBoxPer1.SelectedValue != null)
         {
             if (comboBoxPer1.SelectedValue.ToString() != "")
             {
                 whereClause += String.Format(" and m.date_range >= '{0}'", comboBoxPer1.SelectedValue.ToString());
             }
         }
         if (comboBoxPer2.SelectedValue != null)
         {
             if (comboBoxPer2.SelectedValue.ToString() != "")
             {
                 whereClause += String.Format(" and m.date_range <= '{0}'", comboBoxPer2.SelectedValue.ToString());
             }
         }
         // The date bounds are added only when they are inside the floor and ceiling in these
         // comparisons, so dates at those limits apply no condition.
         if (dateTimeInput1.Value > new System.DateTime(1900, 1, 01))
         {
             whereClause +=  String.Format(" and m.date >= '{0}'", MercatorApi.Api.DateTimeSqlString(dateTimeInput1.Value));
         }
         if (dateTimeInput2.Value  < new System.DateTime(2999, 12, 31))
         {
             whereClause +=  String.Format(" and m.date <= '{0}'", MercatorApi.Api.DateTimeSqlString(dateTimeInput2.Value));
         }
         // Display format for amounts in the accounting currency: Globals.PictCpta with every "m"
         // removed. It is used only when no currency is chosen.
         String mydec_dev = Globals.PictCpta.Replace("m", "");
         // Six cases: sign none, credit or debit, each with or without a currency. With a currency
         // the query filters m.dev and compares m.montant formatted with "m". Without one it
         // compares the m.montant column suffixed by Globals.DEC_DEV_C, formatted with mydec_dev.
         // An amount bound is written only when it differs from its default: 0 for the minimum,
         // 999999999.99 for the maximum.
         if (comboBoxSigne.SelectedValue.ToString() == "")
         {
             if (comboBoxDev.SelectedValue.ToString() != "")
             {
                 whereClause = whereClause + " and m.dev ='" + comboBoxDev.SelectedValue.ToString() + "' ";
                 // With no sign both bounds apply to the absolute amount, so debits and credits of
                 // the same size match.
                 if (this.doubleInputTotMin.Value != 0)
                 {
                     whereClause += String.Format(" and abs(m.montant) >= {0}", MercatorApi.Api.Transform(doubleInputTotMin.Value, "m"));
                 }
                 if (this.doubleInputTotMax.Value != 999999999.99)
                 {
                     whereClause += String.Format(" and abs(m.montant) <= {0}", MercatorApi.Api.Transform(doubleInputTotMax.Value, "m"));
                 }
             }
             else
             {
                 if (this.doubleInputTotMin.Value != 0)
                 {
                     whereClause += String.Format(" and abs(m.montant{1}) >= {0}", MercatorApi.Api.Transform(doubleInputTotMin.Value, mydec_dev), Globals.DEC_DEV_C);
                 }
                 if (this.doubleInputTotMax.Value != 999999999.99)
                 {
                     whereClause += String.Format(" and abs(m.montant{1}) <= {0}", MercatorApi.Api.Transform(doubleInputTotMax.Value, mydec_dev), Globals.DEC_DEV_C);
                 }
             }
         }
         else if (comboBoxSigne.SelectedValue.ToString() == "C")
         {
             if (comboBoxDev.SelectedValue.ToString() != "")
             {
                 whereClause = whereClause + " and m.dev ='" + comboBoxDev.SelectedValue.ToString() + "' ";
                 // Credits are compared as negatives. For min 100 and max 500 the query gets
                 // m.montant <= -100 and m.montant >= -500, which covers credits from 100 to 500.
                 if (this.doubleInputTotMin.Value != 0)
                 {
                     whereClause += String.Format(" and m.montant <= -{0}", MercatorApi.Api.Transform(doubleInputTotMin.Value, "m"));
                 }
                 if (this.doubleInputTotMax.Value != 999999999.99)
                 {
                     whereClause += String.Format(" and m.montant >= -{0}", MercatorApi.Api.Transform(doubleInputTotMax.Value, "m"));
                 }
             }
             else
             {
                 if (this.doubleInputTotMin.Value != 0)
                 {
                     whereClause += String.Format(" and m.montant{1} <= -{0}", MercatorApi.Api.Transform(doubleInputTotMin.Value, mydec_dev), Globals.DEC_DEV_C);
                 }
                 if (this.doubleInputTotMax.Value != 999999999.99)
                 {
                     whereClause += String.Format(" and m.montant{1} >= -{0}", MercatorApi.Api.Transform(doubleInputTotMax.Value, mydec_dev), Globals.DEC_DEV_C);
                 }
             }
         }
         else if (comboBoxSigne.SelectedValue.ToString() == "D")
         {   
             if (comboBoxDev.SelectedValue.ToString() != "")
             {
                 whereClause = whereClause + " and m.dev ='" + comboBoxDev.SelectedValue.ToString() + "' ";
                 // Debits are compared as positive values, so min 100 and max 500 give m.montant
                 // between 100 and 500.
                 if (this.doubleInputTotMin.Value != 0)
                 {
                     whereClause += String.Format(" and m.montant >= {0}", MercatorApi.Api.Transform(doubleInputTotMin.Value, "m"));
                 }
                 if (this.doubleInputTotMax.Value != 999999999.99)
                 {
                     whereClause += String.Format(" and m.montant <= {0}", MercatorApi.Api.Transform(doubleInputTotMax.Value, "m"));
                 }
             }
             else
             {
                 if (this.doubleInputTotMin.Value != 0)
                 {
                     whereClause += String.Format(" and m.montant{1} >= {0}", MercatorApi.Api.Transform(doubleInputTotMin.Value, mydec_dev), Globals.DEC_DEV_C);
                 }
                 if (this.doubleInputTotMax.Value != 999999999.99)
                 {          
                     whereClause += String.Format(" and m.montant{1} <= {0}", MercatorApi.Api.Transform(doubleInputTotMax.Value, mydec_dev), Globals.DEC_DEV_C);
                 }
             }
         }

         // A "##" in the text splits it into a search on the entry label (before) and on the
         // getmvtbys result (after). For example, "loyer##janvier" looks for "loyer" in
         // libelle_ecriture or "janvier" in that result. Neither part is trimmed.
         if (textBoxComment.Text.IndexOf("##") > -1)
         {
             String LibelleEcr = textBoxComment.Text.Substring(0, textBoxComment.Text.IndexOf("##"));
             String LibelleTit = textBoxComment.Text.Substring(textBoxComment.Text.IndexOf("##") + 2, textBoxComment.Text.Length - textBoxComment.Text.IndexOf("##") - 2);

             whereClause += String.Format(" and (m.libelle_ecriture like '%{0}%' or dbo.getmvtbys([ecriture].id)  like '%{1}%') ", MercatorApi.Api.UnquoteSql(LibelleEcr), MercatorApi.Api.UnquoteSql(LibelleTit));
         }
         else if (textBoxComment.Text != "")
         {
             // Without "##" the trimmed text is searched in both libelle and libelle_ecriture.
             whereClause += String.Format(" and ([libelle] like '%{0}%' or [libelle_ecriture] " +
                                    " like '%{0}%') ", MercatorApi.Api.UnquoteSql(textBoxComment.Text.Trim()));
         }

         // Unchecked gives Valide = 1; checked gives Valide > 0. Either way it is added on top of
         // the valide<>0 already in the base clause.
         if (!checkBoxX8.Checked)
         {
             whereClause += " and Valide = 1";
         }
         else
         {
             whereClause += " and Valide > 0";
         }
        
         // Setting DialogResult closes the modal dialog with OK. whereClause is complete at this
         // point.
         DialogResult = DialogResult.OK;
      }

       #region Methodes générées

       /// <summary>
       /// Clean up any resources being used.
       /// </summary>
       protected override void Dispose(bool disposing)
       {
          // Only managed disposal releases the components container; the base class then finishes
          // the cleanup.
          if (disposing)
          {
             if (components != null)
             {
                components.Dispose();
             }
          }
          base.Dispose(disposing);
       }

      /// <summary>
       /// Required method for Designer support - do not modify
       /// the contents of this method with the code editor.
       /// </summary>
      private void InitializeComponent()
      {
          this.ButtonCancel = new DevComponents.DotNetBar.ButtonX();
          this.ButtonOk = new DevComponents.DotNetBar.ButtonX();
          this.labelX8 = new RennoRio._BaseClasses.LabelX();
          this.labelX10 = new RennoRio._BaseClasses.LabelX();
          this.labelX13 = new RennoRio._BaseClasses.LabelX();
          this.dateTimeInput2 = new RennoRio._BaseClasses.MercatorDateTimeInput();
          this.dateTimeInput1 = new RennoRio._BaseClasses.MercatorDateTimeInput();
          this.listDates1 = new RennoRio._BaseClasses.ListDates();
          this.integerInputDocMin = new RennoRio._BaseClasses.Integer64InputReadOnlyPro();
          this.integerInputDocMax = new RennoRio._BaseClasses.Integer64InputReadOnlyPro();
          this.comboBoxPer2 = new DevComponents.DotNetBar.Controls.ComboTree();
          this.comboBoxPer1 = new DevComponents.DotNetBar.Controls.ComboTree();
          this.comboBoxExercices = new RennoRio._BaseClasses.ComboBoxExReadOnly();
          this.labelX2 = new RennoRio._BaseClasses.LabelX();
          this.advTreeType = new DevComponents.AdvTree.AdvTree();
          this.nodeSurType = new DevComponents.AdvTree.Node();
          this.nodeConnector4 = new DevComponents.AdvTree.NodeConnector();
          this.elementStyle4 = new DevComponents.DotNetBar.ElementStyle();
          this.labelX1 = new RennoRio._BaseClasses.LabelX();
          this.labelX3 = new RennoRio._BaseClasses.LabelX();
          this.advTreeJournal = new DevComponents.AdvTree.AdvTree();
          this.nodeSurDossier = new DevComponents.AdvTree.Node();
          this.nodeConnector1 = new DevComponents.AdvTree.NodeConnector();
          this.elementStyle1 = new DevComponents.DotNetBar.ElementStyle();
          this.labelX6 = new RennoRio._BaseClasses.LabelX();
          this.doubleInputTotMax = new RennoRio._BaseClasses.DoubleInputReadOnlyPro();
          this.doubleInputTotMin = new RennoRio._BaseClasses.DoubleInputReadOnlyPro();
          this.labelX12 = new RennoRio._BaseClasses.LabelX();
          this.comboBoxDev = new RennoRio._BaseClasses.ComboBoxExReadOnly();
          this.labelX5 = new RennoRio._BaseClasses.LabelX();
          this.comboBoxSigne = new RennoRio._BaseClasses.ComboBoxExReadOnly();
          this.labelX4 = new RennoRio._BaseClasses.LabelX();
          this.textBoxComment = new DevComponents.DotNetBar.Controls.TextBoxX();
          this.checkBoxX8 = new RennoRio._BaseClasses.CheckBoxXReadOnly();
          this.highlighter1 = new DevComponents.DotNetBar.Validator.Highlighter();
          this.transferValue1 = new RennoRio._BaseClasses.TransferValue();
          this.transferValue5 = new RennoRio._BaseClasses.TransferValue();
          this.transferValue6 = new RennoRio._BaseClasses.TransferValue();
          ((System.ComponentModel.ISupportInitialize)(this.dateTimeInput2)).BeginInit();
          ((System.ComponentModel.ISupportInitialize)(this.dateTimeInput1)).BeginInit();
          ((System.ComponentModel.ISupportInitialize)(this.integerInputDocMin)).BeginInit();
          ((System.ComponentModel.ISupportInitialize)(this.integerInputDocMax)).BeginInit();
          ((System.ComponentModel.ISupportInitialize)(this.advTreeType)).BeginInit();
          ((System.ComponentModel.ISupportInitialize)(this.advTreeJournal)).BeginInit();
          ((System.ComponentModel.ISupportInitialize)(this.doubleInputTotMax)).BeginInit();
          ((System.ComponentModel.ISupportInitialize)(this.doubleInputTotMin)).BeginInit();
          this.SuspendLayout();
          // 
          // ButtonCancel
          // 
          this.ButtonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
          this.ButtonCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
          this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
          this.ButtonCancel.Location = new System.Drawing.Point(422, 524);
          this.ButtonCancel.Name = "ButtonCancel";
          this.ButtonCancel.Size = new System.Drawing.Size(77, 24);
          this.ButtonCancel.TabIndex = 27;
          this.ButtonCancel.Text = "&Annuler";
          // 
          // ButtonOk
          // 
          this.ButtonOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
          this.ButtonOk.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
          this.ButtonOk.Location = new System.Drawing.Point(339, 524);
          this.ButtonOk.Name = "ButtonOk";
          this.ButtonOk.Size = new System.Drawing.Size(77, 24);
          this.ButtonOk.TabIndex = 26;
          this.ButtonOk.Text = "&Valider";
          this.ButtonOk.Click += new System.EventHandler(this.ButtonOk_Click);
          // 
          // labelX8
          // 
          // 
          // 
          // 
          this.labelX8.BackgroundStyle.Class = "";
          this.labelX8.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
          this.labelX8.Location = new System.Drawing.Point(403, 12);
          this.labelX8.Name = "labelX8";
          this.labelX8.Size = new System.Drawing.Size(106, 23);
          this.labelX8.TabIndex = 4;
          this.labelX8.Text = "Période :";
          this.labelX8.TextAlignment = System.Drawing.StringAlignment.Far;
          // 
          // labelX2
          // 
          // 
          // 
          // 
          this.labelX2.BackgroundStyle.Class = "";
          this.labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
          this.labelX2.Location = new System.Drawing.Point(405, 41);
          this.labelX2.Name = "labelX2";
          this.labelX2.Size = new System.Drawing.Size(106, 23);
          this.labelX2.TabIndex = 6;
          this.labelX2.Text = "Exercice :";
          this.labelX2.TextAlignment = System.Drawing.StringAlignment.Far;
          // 
          // labelX12
          // 
          // 
          // 
          // 
          this.labelX12.BackgroundStyle.Class = "";
          this.labelX12.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
          this.labelX12.Location = new System.Drawing.Point(421, 128);
          this.labelX12.Name = "labelX12";
          this.labelX12.Size = new System.Drawing.Size(90, 23);
          this.labelX12.TabIndex = 15;
          this.labelX12.Text = "Montant :";
          this.labelX12.TextAlignment = System.Drawing.StringAlignment.Far;
          // 
          // dateTimeInput2
          // 
          // 
          // 
          // 
          // 
          // 
          // 
          this.dateTimeInput2.AutoAdvance = true;
          this.dateTimeInput2.BackgroundStyle.Class = "DateTimeInputBackground";
          this.dateTimeInput2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
          this.dateTimeInput2.ButtonDropDown.Visible = true;
          this.dateTimeInput2.CustomFormat = "dd/MM/yyyy";
          this.dateTimeInput2.Format = DevComponents.Editors.eDateTimePickerFormat.Custom;
          this.dateTimeInput2.IsPopupCalendarOpen = false;
          this.dateTimeInput2.Location = new System.Drawing.Point(644, 218);
          // 
          // 
          // 
          this.dateTimeInput2.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
          // 
          // 
          // 
          this.dateTimeInput2.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
          this.dateTimeInput2.MonthCalendar.BackgroundStyle.Class = "";
          this.dateTimeInput2.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
          // 
          // 
          // 
          this.dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
          this.dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
          this.dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
          this.dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
          this.dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
          this.dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
          this.dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.Class = "";
          this.dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
          this.dateTimeInput2.MonthCalendar.DisplayMonth = new System.DateTime(2009, 2, 1, 0, 0, 0, 0);
          this.dateTimeInput2.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
          this.dateTimeInput2.MonthCalendar.MarkedDates = new System.DateTime[0];
          this.dateTimeInput2.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
          // 
          // 
          // 
          this.dateTimeInput2.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
          this.dateTimeInput2.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
          this.dateTimeInput2.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
          this.dateTimeInput2.MonthCalendar.NavigationBackgroundStyle.Class = "";
          this.dateTimeInput2.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
          this.dateTimeInput2.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
          this.dateTimeInput2.Name = "dateTimeInput2";
          this.dateTimeInput2.Size = new System.Drawing.Size(90, 20);
          this.dateTimeInput2.TabIndex = 23;
          this.dateTimeInput2.Value = new System.DateTime(2099, 12, 31, 0, 0, 0, 0);
          // 
          // dateTimeInput1
          // 
          // 
          // 
          // 
          // 
          // 
          // 
          this.dateTimeInput1.AutoAdvance = true;
          this.dateTimeInput1.BackgroundStyle.Class = "DateTimeInputBackground";
          this.dateTimeInput1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
          this.dateTimeInput1.ButtonDropDown.Visible = true;
          this.dateTimeInput1.CustomFormat = "dd/MM/yyyy";
          this.dateTimeInput1.Format = DevComponents.Editors.eDateTimePickerFormat.Custom;
          this.dateTimeInput1.IsPopupCalendarOpen = false;
          this.dateTimeInput1.Location = new System.Drawing.Point(528, 218);
          // 
          // 
          // 
          this.dateTimeInput1.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
          // 
          // 
          // 
          this.dateTimeInput1.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
          this.dateTimeInput1.MonthCalendar.BackgroundStyle.Class = "";
          this.dateTimeInput1.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
          // 
          // 
          // 
          this.dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
          this.dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
          this.dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
          this.dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
          this.dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
          this.dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
          this.dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.Class = "";
          this.dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
          this.dateTimeInput1.MonthCalendar.DisplayMonth = new System.DateTime(2009, 2, 1, 0, 0, 0, 0);
          this.dateTimeInput1.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
          this.dateTimeInput1.MonthCalendar.MarkedDates = new System.DateTime[0];
          this.dateTimeInput1.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
          // 
          // 
          // 
          this.dateTimeInput1.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
          this.dateTimeInput1.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
          this.dateTimeInput1.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
          this.dateTimeInput1.MonthCalendar.NavigationBackgroundStyle.Class = "";
          this.dateTimeInput1.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
          this.dateTimeInput1.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
          this.dateTimeInput1.Name = "dateTimeInput1";
          this.dateTimeInput1.Size = new System.Drawing.Size(90, 20);
          this.dateTimeInput1.TabIndex = 22;
          this.dateTimeInput1.Value = new System.DateTime(2099, 12, 31, 0, 0, 0, 0);
          // 
          // listDates1
          // 
          this.listDates1.BackColor = System.Drawing.Color.Transparent;
          this.listDates1.Location = new System.Drawing.Point(528, 261);
          this.listDates1.MercatorDateTimeInput1 = this.dateTimeInput1;
          this.listDates1.MercatorDateTimeInput2 = this.dateTimeInput2;
          this.listDates1.Name = "listDates1";
          this.listDates1.Size = new System.Drawing.Size(193, 199);
          this.listDates1.TabIndex = 24;
          // 
          // integerInputDocMin
          // 
          // 
          // 
          // 
          this.integerInputDocMin.Border.Class = "TextBoxBorder";
          this.integerInputDocMin.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
          this.integerInputDocMin.Location = new System.Drawing.Point(528, 72);
          this.integerInputDocMin.MaxValue = 9999999999;
          this.integerInputDocMin.MinValue = 0;
          this.integerInputDocMin.Name = "integerInputDocMin";
          this.integerInputDocMin.ShowUpDown = false;
          this.integerInputDocMin.Size = new System.Drawing.Size(128, 20);
          this.integerInputDocMin.TabIndex = 10;
          this.integerInputDocMin.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
          this.integerInputDocMin.Value = 0;
          // 
          // integerInputDocMax
          // 
          // 
          // 
          // 
          this.integerInputDocMax.Border.Class = "TextBoxBorder";
          this.integerInputDocMax.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
          this.integerInputDocMax.Location = new System.Drawing.Point(685, 72);
          this.integerInputDocMax.MaxValue = 9999999999;
          this.integerInputDocMax.MinValue = 0;
          this.integerInputDocMax.Name = "integerInputDocMax";
          this.integerInputDocMax.ShowUpDown = false;
          this.integerInputDocMax.Size = new System.Drawing.Size(130, 20);
          this.integerInputDocMax.TabIndex = 11;
          this.integerInputDocMax.Text = "###";
          this.integerInputDocMax.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
          this.integerInputDocMax.Value = 9999999999;
          // 
          // comboBoxPer2
          // 
          this.comboBoxPer2.BackColor = System.Drawing.SystemColors.Window;
          // 
          // 
          // 
          this.comboBoxPer2.BackgroundStyle.Class = "TextBoxBorder";
          this.comboBoxPer2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
          this.comboBoxPer2.ButtonDropDown.Visible = true;
          this.comboBoxPer2.ColumnsVisible = false;
          this.comboBoxPer2.FormattingEnabled = true;
          this.comboBoxPer2.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAE39B0C1785";
          this.comboBoxPer2.Location = new System.Drawing.Point(685, 40);
          this.comboBoxPer2.Name = "comboBoxPer2";
          this.comboBoxPer2.Size = new System.Drawing.Size(130, 20);
          this.comboBoxPer2.TabIndex = 8;
          this.comboBoxPer2.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBox_KeyDown);
          // 
          // comboBoxPer1
          // 
          this.comboBoxPer1.BackColor = System.Drawing.SystemColors.Window;
          // 
          // 
          // 
          this.comboBoxPer1.BackgroundStyle.Class = "TextBoxBorder";
          this.comboBoxPer1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
          this.comboBoxPer1.ButtonDropDown.Visible = true;
          this.comboBoxPer1.ColumnsVisible = false;
          this.comboBoxPer1.FormattingEnabled = true;
          this.comboBoxPer1.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAE39B0C1785";
          this.comboBoxPer1.Location = new System.Drawing.Point(528, 41);
          this.comboBoxPer1.Name = "comboBoxPer1";
          this.comboBoxPer1.Size = new System.Drawing.Size(130, 20);
          this.comboBoxPer1.TabIndex = 7;
          this.comboBoxPer1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBox_KeyDown);
          // 
          // comboBoxExercices
          // 
          this.comboBoxExercices.AllowDelete = false;
          this.comboBoxExercices.DisplayMember = "des";
          this.comboBoxExercices.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
          this.comboBoxExercices.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
          this.comboBoxExercices.FormattingEnabled = true;
          this.comboBoxExercices.ItemHeight = 14;
          this.comboBoxExercices.Location = new System.Drawing.Point(528, 15);
          this.comboBoxExercices.Name = "comboBoxExercices";
          this.comboBoxExercices.Size = new System.Drawing.Size(130, 20);
          this.comboBoxExercices.TabIndex = 5;
          this.comboBoxExercices.SelectedIndexChanged += new System.EventHandler(this.comboBoxExercices_SelectedIndexChanged);
          this.comboBoxExercices.KeyDown += new System.Windows.Forms.KeyEventHandler(this.comboBoxPer_KeyDown);
          // 
          // labelX10
          // 
          // 
          // 
          // 
          this.labelX10.BackgroundStyle.Class = "";
          this.labelX10.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
          this.labelX10.Location = new System.Drawing.Point(421, 70);
          this.labelX10.Name = "labelX10";
          this.labelX10.Size = new System.Drawing.Size(90, 23);
          this.labelX10.TabIndex = 9;
          this.labelX10.Text = "N° doc :";
          this.labelX10.TextAlignment = System.Drawing.StringAlignment.Far;
          // 
          // advTreeType
          // 
          this.advTreeType.AccessibleRole = System.Windows.Forms.AccessibleRole.Outline;
          this.advTreeType.AllowDrop = true;
          this.advTreeType.BackColor = System.Drawing.SystemColors.Window;
          // 
          // 
          // 
          this.advTreeType.BackgroundStyle.Class = "TreeBorderKey";
          this.advTreeType.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
          this.advTreeType.Location = new System.Drawing.Point(68, 41);
          this.advTreeType.Name = "advTreeType";
          this.advTreeType.Nodes.AddRange(new DevComponents.AdvTree.Node[] {
            this.nodeSurType});
          this.advTreeType.NodesConnector = this.nodeConnector4;
          this.advTreeType.NodeStyle = this.elementStyle4;
          this.advTreeType.PathSeparator = "|";
          this.advTreeType.Size = new System.Drawing.Size(320, 341);
          this.advTreeType.Styles.Add(this.elementStyle4);
          this.advTreeType.TabIndex = 1;
          this.advTreeType.Text = "advTreeType";
          this.advTreeType.Leave += new System.EventHandler(this.textBoxComment_Leave);
          // 
          // nodeSurType
          // 
          this.nodeSurType.CheckBoxVisible = true;
          this.nodeSurType.Checked = true;
          this.nodeSurType.CheckState = System.Windows.Forms.CheckState.Checked;
          this.nodeSurType.Name = "nodeSurType";
          this.nodeSurType.Text = "Toutes";
          // 
          // nodeConnector4
          // 
          this.nodeConnector4.LineColor = System.Drawing.SystemColors.ControlText;
          // 
          // elementStyle4
          // 
          this.elementStyle4.Class = "";
          this.elementStyle4.CornerType = DevComponents.DotNetBar.eCornerType.Square;
          this.elementStyle4.Name = "elementStyle4";
          this.elementStyle4.TextColor = System.Drawing.SystemColors.ControlText;
          // 
          // labelX1
          // 
          // 
          // 
          // 
          this.labelX1.BackgroundStyle.Class = "";
          this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
          this.labelX1.Location = new System.Drawing.Point(26, 12);
          this.labelX1.Name = "labelX1";
          this.labelX1.Size = new System.Drawing.Size(90, 23);
          this.labelX1.TabIndex = 0;
          this.labelX1.Text = "Journaux :";
          // 
          // labelX3
          // 
          // 
          // 
          // 
          this.labelX3.BackgroundStyle.Class = "";
          this.labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
          this.labelX3.Location = new System.Drawing.Point(26, 388);
          this.labelX3.Name = "labelX3";
          this.labelX3.Size = new System.Drawing.Size(90, 23);
          this.labelX3.TabIndex = 2;
          this.labelX3.Text = "Types docs :";
          // 
          // advTreeJournal
          // 
          this.advTreeJournal.AccessibleRole = System.Windows.Forms.AccessibleRole.Outline;
          this.advTreeJournal.AllowDrop = true;
          this.advTreeJournal.BackColor = System.Drawing.SystemColors.Window;
          // 
          // 
          // 
          this.advTreeJournal.BackgroundStyle.Class = "TreeBorderKey";
          this.advTreeJournal.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
          this.advTreeJournal.Location = new System.Drawing.Point(68, 421);
          this.advTreeJournal.Name = "advTreeJournal";
          this.advTreeJournal.Nodes.AddRange(new DevComponents.AdvTree.Node[] {
            this.nodeSurDossier});
          this.advTreeJournal.NodesConnector = this.nodeConnector1;
          this.advTreeJournal.NodeStyle = this.elementStyle1;
          this.advTreeJournal.PathSeparator = "|";
          this.advTreeJournal.Size = new System.Drawing.Size(320, 73);
          this.advTreeJournal.Styles.Add(this.elementStyle1);
          this.advTreeJournal.TabIndex = 3;
          this.advTreeJournal.Text = "advTree2";
          this.advTreeJournal.Leave += new System.EventHandler(this.textBoxComment_Leave);
          // 
          // nodeSurDossier
          // 
          this.nodeSurDossier.CheckBoxVisible = true;
          this.nodeSurDossier.Checked = true;
          this.nodeSurDossier.CheckState = System.Windows.Forms.CheckState.Checked;
          this.nodeSurDossier.Name = "nodeSurDossier";
          this.nodeSurDossier.Text = "Toutes";
          // 
          // nodeConnector1
          // 
          this.nodeConnector1.LineColor = System.Drawing.SystemColors.ControlText;
          // 
          // elementStyle1
          // 
          this.elementStyle1.Class = "";
          this.elementStyle1.CornerType = DevComponents.DotNetBar.eCornerType.Square;
          this.elementStyle1.Name = "elementStyle1";
          this.elementStyle1.TextColor = System.Drawing.SystemColors.ControlText;
          // 
          // labelX6
          // 
          // 
          // 
          // 
          this.labelX6.BackgroundStyle.Class = "";
          this.labelX6.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
          this.labelX6.Location = new System.Drawing.Point(419, 99);
          this.labelX6.Name = "labelX6";
          this.labelX6.Size = new System.Drawing.Size(90, 23);
          this.labelX6.TabIndex = 12;
          this.labelX6.Text = "Montant :";
          this.labelX6.TextAlignment = System.Drawing.StringAlignment.Far;
          // 
          // doubleInputTotMax
          // 
          // 
          // 
          // 
          this.doubleInputTotMax.BackgroundStyle.Class = "DateTimeInputBackground";
          this.doubleInputTotMax.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
          this.doubleInputTotMax.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
          this.doubleInputTotMax.Increment = 1D;
          this.doubleInputTotMax.Location = new System.Drawing.Point(685, 102);
          this.doubleInputTotMax.Name = "doubleInputTotMax";
          this.doubleInputTotMax.Size = new System.Drawing.Size(130, 20);
          this.doubleInputTotMax.TabIndex = 14;
          this.doubleInputTotMax.Value = 999999999.99D;
          // 
          // doubleInputTotMin
          // 
          // 
          // 
          // 
          this.doubleInputTotMin.BackgroundStyle.Class = "DateTimeInputBackground";
          this.doubleInputTotMin.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
          this.doubleInputTotMin.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
          this.doubleInputTotMin.Increment = 1D;
          this.doubleInputTotMin.Location = new System.Drawing.Point(528, 102);
          this.doubleInputTotMin.Name = "doubleInputTotMin";
          this.doubleInputTotMin.Size = new System.Drawing.Size(128, 20);
          this.doubleInputTotMin.TabIndex = 13;
          this.doubleInputTotMin.Leave += new System.EventHandler(this.textBoxComment_Leave);
          // 
          // labelX5
          // 
          // 
          // 
          // 
          this.labelX5.BackgroundStyle.Class = "";
          this.labelX5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
          this.labelX5.Location = new System.Drawing.Point(421, 157);
          this.labelX5.Name = "labelX5";
          this.labelX5.Size = new System.Drawing.Size(90, 23);
          this.labelX5.TabIndex = 17;
          this.labelX5.Text = "Dévise :";
          this.labelX5.TextAlignment = System.Drawing.StringAlignment.Far;
          // 
          // comboBoxDev
          // 
          this.comboBoxDev.DisplayMember = "des";
          this.comboBoxDev.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
          this.comboBoxDev.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
          this.comboBoxDev.FormattingEnabled = true;
          this.comboBoxDev.ItemHeight = 14;
          this.comboBoxDev.Location = new System.Drawing.Point(528, 131);
          this.comboBoxDev.Name = "comboBoxDev";
          this.comboBoxDev.Size = new System.Drawing.Size(90, 20);
          this.comboBoxDev.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
          this.comboBoxDev.TabIndex = 16;
          // 
          // labelX4
          // 
          // 
          // 
          // 
          this.labelX4.BackgroundStyle.Class = "";
          this.labelX4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
          this.labelX4.Location = new System.Drawing.Point(421, 186);
          this.labelX4.Name = "labelX4";
          this.labelX4.Size = new System.Drawing.Size(90, 23);
          this.labelX4.TabIndex = 19;
          this.labelX4.Text = "Dév/cpta/:";
          this.labelX4.TextAlignment = System.Drawing.StringAlignment.Far;
          // 
          // comboBoxSigne
          // 
          this.comboBoxSigne.DisplayMember = "des";
          this.comboBoxSigne.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
          this.comboBoxSigne.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
          this.comboBoxSigne.FormattingEnabled = true;
          this.comboBoxSigne.ItemHeight = 14;
          this.comboBoxSigne.Location = new System.Drawing.Point(528, 160);
          this.comboBoxSigne.Name = "comboBoxSigne";
          this.comboBoxSigne.Size = new System.Drawing.Size(45, 20);
          this.comboBoxSigne.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
          this.comboBoxSigne.TabIndex = 18;
          // 
          // labelX13
          // 
          // 
          // 
          // 
          this.labelX13.BackgroundStyle.Class = "";
          this.labelX13.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
          this.labelX13.Location = new System.Drawing.Point(403, 215);
          this.labelX13.Name = "labelX13";
          this.labelX13.Size = new System.Drawing.Size(106, 23);
          this.labelX13.TabIndex = 21;
          this.labelX13.Text = "Sélection :";
          this.labelX13.TextAlignment = System.Drawing.StringAlignment.Far;
          // 
          // textBoxComment
          // 
          // 
          // 
          // 
          this.textBoxComment.Border.Class = "TextBoxBorder";
          this.textBoxComment.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
          this.textBoxComment.Location = new System.Drawing.Point(528, 189);
          this.textBoxComment.Name = "textBoxComment";
          this.textBoxComment.Size = new System.Drawing.Size(287, 20);
          this.textBoxComment.TabIndex = 20;
          // 
          // checkBoxX8
          // 
          this.checkBoxX8.AutoSize = true;
          // 
          // 
          // 
          this.checkBoxX8.BackgroundStyle.Class = "";
          this.checkBoxX8.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
          this.checkBoxX8.Location = new System.Drawing.Point(528, 479);
          this.checkBoxX8.Name = "checkBoxX8";
          this.checkBoxX8.Size = new System.Drawing.Size(137, 15);
          this.checkBoxX8.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
          this.checkBoxX8.TabIndex = 25;
          this.checkBoxX8.Text = "N\'afficher que les valides";
          // 
          // highlighter1
          // 
          this.highlighter1.ContainerControl = this;
          this.highlighter1.FocusHighlightColor = DevComponents.DotNetBar.Validator.eHighlightColor.Red;
          // 
          // transferValue1
          // 
          this.transferValue1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(217)))), ((int)(((byte)(247)))));
          this.transferValue1.Control1 = this.dateTimeInput1;
          this.transferValue1.Control2 = this.dateTimeInput2;
          this.transferValue1.Location = new System.Drawing.Point(623, 220);
          this.transferValue1.Name = "transferValue1";
          this.transferValue1.Size = new System.Drawing.Size(15, 16);
          this.transferValue1.TabIndex = 28;
          this.transferValue1.TabStop = false;
          // 
          // transferValue5
          // 
          this.transferValue5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(217)))), ((int)(((byte)(247)))));
          this.transferValue5.Control1 = this.integerInputDocMin;
          this.transferValue5.Control2 = this.integerInputDocMax;
          this.transferValue5.Location = new System.Drawing.Point(662, 74);
          this.transferValue5.Name = "transferValue5";
          this.transferValue5.Size = new System.Drawing.Size(15, 16);
          this.transferValue5.TabIndex = 29;
          this.transferValue5.TabStop = false;
          // 
          // transferValue6
          // 
          this.transferValue6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(217)))), ((int)(((byte)(247)))));
          this.transferValue6.Control1 = this.doubleInputTotMin;
          this.transferValue6.Control2 = this.doubleInputTotMax;
          this.transferValue6.Location = new System.Drawing.Point(662, 104);
          this.transferValue6.Name = "transferValue6";
          this.transferValue6.Size = new System.Drawing.Size(15, 16);
          this.transferValue6.TabIndex = 30;
          this.transferValue6.TabStop = false;
          // 
          // HistAskSearchBooking
          // 
          this.AcceptButton = this.ButtonOk;
          this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
          this.CancelButton = this.ButtonCancel;
          this.ClientSize = new System.Drawing.Size(837, 564);
          this.Controls.Add(this.transferValue6);
          this.Controls.Add(this.transferValue5);
          this.Controls.Add(this.transferValue1);
          this.Controls.Add(this.checkBoxX8);
          this.Controls.Add(this.textBoxComment);
          this.Controls.Add(this.labelX4);
          this.Controls.Add(this.comboBoxSigne);
          this.Controls.Add(this.labelX5);
          this.Controls.Add(this.comboBoxDev);
          this.Controls.Add(this.labelX12);
          this.Controls.Add(this.doubleInputTotMax);
          this.Controls.Add(this.doubleInputTotMin);
          this.Controls.Add(this.labelX6);
          this.Controls.Add(this.advTreeJournal);
          this.Controls.Add(this.labelX3);
          this.Controls.Add(this.labelX1);
          this.Controls.Add(this.advTreeType);
          this.Controls.Add(this.labelX2);
          this.Controls.Add(this.comboBoxPer2);
          this.Controls.Add(this.comboBoxPer1);
          this.Controls.Add(this.comboBoxExercices);
          this.Controls.Add(this.integerInputDocMax);
          this.Controls.Add(this.integerInputDocMin);
          this.Controls.Add(this.dateTimeInput2);
          this.Controls.Add(this.dateTimeInput1);
          this.Controls.Add(this.listDates1);
          this.Controls.Add(this.labelX13);
          this.Controls.Add(this.labelX10);
          this.Controls.Add(this.labelX8);
          this.Controls.Add(this.ButtonCancel);
          this.Controls.Add(this.ButtonOk);
          this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
          this.MaximizeBox = false;
          this.MinimizeBox = false;
          this.Name = "HistAskSearchBooking";
          ((System.ComponentModel.ISupportInitialize)(this.dateTimeInput2)).EndInit();
          ((System.ComponentModel.ISupportInitialize)(this.dateTimeInput1)).EndInit();
          ((System.ComponentModel.ISupportInitialize)(this.integerInputDocMin)).EndInit();
          ((System.ComponentModel.ISupportInitialize)(this.integerInputDocMax)).EndInit();
          ((System.ComponentModel.ISupportInitialize)(this.advTreeType)).EndInit();
          ((System.ComponentModel.ISupportInitialize)(this.advTreeJournal)).EndInit();
          ((System.ComponentModel.ISupportInitialize)(this.doubleInputTotMax)).EndInit();
          ((System.ComponentModel.ISupportInitialize)(this.doubleInputTotMin)).EndInit();
          this.ResumeLayout(false);
          this.PerformLayout();

      }
      #endregion


    
    }

   // ==============================================================================
}

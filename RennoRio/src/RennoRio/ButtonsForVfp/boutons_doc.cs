/*
 * A WinForms strip of split buttons for a document form. Each button has a main part and a
 * dropdown of sub-items, and every action ends in a do_run call with a command string built from
 * FormName. A sub-item click stores its number on the parent through UpdateFromChild and then
 * calls the parent's ClickInButton handler, which switches on Cmd. A main-button click reuses
 * whatever Cmd was stored last. The constructor with arguments can remove the gun and updown
 * buttons, and Resize skips them once they are null. set_enabled, from_action, for_compare and
 * replace_validate_by_unlock reshape the strip for particular modes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using MercatorTunnel;
using DevComponents.DotNetBar;
 
namespace RennoRio.ButtonsForVfp
{
	/// <summary>
	/// ToolboxItem(false) hides this control from the designer toolbox.
	/// </summary>
	[ToolboxItem(false)]
	public class boutons_doc : MercatorBoutons
	{
		/// <summary>
		/// Each MercatorButtonX is a split button whose Cmd picks the command its ClickInButton
		/// handler runs; the TorlevikButtonItem fields are the entries of their dropdowns.
		/// </summary>
		public MercatorButtonX valider;
		public MercatorButtonX transformer;
		public MercatorButtonX lignes;
      public TorlevikButtonItem lignesadd;
      public TorlevikButtonItem lignesinsert;
      public TorlevikButtonItem lignesremove;
      public TorlevikButtonItem lignesdelete;
		public MercatorButtonX piedscash;
		public MercatorButtonX annuler;
		public MercatorButtonX gun;
      public TorlevikButtonItem pieds;
      public TorlevikButtonItem cash;
      public MercatorButtonX updown;
      public TorlevikButtonItem up;
      public TorlevikButtonItem transformerup;
      public TorlevikButtonItem transformernext;
      public TorlevikButtonItem transformerdown;
      public TorlevikButtonItem down;
      public TorlevikButtonItem saveclose;
      public TorlevikButtonItem saveonly;
      public TorlevikButtonItem cancelclose;
      public TorlevikButtonItem cancelnoclose;
		/// <summary>
		/// Only the constructor with arguments sets this, to "#gun"; it goes into every measurement
		/// command string, and a null value concatenates as empty.
		/// </summary>
		private string _gun_name;
      private System.ComponentModel.IContainer components;

		/// <summary>
		/// Does not assign TunnelObject, FormName or _gun_name, unlike the constructor with
		/// arguments.
		/// </summary>
		public boutons_doc()
		{
			InitializeComponent();
         count_buttonx("C");
		}

      /// <summary>
      /// InitializeComponent must run before the gun text edits and removals because it creates the
      /// buttons. compl_nom is set before open_config. count_buttonx runs after the optional
      /// removal of gun and updown.
      /// </summary>
      public boutons_doc(Object FoxObject, string formname, string journal, string langue, string x_gun, bool isUpdDown, bool ancienne)
      {
			TunnelObject = new Tunnel(FoxObject);
	      FormName = formname;
	      _gun_name = "#gun";
         compl_nom = journal;
			InitializeComponent();
			if (x_gun != "")
			{
            // Each text variant has its "~" replaced by the _Divers.Iif_langue result for x_gun
            // and langue; Replace leaves text without "~" unchanged. Text0 is derived from Text
            // before Text itself is rewritten.
            gun.Text0 = gun.Text.Replace("~", _Divers.Iif_langue(x_gun, langue));
            gun.Text  = gun.Text.Replace("~", _Divers.Iif_langue(x_gun, langue));
            gun.TextE = gun.TextE.Replace("~", _Divers.Iif_langue(x_gun, langue));
            gun.TextN = gun.TextN.Replace("~", _Divers.Iif_langue(x_gun, langue));
			}
			else
			{
            // Setting gun to null is what makes Resize skip its slot.
            Controls.Remove(gun);
            gun.Dispose();
            gun = null;
			}
         if (!isUpdDown)
         {
            updown_no_up_down();
         }
         count_buttonx(langue);
         set_langue(langue);
	      open_config();
         // This runs after open_config, so the Cmd it tests is the one in effect once
         // configuration is loaded.
         if (!ancienne && annuler.Cmd == 2)
         {
            // En mode entrée-sortie, le bouton annuler doit être positionné
            // sur Quitter (close) et pas sur Recopier pour ne pas risquer 
            // de perdre des données entrées si on se trompe.
            annuler.UpdateFromChild(cancelclose, 1);
         }
         if (!ancienne)
         {
            // En mode entrée-sortie, virer le menu annuler et sauver
            cancelnoclose.Enabled = false;
         }
      }

      private void lignes_ClickInButton(object sender, EventArgs e)
      {
         ////////////////////////////////////////
         /// LIGNES ADD INSERT REMOVE DELETE ////
         ////////////////////////////////////////

           unexpand(lignes);

           // Cmd 1 to 4 picks the script suffix, and any other value runs nothing. With FormName
           // "doc", Cmd 1 gives "doc_Add.mpr".
           switch (lignes.Cmd)
              {
              case 1:
                 // ligne (add)
                 do_run(FormName + "_Add.mpr");
                 break;
              case 2:
                 // ligne (insert)
                 do_run(FormName + "_Insert.mpr");
                 break;
              case 3:
                 // ligne (remove)
                 do_run(FormName + "_Remove.mpr");
                 break;
              case 4:
                 // ligne (delete)
                 do_run(FormName + "' or pl_confirm('Voulez vous SUPPRIMER la ligne');do 'mpz\\" + FormName + "_delete.mpr';endif");   
                 break;
              }
      }
      private void lignesadd_Click(object sender, EventArgs e)
      {
         // The number passed here must match the case in lignes_ClickInButton that runs this
         // entry's script.
         lignes.UpdateFromChild(lignesadd, 1);
         // The sender is passed as null because the handler never reads it.
         lignes_ClickInButton(null,System.EventArgs.Empty);
      }
      private void lignesinsert_Click(object sender, EventArgs e)
      {
         lignes.UpdateFromChild(lignesinsert, 2);
         lignes_ClickInButton(null,System.EventArgs.Empty);
      }
      private void lignesremove_Click(object sender, EventArgs e)
      {
         lignes.UpdateFromChild(lignesremove, 3);
         lignes_ClickInButton(null,System.EventArgs.Empty);
      }
      private void lignesdelete_Click(object sender, EventArgs e)
      {
         lignes.UpdateFromChild(lignesdelete, 4);
         lignes_ClickInButton(null,System.EventArgs.Empty);
      }

      /// <summary>
      /// Action par défaut sur Ligne (lignes)
      /// </summary>
      private void lignes_Click(object sender, EventArgs e)
      {
         // A main-button click keeps the last stored Cmd, so it repeats the most recently chosen
         // dropdown action.
         unexpand(lignes);
         lignes_ClickInButton(null,System.EventArgs.Empty);
      }

      private void gun_ClickInButton(object sender, EventArgs e)
      {
         unexpand(gun);
         // With FormName "doc", this runs "doc_obtention_mesure.mpr #gun 'doc';'".
         do_run(FormName + "_obtention_mesure.mpr " + _gun_name + " '"+FormName+"';'");
      }

      private void piedscash_ClickInButton(object sender, EventArgs e)
      {
         ////////////////////////////////////////////
         /// PIEDS CASH //////////////////////////// 
         ////////////////////////////////////////////

         unexpand(piedscash);
         // Same base command as gun, with a tag appended: Cmd 1 adds '#pieds'; and Cmd 2 adds
         // '#cash';. Other values run nothing.
         switch(piedscash.Cmd)
         {
            case 1:
               // pieds
               do_run(FormName + "_obtention_mesure.mpr " + _gun_name + " '"+FormName+"';'#pieds';");
               break;
            case 2:
               // cash
               do_run(FormName + "_obtention_mesure.mpr " + _gun_name + " '"+FormName+"';'#cash';" );
               break;
         }
      }
      private void pieds_Click(object sender, EventArgs e)
      {
         piedscash.UpdateFromChild(pieds,1);
         piedscash_ClickInButton(null,System.EventArgs.Empty);
      }
      private void cash_Click(object sender, EventArgs e)
      {
         piedscash.UpdateFromChild(cash,2);
         piedscash_ClickInButton(null,System.EventArgs.Empty);
      }

      private void transformer_ClickInButton(object sender, EventArgs e)
      {
         /////////////////////////
         /// TRANSFORMER /////////
         /////////////////////////

         unexpand(transformer);
         // Cmd 1, 2 and 3 append '#transf_up', '#transf_next' and '#transf_down' to the
         // measurement command. set_enabled keeps Cmd on an enabled entry.
         switch(transformer.Cmd)
         {
            case 1:
               // monter d'un cran
               do_run(FormName + "_obtention_mesure.mpr " + _gun_name + " '"+FormName+"';'#transf_up';" );
               break;
            case 2:
               // transformer
               do_run(FormName + "_obtention_mesure.mpr " + _gun_name + " '"+FormName+"';'#transf_next';" );
               break;
            case 3:
               // descendre en arrière
               do_run(FormName + "_obtention_mesure.mpr " + _gun_name + " '"+FormName+"';'#transf_down';");
               break;
         }
      }

      private void transformer_Click(object sender, EventArgs e)
      {
         transformer_ClickInButton(null,System.EventArgs.Empty);
      }
      private void transformerup_Click(object sender, EventArgs e)
      {
         transformer.UpdateFromChild(transformerup, 1);
         transformer_ClickInButton(null,System.EventArgs.Empty);
      }
      private void transformernext_Click(object sender, EventArgs e)
      {
         transformer.UpdateFromChild(transformernext, 2);
         transformer_ClickInButton(null,System.EventArgs.Empty);
      }
      private void transformerdown_Click(object sender, EventArgs e)
      {
         transformer.UpdateFromChild(transformerdown, 3);
         transformer_ClickInButton(null,System.EventArgs.Empty);
      }

      private void annuler_ClickInButton(object sender, EventArgs e)
      {
         ////////////////////////////////////////////////////
         /// C'EST PARTI POUR LES BOUTONS VALIDER/LEAVE /// 
         ////////////////////////////////////////////////////

         unexpand(annuler);
         // Cmd 1 runs FormName_cancel.mpr and Cmd 2 runs FormName_cancel_recopier.mpr. The
         // constructor forces Cmd 1 when ancienne is false.
         switch(annuler.Cmd)
         {
            case 1:
               // Quitter
               do_run(FormName + "_cancel.mpr");
               break;
            case 2:
               // Recopier
               do_run(FormName + "_cancel_recopier.mpr");
               break;
         }
      }
      private void annuler_Click(object sender, EventArgs e)
      {
         annuler_ClickInButton(null,System.EventArgs.Empty);
      }
      private void cancelclose_Click(object sender, EventArgs e)
      {
         annuler.UpdateFromChild(cancelclose, 1);
         annuler_ClickInButton(null,System.EventArgs.Empty);
      }
      private void cancelnoclose_Click(object sender, EventArgs e)
      {
         annuler.UpdateFromChild(cancelnoclose, 2);
         annuler_ClickInButton(null,System.EventArgs.Empty);
      }

      private void valider_ClickInButton(object sender, EventArgs e)
      {
         unexpand(valider);
         // Cmd 1 saves with FormName_save.mpr and Cmd 2 with FormName_save_continuation.mpr.
         // for_compare pins Cmd to 1.
         switch(valider.Cmd)
         {
            case 1:
               // saveclose
               do_run(FormName + "_save.mpr");
               break;
            case 2:
               // saveonly
               do_run(FormName + "_save_continuation.mpr");
               break;
         }
      }
      private void valider_Click(object sender, EventArgs e)
      {
         valider_ClickInButton(null,System.EventArgs.Empty);
      }
      private void saveclose_Click(object sender, EventArgs e)
      {
         valider.UpdateFromChild(saveclose, 1);
         valider_ClickInButton(null,System.EventArgs.Empty);
      }
      private void saveonly_Click(object sender, EventArgs e)
      {
         valider.UpdateFromChild(saveonly, 2);
         valider_ClickInButton(null,System.EventArgs.Empty);
      }

      private void updown_ClickInButton(object sender, EventArgs e)
      {
         unexpand(updown);
         // InitializeComponent sets updown.Cmd to 2, so before any choice the main click runs
         // "doc_edit.mpr;'down';" for FormName "doc".
         switch(updown.Cmd)
         {
            case 1:
               do_run(FormName+"_edit.mpr;'up';");
               break;
            case 2:
               do_run(FormName+"_edit.mpr;'down';");
               break;
         }
      }
      private void up_Click(object sender, EventArgs e)
      {
         updown.UpdateFromChild(up, 1);
         updown_ClickInButton(null,System.EventArgs.Empty);
      }
      private void down_Click(object sender, EventArgs e)
      {
         updown.UpdateFromChild(down, 2);
         updown_ClickInButton(null,System.EventArgs.Empty);
      }

      private void updown_Click(object sender, EventArgs e)
      {
         ////////////////////////
         /// UPDOWN /////////////
         ////////////////////////

         unexpand(updown);
         updown_ClickInButton(null,System.EventArgs.Empty);
      }

      private void boutons_doc_Resize(object sender, EventArgs e)
      {
         //////////////////////////////
         /// PLACEMENT DES BOUTONS ////
         //////////////////////////////

         int l = PreResize(lignes);
         int x = 0;
         lignes.Left = 0;
         x += l;
         if (gun != null)
		   {
            gun.Left = x;
            x += l;
         }
         piedscash.Left = x;
         x += l;
         transformer.Left = x;
         x += l;
         if (updown != null)
         {
            updown.Left = x;
            x += l;
         }
         if (annuler != null)
         {
            annuler.Left = x;
            x += l;
         }
         if (valider != null)
         {
            valider.Left = x;
         }
      }

      /// <summary>
      /// Expects updown still present. The handlers are detached and the sub-items cleared before
      /// disposal, and the null left behind makes Resize skip its slot.
      /// </summary>
      public void updown_no_up_down()
      {
         up.Click -= new System.EventHandler(this.up_Click);
         down.Click -= new System.EventHandler(this.down_Click);
         updown.SubItems.Clear();
         updown.ShowSubItems = false;
         updown.Click -= new System.EventHandler(this.updown_Click);
         Controls.Remove(updown);
         updown.Dispose();
         updown = null;
      }

      public void reopen_config(string journal)
      {
         // save_config runs while compl_nom still holds the previous journal; open_config runs
         // after it holds the new one.
         save_config();
         compl_nom = journal;
         open_config();
      }

      public void set_enabled(Boolean transfEnabled1, Boolean transfEnabled2, Boolean transfEnabled3, Boolean paiemEnabled)
      {
         // When all three flags are false, only the parent is disabled and the sub-items keep
         // their previous Enabled state.
         if (!transfEnabled1 & !transfEnabled2 & !transfEnabled3)
         {
            transformer.Enabled = false;
         }
         else
         {
            transformer.Enabled = true;
            transformerup.Enabled = transfEnabled1;
            transformernext.Enabled = transfEnabled2;
            transformerdown.Enabled = transfEnabled3;
            // If the stored Cmd points at a disabled entry, it moves to an enabled one. Up falls
            // back to next, then down; next and down fall back to up first. For example, Cmd 1
            // with flags (false,false,true) becomes 3.
            if (transformer.Cmd == 1 && !transfEnabled1)
            {
               // cmd de up et up est désactivé
               if (transfEnabled2)
               {
                  transformer.UpdateFromChild(transformernext, 2);
               }
               else
               {
                  transformer.UpdateFromChild(transformerdown, 3);
               }
            }
            else if (transformer.Cmd == 2 && !transfEnabled2)
            {
               // cmd de next et next est désactivé
               if (transfEnabled1)
               {
                  transformer.UpdateFromChild(transformerup, 1);
               }
               else
               {
                  transformer.UpdateFromChild(transformerdown, 3);
               }
            }
            else if (transformer.Cmd == 3 && !transfEnabled3)
            {
               // cmd de down et down est désactivé
               if (transfEnabled1)
               {
                  transformer.UpdateFromChild(transformerup, 1);
               }
               else
               {
                  transformer.UpdateFromChild(transformernext, 2);
               }
            }
         }
         // Disabling cash moves piedscash from Cmd 2 back to pieds, so a main click never runs the
         // disabled cash action.
         cash.Enabled = paiemEnabled;
         if (!paiemEnabled)
         {
            if (piedscash.Cmd == 2)
            {
               piedscash.UpdateFromChild(pieds, 1);
            }
         }
      }

      public void replace_validate_by_unlock()
      {
         valider.Enabled = true;
         valider.ShowSubItems = false;
         valider.Image = global::Dialogs2.Resources2.unlock32;
         // Swapping the handler makes a main click on valider run FormName_unlock.mpr instead of a
         // save. The dropdown is hidden, so no save entry can be picked.
         valider.ClickInButton -= new MercatorButtonX.ClickInButtonHandler(valider_Click);
         valider.ClickInButton += new MercatorButtonX.ClickInButtonHandler(lignes_pas_modifiable_ClickInButton);
         valider.Text0 = _Divers.Iif_langue(Langue,"Pour pouvoir modifier les lignes, il faut d'abord verrouiller les grandeurs réelles.","Before modifying lines, it is necessary to lock real measures.","Um Zeilen ändern zu können, muss man zunächst die wirklichen Größen sperren.");
      }

      private void lignes_pas_modifiable_ClickInButton(System.Object sender, System.EventArgs e)
      {
        do_run(FormName + "_unlock.mpr");
      }

      public void from_action()
      {
        annuler.Visible = false;
        valider.Visible = false;
        // The width covers 120 per button plus 10 between buttons. For example, n_buttonx going
        // from 6 to 4 gives 4*120+3*10=510. annuler and valider stay in the last slots, so hiding
        // them leaves no gap.
        n_buttonx -= 2;
        standard_width = n_buttonx * 120 + (n_buttonx - 1) * 10;
        boutons_doc_Resize(null, null);
      }

      // formatage compare
      public void for_compare()
      {
        // piedscash and transformer are hidden but still keep their Resize slots.
        piedscash.Visible = false;
        transformer.Visible = false;
        // Pins both buttons to their close actions and clears the dropdowns so no other mode can
        // be chosen. The Text0 Replace swaps the continue wording for save-and-leave wording and
        // changes nothing if that wording is absent.
        annuler.UpdateFromChild(cancelclose, 1);
        annuler.ShowSubItems = false;
        annuler.SubItems.Clear();
        valider.UpdateFromChild(saveclose, 1);
        valider.ShowSubItems = false;
        valider.SubItems.Clear();
        valider.Text0 = valider.Text0.Replace(_Divers.Iif_langue(Langue,"Continue","Fortfahren","Continuer"),_Divers.Iif_langue(Langue,"Mémoriser et quitter","Save and leave","Speichern und beenden"));
        valider.Image = global::Dialogs2.Resources2.savecompare32;
      }

      protected override void Dispose( bool disposing )
      {
         // components is disposed only on an explicit Dispose, not from a finalizer.
         if (disposing)
         {
            if(components != null)
            {
               components.Dispose( );
            }
         }
         base.Dispose( disposing );
      }

      /// <summary>
      /// Main buttons subscribe ClickInButton and sub-items subscribe Click. Each button carries
      /// Text0/Text, TextE and TextN variants, and the initial Locations step by 126 from 0 to 757.
      /// updown starts with Cmd 2, and gun has no sub-items.
      /// </summary>
      private void InitializeComponent() {
         this.lignes = new RennoRio.ButtonsForVfp.MercatorButtonX();
         this.lignesadd = new RennoRio.ButtonsForVfp.TorlevikButtonItem();
         this.lignesinsert = new RennoRio.ButtonsForVfp.TorlevikButtonItem();
         this.lignesremove = new RennoRio.ButtonsForVfp.TorlevikButtonItem();
         this.lignesdelete = new RennoRio.ButtonsForVfp.TorlevikButtonItem();
         this.piedscash = new RennoRio.ButtonsForVfp.MercatorButtonX();
         this.pieds = new RennoRio.ButtonsForVfp.TorlevikButtonItem();
         this.cash = new RennoRio.ButtonsForVfp.TorlevikButtonItem();
         this.annuler = new RennoRio.ButtonsForVfp.MercatorButtonX();
         this.cancelclose = new RennoRio.ButtonsForVfp.TorlevikButtonItem();
         this.cancelnoclose = new RennoRio.ButtonsForVfp.TorlevikButtonItem();
         this.valider = new RennoRio.ButtonsForVfp.MercatorButtonX();
         this.saveclose = new RennoRio.ButtonsForVfp.TorlevikButtonItem();
         this.saveonly = new RennoRio.ButtonsForVfp.TorlevikButtonItem();
         this.transformer = new RennoRio.ButtonsForVfp.MercatorButtonX();
         this.transformerup = new RennoRio.ButtonsForVfp.TorlevikButtonItem();
         this.transformernext = new RennoRio.ButtonsForVfp.TorlevikButtonItem();
         this.transformerdown = new RennoRio.ButtonsForVfp.TorlevikButtonItem();
         this.gun = new RennoRio.ButtonsForVfp.MercatorButtonX();
         this.updown = new RennoRio.ButtonsForVfp.MercatorButtonX();
         this.up = new RennoRio.ButtonsForVfp.TorlevikButtonItem();
         this.down = new RennoRio.ButtonsForVfp.TorlevikButtonItem();
         this.SuspendLayout();
         // 
         // lignes
         // 
         this.lignes.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
         this.lignes.BackColor = System.Drawing.Color.Transparent;
         this.lignes.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
         this.lignes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.lignes.Image = global::Dialogs2.Resources2.wadd32;
         this.lignes.Location = new System.Drawing.Point(0, 0);
         this.lignes.Name = "lignes";
         this.lignes.Size = new System.Drawing.Size(120, 48);
         this.lignes.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.lignesadd,
            this.lignesinsert,
            this.lignesremove,
            this.lignesdelete});
         this.lignes.SubItemsExpandWidth = 16;
         this.lignes.TabIndex = 0;
         this.lignes.Text = "Ligne";
         this.lignes.Text0 = "Ligne";
         this.lignes.TextE = "Line";
         this.lignes.TextN = "Zeile";
         this.lignes.ClickInButton += new RennoRio.ButtonsForVfp.MercatorButtonX.ClickInButtonHandler(this.lignes_Click);
         // 
         // lignesadd
         // 
         this.lignesadd.GlobalItem = false;
         this.lignesadd.Image = global::Dialogs2.Resources2.wadd16;
         this.lignesadd.Image32 = global::Dialogs2.Resources2.wadd32;
         this.lignesadd.Name = "lignesadd";
         this.lignesadd.Text = "Ligne";
         this.lignesadd.TextE = "Line";
         this.lignesadd.TextN = "Zeile";
         this.lignesadd.Click += new System.EventHandler(this.lignesadd_Click);
         // 
         // lignesinsert
         // 
         this.lignesinsert.GlobalItem = false;
         this.lignesinsert.Image = global::Dialogs2.Resources2.wins16;
         this.lignesinsert.Image32 = global::Dialogs2.Resources2.wins32;
         this.lignesinsert.Name = "lignesinsert";
         this.lignesinsert.Text = "Insertion";
         this.lignesinsert.TextE = "Insertion";
         this.lignesinsert.TextN = "Einfügung";
         this.lignesinsert.Click += new System.EventHandler(this.lignesinsert_Click);
         // 
         // lignesremove
         // 
         this.lignesremove.GlobalItem = false;
         this.lignesremove.Image = global::Dialogs2.Resources2.wrem16;
         this.lignesremove.Image32 = global::Dialogs2.Resources2.wrem32;
         this.lignesremove.Name = "lignesremove";
         this.lignesremove.Text = "RaZ";
         this.lignesremove.TextE = "Unset";
         this.lignesremove.TextN = "Leer";
         this.lignesremove.Click += new System.EventHandler(this.lignesremove_Click);
         // 
         // lignesdelete
         // 
         this.lignesdelete.GlobalItem = false;
         this.lignesdelete.Image = global::Dialogs2.Resources2.wdel16;
         this.lignesdelete.Image32 = global::Dialogs2.Resources2.wdel32;
         this.lignesdelete.Name = "lignesdelete";
         this.lignesdelete.Text = "Supprimer";
         this.lignesdelete.TextE = "Delete";
         this.lignesdelete.TextN = "Löschen";
         this.lignesdelete.Click += new System.EventHandler(this.lignesdelete_Click);
         // 
         // piedscash
         // 
         this.piedscash.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
         this.piedscash.BackColor = System.Drawing.Color.Transparent;
         this.piedscash.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
         this.piedscash.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.piedscash.Image = global::Dialogs2.Resources2.pieds32;
         this.piedscash.Location = new System.Drawing.Point(253, 0);
         this.piedscash.Name = "piedscash";
         this.piedscash.Size = new System.Drawing.Size(120, 48);
         this.piedscash.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.pieds,
            this.cash});
         this.piedscash.SubItemsExpandWidth = 16;
         this.piedscash.TabIndex = 2;
         this.piedscash.Text = "Pieds";
         this.piedscash.Text0 = "Pieds";
         this.piedscash.TextE = "Feet";
         this.piedscash.TextN = "Fußstück";
         this.piedscash.ClickInButton += new RennoRio.ButtonsForVfp.MercatorButtonX.ClickInButtonHandler(this.piedscash_ClickInButton);
         // 
         // pieds
         // 
         this.pieds.GlobalItem = false;
         this.pieds.Image = global::Dialogs2.Resources2.pieds16;
         this.pieds.Image32 = global::Dialogs2.Resources2.pieds32;
         this.pieds.Name = "pieds";
         this.pieds.Text = "Pieds";
         this.pieds.TextE = "Feet";
         this.pieds.TextN = "Fußstück";
         this.pieds.Click += new System.EventHandler(this.pieds_Click);
         // 
         // cash
         // 
         this.cash.GlobalItem = false;
         this.cash.Image = global::Dialogs2.Resources2.cash16;
         this.cash.Image32 = global::Dialogs2.Resources2.cash32;
         this.cash.Name = "cash";
         this.cash.Text = "Recouper";
         this.cash.TextE = "Square";
         this.cash.TextN = "Schneiden";
         this.cash.Click += new System.EventHandler(this.cash_Click);
         // 
         // annuler
         // 
         this.annuler.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
         this.annuler.BackColor = System.Drawing.Color.Transparent;
         this.annuler.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
         this.annuler.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.annuler.Image = global::Dialogs2.Resources2.cancelclose32;
         this.annuler.Location = new System.Drawing.Point(631, 0);
         this.annuler.Name = "annuler";
         this.annuler.Size = new System.Drawing.Size(120, 48);
         this.annuler.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.cancelclose,
            this.cancelnoclose});
         this.annuler.SubItemsExpandWidth = 16;
         this.annuler.TabIndex = 5;
         this.annuler.Text = "Quitter";
         this.annuler.Text0 = "Quitter";
         this.annuler.TextE = "Leave";
         this.annuler.TextN = "Verlassen";
         this.annuler.ClickInButton += new RennoRio.ButtonsForVfp.MercatorButtonX.ClickInButtonHandler(this.annuler_Click);
         // 
         // cancelclose
         // 
         this.cancelclose.GlobalItem = false;
         this.cancelclose.Image = global::Dialogs2.Resources2.cancelclose16;
         this.cancelclose.Image32 = global::Dialogs2.Resources2.cancelclose32;
         this.cancelclose.Name = "cancelclose";
         this.cancelclose.Text = "Quitter";
         this.cancelclose.TextE = "Leave";
         this.cancelclose.TextN = "Verlassen";
         this.cancelclose.Click += new System.EventHandler(this.cancelclose_Click);
         // 
         // cancelnoclose
         // 
         this.cancelnoclose.GlobalItem = false;
         this.cancelnoclose.Image = global::Dialogs2.Resources2.cancelnoclose16;
         this.cancelnoclose.Image32 = global::Dialogs2.Resources2.cancelnoclose32;
         this.cancelnoclose.Name = "cancelnoclose";
         this.cancelnoclose.Text = "Annuler";
         this.cancelnoclose.TextE = "Cancel";
         this.cancelnoclose.TextN = "Rücktritt";
         this.cancelnoclose.Click += new System.EventHandler(this.cancelnoclose_Click);
         // 
         // valider
         // 
         this.valider.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
         this.valider.BackColor = System.Drawing.Color.Transparent;
         this.valider.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
         this.valider.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.valider.Image = global::Dialogs2.Resources2.saveclose32;
         this.valider.Location = new System.Drawing.Point(757, 0);
         this.valider.Name = "valider";
         this.valider.Size = new System.Drawing.Size(120, 48);
         this.valider.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.saveclose,
            this.saveonly});
         this.valider.SubItemsExpandWidth = 16;
         this.valider.TabIndex = 6;
         this.valider.Text = "Mémoriser";
         this.valider.Text0 = "Mémoriser";
         this.valider.TextE = "SaveIt";
         this.valider.TextN = "Speichern";
         this.valider.ClickInButton += new RennoRio.ButtonsForVfp.MercatorButtonX.ClickInButtonHandler(this.valider_Click);
         // 
         // saveclose
         // 
         this.saveclose.GlobalItem = false;
         this.saveclose.Image = global::Dialogs2.Resources2.saveclose16;
         this.saveclose.Image32 = global::Dialogs2.Resources2.saveclose32;
         this.saveclose.Name = "saveclose";
         this.saveclose.Text = "Mémoriser";
         this.saveclose.TextE = "SaveIt";
         this.saveclose.TextN = "Speichern";
         this.saveclose.Click += new System.EventHandler(this.saveclose_Click);
         // 
         // saveonly
         // 
         this.saveonly.GlobalItem = false;
         this.saveonly.Image = global::Dialogs2.Resources2.saveonly16;
         this.saveonly.Image32 = global::Dialogs2.Resources2.saveonly32;
         this.saveonly.Name = "saveonly";
         this.saveonly.Text = "Continuer";
         this.saveonly.TextE = "Continue";
         this.saveonly.TextN = "Fortfahren";
         this.saveonly.Click += new System.EventHandler(this.saveonly_Click);
         // 
         // transformer
         // 
         this.transformer.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
         this.transformer.BackColor = System.Drawing.Color.Transparent;
         this.transformer.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
         this.transformer.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.transformer.Image = global::Dialogs2.Resources2.transform_up32;
         this.transformer.Location = new System.Drawing.Point(379, 0);
         this.transformer.Name = "transformer";
         this.transformer.Size = new System.Drawing.Size(120, 48);
         this.transformer.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.transformerup,
            this.transformernext,
            this.transformerdown});
         this.transformer.SubItemsExpandWidth = 16;
         this.transformer.TabIndex = 3;
         this.transformer.Text = "Transformer";
         this.transformer.Text0 = "Transformer";
         this.transformer.TextE = "Transform";
         this.transformer.TextN = "Alt-transformieren";
         this.transformer.ClickInButton += new RennoRio.ButtonsForVfp.MercatorButtonX.ClickInButtonHandler(this.transformer_Click);
         // 
         // transformerup
         // 
         this.transformerup.GlobalItem = false;
         this.transformerup.Image = global::Dialogs2.Resources2.transform_up16;
         this.transformerup.Image32 = global::Dialogs2.Resources2.transform_up32;
         this.transformerup.Name = "transformerup";
         this.transformerup.Text = "Transformer";
         this.transformerup.TextE = "Transform";
         this.transformerup.TextN = "Alt-transformieren";
         this.transformerup.Click += new System.EventHandler(this.transformerup_Click);
         // 
         // transformernext
         // 
         this.transformernext.GlobalItem = false;
         this.transformernext.Image = global::Dialogs2.Resources2.transform_next16;
         this.transformernext.Image32 = global::Dialogs2.Resources2.transform_next32;
         this.transformernext.Name = "transformernext";
         this.transformernext.Text = "Transformer";
         this.transformernext.TextE = "Transform";
         this.transformernext.TextN = "Alt-transformieren";
         this.transformernext.Click += new System.EventHandler(this.transformernext_Click);
         // 
         // transformerdown
         // 
         this.transformerdown.GlobalItem = false;
         this.transformerdown.Image = global::Dialogs2.Resources2.transform_down16;
         this.transformerdown.Image32 = global::Dialogs2.Resources2.transform_down32;
         this.transformerdown.Name = "transformerdown";
         this.transformerdown.Text = "Transformer";
         this.transformerdown.TextE = "Transform";
         this.transformerdown.TextN = "Alt-transformieren";
         this.transformerdown.Click += new System.EventHandler(this.transformerdown_Click);
         // 
         // gun
         // 
         this.gun.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
         this.gun.BackColor = System.Drawing.Color.Transparent;
         this.gun.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
         this.gun.Config = false;
         this.gun.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.gun.Image = global::Dialogs2.Resources2.pda32;
         this.gun.Location = new System.Drawing.Point(127, 0);
         this.gun.Name = "gun";
         this.gun.Size = new System.Drawing.Size(120, 48);
         this.gun.SubItemsExpandWidth = 16;
         this.gun.TabIndex = 1;
         this.gun.Text = "Pistolet 32";
         this.gun.Text0 = "Pistolet 32";
         this.gun.TextE = "Gun 32";
         this.gun.TextN = "Gun 32";
         this.gun.ClickInButton += new RennoRio.ButtonsForVfp.MercatorButtonX.ClickInButtonHandler(this.gun_ClickInButton);
         // 
         // updown
         // 
         this.updown.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
         this.updown.BackColor = System.Drawing.Color.Transparent;
         this.updown.Cmd = 2;
         this.updown.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
         this.updown.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.updown.Image = global::Dialogs2.Resources2.down32;
         this.updown.Location = new System.Drawing.Point(505, 0);
         this.updown.Name = "updown";
         this.updown.Size = new System.Drawing.Size(120, 48);
         this.updown.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.up,
            this.down});
         this.updown.SubItemsExpandWidth = 16;
         this.updown.TabIndex = 4;
         this.updown.Text = "Down";
         this.updown.Text0 = "Down";
         this.updown.TextE = "Down";
         this.updown.TextN = "Hinunter";
         this.updown.ClickInButton += new RennoRio.ButtonsForVfp.MercatorButtonX.ClickInButtonHandler(this.updown_Click);
         // 
         // up
         // 
         this.up.GlobalItem = false;
         this.up.Image = global::Dialogs2.Resources2.up16;
         this.up.Image32 = global::Dialogs2.Resources2.up32;
         this.up.Name = "up";
         this.up.Text = "Up";
         this.up.TextE = "Up";
         this.up.TextN = "Hinauf";
         this.up.Click += new System.EventHandler(this.up_Click);
         // 
         // down
         // 
         this.down.GlobalItem = false;
         this.down.Image = global::Dialogs2.Resources2.down16;
         this.down.Image32 = global::Dialogs2.Resources2.down32;
         this.down.Name = "down";
         this.down.Text = "Down";
         this.down.TextE = "Down";
         this.down.TextN = "Hinunter";
         this.down.Click += new System.EventHandler(this.down_Click);
         // 
         // boutons_doc
         // 
         this.BackgroundImage = global::Dialogs2.Resources2.bleu;
         this.Controls.Add(this.gun);
         this.Controls.Add(this.transformer);
         this.Controls.Add(this.valider);
         this.Controls.Add(this.annuler);
         this.Controls.Add(this.piedscash);
         this.Controls.Add(this.lignes);
         this.Controls.Add(this.updown);
         this.Name = "boutons_doc";
         this.Size = new System.Drawing.Size(889, 48);
         this.Resize += new System.EventHandler(this.boutons_doc_Resize);
         this.ResumeLayout(false);

      }
	}
}

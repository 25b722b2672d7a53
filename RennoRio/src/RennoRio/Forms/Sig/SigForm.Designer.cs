using System.Windows.Forms;
namespace RennoRio.Forms.Sig {
	public partial class SigForm {
		#region Designer
		private void InitializeComponent() {

			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RennoRio.Forms.Sig.SigForm));
			this.BlueTheme = new RennoRio.BoutonsPro.BleuPro();
			this.InfoPicture = new System.Windows.Forms.PictureBox();
			this.FilterButton = new DevComponents.DotNetBar.ButtonX();
			this.valider = new RennoRio.BoutonsPro.ButtonXPro();
			this.ActionItemA = new RennoRio.BoutonsPro.ButtonItemPro();
			this.ActionItemB = new RennoRio.BoutonsPro.ButtonItemPro();
			this.ActionItemM = new RennoRio.BoutonsPro.ButtonItemPro();
			this.ActionItemN = new RennoRio.BoutonsPro.ButtonItemPro();
			this.annuler = new RennoRio.BoutonsPro.ButtonXPro();
			this.ActionItemC = new RennoRio.BoutonsPro.ButtonItemPro();
			this.ActionItemL = new RennoRio.BoutonsPro.ButtonItemPro();
			this.naviguer = new RennoRio.BoutonsPro.ButtonXPro();
			this.ActionItemD = new RennoRio.BoutonsPro.ButtonItemPro();
			this.ActionItemE = new RennoRio.BoutonsPro.ButtonItemPro();
			this.ActionItemF = new RennoRio.BoutonsPro.ButtonItemPro();
			this.ActionItemK = new RennoRio.BoutonsPro.ButtonItemPro();
			this.chercherfiltrer = new RennoRio.BoutonsPro.ButtonXPro();
			this.ActionItemG = new RennoRio.BoutonsPro.ButtonItemPro();
			this.ActionItemH = new RennoRio.BoutonsPro.ButtonItemPro();
			this.ActionItemO = new RennoRio.BoutonsPro.ButtonItemPro();
			this.ActionItemP = new RennoRio.BoutonsPro.ButtonItemPro();
			this.FilterItemA = new RennoRio.BoutonsPro.ButtonItemPro();
			this.FilterItemB = new RennoRio.BoutonsPro.ButtonItemPro();
			this.FilterItemC = new RennoRio.BoutonsPro.ButtonItemPro();
			this.FilterItemD = new RennoRio.BoutonsPro.ButtonItemPro();
			this.FilterItemE = new RennoRio.BoutonsPro.ButtonItemPro();
			this.divers = new RennoRio.BoutonsPro.ButtonXPro();
			this.ActionItemI = new RennoRio.BoutonsPro.ButtonItemPro();
			this.CurrentUserLockItem = new RennoRio.BoutonsPro.ButtonItemPro();
			this.CurrentUserHideItem = new RennoRio.BoutonsPro.ButtonItemPro();
			this.OptionItemA = new RennoRio.BoutonsPro.ButtonItemPro();
			this.OptionItemB = new RennoRio.BoutonsPro.ButtonItemPro();
			this.OptionItemC = new RennoRio.BoutonsPro.ButtonItemPro();
			this.OptionItemD = new RennoRio.BoutonsPro.ButtonItemPro();
			this.OptionItemE = new RennoRio.BoutonsPro.ButtonItemPro();
			this.ActionItemJ = new RennoRio.BoutonsPro.ButtonItemPro();
			this.ActionItemR = new RennoRio.BoutonsPro.ButtonItemPro();
			this.browser = new RennoRio.BoutonsPro.ButtonXPro();
			this.ActionItemQ = new DevComponents.DotNetBar.ButtonItem();
			this.MainTabStrip = new RennoRio._BaseClasses.TabStrip();
			this.ActionButton = new System.Windows.Forms.Button();
			this.SubtitleLabel = new RennoRio._BaseClasses.LabelX();
			this.StatusLabel = new RennoRio._BaseClasses.LabelX();
			this.TitleLabel = new RennoRio._BaseClasses.LabelX();
			this.BlueTheme.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.InfoPicture)).BeginInit();
			((System.Windows.Forms.Control)(this.MainTabStrip)).SuspendLayout();
			this.SuspendLayout();
			// BlueTheme
			this.BlueTheme.Controls.Add(this.InfoPicture);
			this.BlueTheme.Controls.Add(this.FilterButton);
			this.BlueTheme.Controls.Add(this.valider);
			this.BlueTheme.Controls.Add(this.annuler);
			this.BlueTheme.Controls.Add(this.naviguer);
			this.BlueTheme.Controls.Add(this.chercherfiltrer);
			this.BlueTheme.Controls.Add(this.divers);
			this.BlueTheme.Controls.Add(this.browser);
			this.BlueTheme.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.BlueTheme.Location = new System.Drawing.Point(0, 466);
			this.BlueTheme.MaximumSize = new System.Drawing.Size(0, 0);
			this.BlueTheme.MinimumSize = new System.Drawing.Size(0, 0);
			this.BlueTheme.Name = "_entete";
			this.BlueTheme.PrefUserName = null;
			this.BlueTheme.Size = new System.Drawing.Size(784, 58);
			this.BlueTheme.TabIndex = 0;
			this.BlueTheme.Resize += new System.EventHandler(this.CenterControlHorizontally);
			// InfoPicture
			this.InfoPicture.BackColor = System.Drawing.Color.Transparent;
			this.InfoPicture.Image = ((System.Drawing.Image)(resources.GetObject("_pictureBoxNotifiPanel.Image")));
			this.InfoPicture.Location = new System.Drawing.Point(5, 24);
			this.InfoPicture.Name = "_pictureBoxNotifiPanel";
			this.InfoPicture.Size = new System.Drawing.Size(14, 11);
			this.InfoPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.InfoPicture.TabIndex = 7;
			this.InfoPicture.TabStop = false;
			this.InfoPicture.Visible = false;
			// FilterButton
			this.FilterButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.FilterButton.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.FilterButton.BackColor = System.Drawing.Color.Transparent;
			this.FilterButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.FilterButton.Image = global::Dialogs2.Resources2.filtrer16;
			this.FilterButton.Location = new System.Drawing.Point(32736, 16);
			this.FilterButton.Name = "_effacer";
			this.FilterButton.Size = new System.Drawing.Size(131, 29);
			this.FilterButton.TabIndex = 6;
			this.FilterButton.Text = "Filtrer";
			this.FilterButton.Visible = false;
			this.FilterButton.Click += new System.EventHandler(this.OnFilterClick);
			// valider
			this.valider.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.valider.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.valider.Image = global::Dialogs2.Resources2.saveclose32;
			this.valider.Location = new System.Drawing.Point(645, 7);
			this.valider.Name = "valider";
			this.valider.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.ActionItemA,
            this.ActionItemB,
            this.ActionItemM,
            this.ActionItemN});
			this.valider.Size = new System.Drawing.Size(120, 48);
			this.valider.SubItemsExpandWidth = 16;
			this.valider.TabIndex = 5;
			this.valider.Text = "Valider";
			this.valider.TextE = "Valide l\'entrée";
			this.valider.TextN = "Descend l\'onglet principal";
			// ActionItemA
			this.ActionItemA.FlatBackColor = System.Drawing.Color.Empty;
			this.ActionItemA.FlatDisabledBackColor = System.Drawing.Color.Empty;
			this.ActionItemA.GlobalItem = false;
			this.ActionItemA.Image = global::Dialogs2.Resources2.saveclose16;
			this.ActionItemA.Image32 = global::Dialogs2.Resources2.saveclose32;
			this.ActionItemA.Name = "_validerValider";
			this.ActionItemA.Text = "Valider";
			this.ActionItemA.TextE = "Valide l\'entrée";
			this.ActionItemA.TextN = "Descend l\'onglet principal";
			this.ActionItemA.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnSaveCloseClick);
			// ActionItemB
			this.ActionItemB.FlatBackColor = System.Drawing.Color.Empty;
			this.ActionItemB.FlatDisabledBackColor = System.Drawing.Color.Empty;
			this.ActionItemB.GlobalItem = false;
			this.ActionItemB.Image = global::Dialogs2.Resources2.savenew16;
			this.ActionItemB.Image32 = global::Dialogs2.Resources2.savenew32;
			this.ActionItemB.Name = "_validerApplyClose";
			this.ActionItemB.Text = "Valider et nouvelle entrée";
			this.ActionItemB.TextE = "Valide l\'entrée et redonne le focus à l\'onglet principal";
			this.ActionItemB.TextN = "Valide l\'entrée et redonne le focus à l\'onglet principal";
			this.ActionItemB.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnSaveNewClick);
			// ActionItemM
			this.ActionItemM.FlatBackColor = System.Drawing.Color.Empty;
			this.ActionItemM.FlatDisabledBackColor = System.Drawing.Color.Empty;
			this.ActionItemM.GlobalItem = false;
			this.ActionItemM.Image = global::Dialogs2.Resources2.savedupl16;
			this.ActionItemM.Image32 = global::Dialogs2.Resources2.savedupl32;
			this.ActionItemM.Name = "_validerApply";
			this.ActionItemM.Text = "Valider et dupliquer";
			this.ActionItemM.TextE = "Valide l\'entrée et duplique l\'entrée";
			this.ActionItemM.TextN = "Valide l\'entrée et duplique l\'entrée";
			this.ActionItemM.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnSaveDuplicateClick);
			// ActionItemN
			this.ActionItemN.FlatBackColor = System.Drawing.Color.Empty;
			this.ActionItemN.FlatDisabledBackColor = System.Drawing.Color.Empty;
			this.ActionItemN.GlobalItem = false;
			this.ActionItemN.Image = global::Dialogs2.Resources2.saveonly16;
			this.ActionItemN.Image32 = global::Dialogs2.Resources2.saveonly32;
			this.ActionItemN.Name = "_validerDuplicate";
			this.ActionItemN.Text = "Valider";
			this.ActionItemN.TextE = "Valide";
			this.ActionItemN.TextN = "Valide";
			this.ActionItemN.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnSaveOnlyClick);
			// annuler
			this.annuler.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.annuler.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.annuler.Image = global::Dialogs2.Resources2.cancelclose32;
			this.annuler.Location = new System.Drawing.Point(518, 7);
			this.annuler.Name = "annuler";
			this.annuler.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.ActionItemC,
            this.ActionItemL});
			this.annuler.Size = new System.Drawing.Size(120, 48);
			this.annuler.SubItemsExpandWidth = 16;
			this.annuler.TabIndex = 4;
			this.annuler.Text = "Annuler";
			this.annuler.TextE = "Annule toutes vos modifications et duplique l\'entrée";
			this.annuler.TextN = "Annule les modifications, descend l\'onglet principal";
			// ActionItemC
			this.ActionItemC.FlatBackColor = System.Drawing.Color.Empty;
			this.ActionItemC.FlatDisabledBackColor = System.Drawing.Color.Empty;
			this.ActionItemC.GlobalItem = false;
			this.ActionItemC.Image = global::Dialogs2.Resources2.cancelclose16;
			this.ActionItemC.Image32 = global::Dialogs2.Resources2.cancelclose32;
			this.ActionItemC.Name = "_annulerCancel";
			this.ActionItemC.Text = "Annuler";
			this.ActionItemC.TextE = "Annule toutes vos modifications et ferme l\'entrée";
			this.ActionItemC.TextN = "Annule les modifications, descend l\'onglet principal";
			this.ActionItemC.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnCancelCloseClick);
			// ActionItemL
			this.ActionItemL.FlatBackColor = System.Drawing.Color.Empty;
			this.ActionItemL.FlatDisabledBackColor = System.Drawing.Color.Empty;
			this.ActionItemL.GlobalItem = false;
			this.ActionItemL.Image = global::Dialogs2.Resources2.cancelnoclose16;
			this.ActionItemL.Image32 = global::Dialogs2.Resources2.cancelnoclose32;
			this.ActionItemL.Name = "_annulerAnnuler";
			this.ActionItemL.Text = "Annuler et Dupliquer";
			this.ActionItemL.TextE = "Annule toutes vos modifications et duplique l\'entrée";
			this.ActionItemL.TextN = "Annule les modifications, descend l\'onglet principal";
			this.ActionItemL.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnCancelNoCloseClick);
			// naviguer
			this.naviguer.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.naviguer.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.naviguer.Image = global::Dialogs2.Resources2.go_top32;
			this.naviguer.Location = new System.Drawing.Point(391, 7);
			this.naviguer.Name = "naviguer";
			this.naviguer.Naviguer = true;
			this.naviguer.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.ActionItemD,
            this.ActionItemE,
            this.ActionItemF,
            this.ActionItemK});
			this.naviguer.Size = new System.Drawing.Size(120, 48);
			this.naviguer.SubItemsExpandWidth = 16;
			this.naviguer.TabIndex = 3;
			this.naviguer.Text = "Naviguer";
			this.naviguer.TextE = "Constat suivant";
			this.naviguer.TextN = "Constat suivant";
			// ActionItemD
			this.ActionItemD.FlatBackColor = System.Drawing.Color.Empty;
			this.ActionItemD.FlatDisabledBackColor = System.Drawing.Color.Empty;
			this.ActionItemD.GlobalItem = false;
			this.ActionItemD.Image = global::Dialogs2.Resources2.go_top16;
			this.ActionItemD.Image32 = global::Dialogs2.Resources2.go_top32;
			this.ActionItemD.Name = "_naviguerBegin";
			this.ActionItemD.Text = "Naviguer";
			this.ActionItemD.TextE = "Début";
			this.ActionItemD.TextN = "Début";
			this.ActionItemD.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.NavigateToTop);
			// ActionItemE
			this.ActionItemE.FlatBackColor = System.Drawing.Color.Empty;
			this.ActionItemE.FlatDisabledBackColor = System.Drawing.Color.Empty;
			this.ActionItemE.GlobalItem = false;
			this.ActionItemE.Image = global::Dialogs2.Resources2.go_prev16;
			this.ActionItemE.Image32 = global::Dialogs2.Resources2.go_prev32;
			this.ActionItemE.Name = "_naviguerPrev";
			this.ActionItemE.Text = "Précédent";
			this.ActionItemE.TextE = "Constat précédent";
			this.ActionItemE.TextN = "Constat précédent";
			this.ActionItemE.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.NavigateToPrevious);
			// ActionItemF
			this.ActionItemF.FlatBackColor = System.Drawing.Color.Empty;
			this.ActionItemF.FlatDisabledBackColor = System.Drawing.Color.Empty;
			this.ActionItemF.GlobalItem = false;
			this.ActionItemF.Image = global::Dialogs2.Resources2.go_next16;
			this.ActionItemF.Image32 = global::Dialogs2.Resources2.go_next32;
			this.ActionItemF.Name = "_naviguerNext";
			this.ActionItemF.Text = "Suivant";
			this.ActionItemF.TextE = "Constat suivant";
			this.ActionItemF.TextN = "Constat suivant";
			this.ActionItemF.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.NavigateToNext);
			// ActionItemK
			this.ActionItemK.FlatBackColor = System.Drawing.Color.Empty;
			this.ActionItemK.FlatDisabledBackColor = System.Drawing.Color.Empty;
			this.ActionItemK.GlobalItem = false;
			this.ActionItemK.Image = global::Dialogs2.Resources2.go_bottom16;
			this.ActionItemK.Image32 = global::Dialogs2.Resources2.go_bottom32;
			this.ActionItemK.Name = "_naviguerEnd";
			this.ActionItemK.Text = "Fin";
			this.ActionItemK.TextE = "Fin";
			this.ActionItemK.TextN = "Fin";
			this.ActionItemK.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnNavigateBottomClick);
			// chercherfiltrer
			this.chercherfiltrer.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.chercherfiltrer.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chercherfiltrer.Image = global::Dialogs2.Resources2.chercher32;
			this.chercherfiltrer.Location = new System.Drawing.Point(264, 7);
			this.chercherfiltrer.Name = "datafilter";
			this.chercherfiltrer.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.ActionItemG,
            this.ActionItemH});
			this.chercherfiltrer.Size = new System.Drawing.Size(120, 48);
			this.chercherfiltrer.SubItemsExpandWidth = 16;
			this.chercherfiltrer.TabIndex = 2;
			this.chercherfiltrer.Text = "EN COURS \"NOM FICHIER\"";
			this.chercherfiltrer.TextE = "Ce bouton indique si le tableau/onglet en cours est filtré, en appuyant dessus vo" +
    "us aller accéder à la liste des constats et proposera de filtrer selon les crit" +
    "ères de votre choix";
			this.chercherfiltrer.TextN = "Ce bouton indique si le tableau/onglet en cours est filtré, ACTUELLEMENT PAS FIL" +
    "TRÉ";
			this.chercherfiltrer.PopupShowing += new System.EventHandler(this.UpdateEnabledFromRow);
			// ActionItemG
			this.ActionItemG.FlatBackColor = System.Drawing.Color.Empty;
			this.ActionItemG.FlatDisabledBackColor = System.Drawing.Color.Empty;
			this.ActionItemG.GlobalItem = false;
			this.ActionItemG.Image = global::Dialogs2.Resources2.chercher16;
			this.ActionItemG.Image32 = global::Dialogs2.Resources2.chercher32;
			this.ActionItemG.Name = "_datafilterCherche";
			this.ActionItemG.Text = "EN COURS \"NOM FICHIER\"";
			this.ActionItemG.TextE = "Ce bouton indique si le tableau/onglet en cours est filtré, en appuyant dessus vo" +
    "us aller accéder à la liste des constats et proposera de filtrer selon les crit" +
    "ères de votre choix";
			this.ActionItemG.TextN = "Ce bouton indique si le tableau/onglet en cours est filtré, ACTUELLEMENT PAS FIL" +
    "TRÉ";
			this.ActionItemG.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnFindClick);
			// ActionItemH
			this.ActionItemH.FlatBackColor = System.Drawing.Color.Empty;
			this.ActionItemH.FlatDisabledBackColor = System.Drawing.Color.Empty;
			this.ActionItemH.GlobalItem = false;
			this.ActionItemH.Image = global::Dialogs2.Resources2.filtrer16;
			this.ActionItemH.Image32 = global::Dialogs2.Resources2.filtrer32;
			this.ActionItemH.Name = "_datafilterFiltrers";
			this.ActionItemH.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.ActionItemO,
            this.ActionItemP,
            this.FilterItemA,
            this.FilterItemB,
            this.FilterItemC,
            this.FilterItemD,
            this.FilterItemE});
			this.ActionItemH.Text = "Filtrer";
			this.ActionItemH.TextE = "filtrer";
			this.ActionItemH.TextN = "filtrer";
			this.ActionItemH.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnFilterNoneClick);
			// ActionItemO
			this.ActionItemO.FlatBackColor = System.Drawing.Color.Empty;
			this.ActionItemO.FlatDisabledBackColor = System.Drawing.Color.Empty;
			this.ActionItemO.Image = global::Dialogs2.Resources2.filtrercurrent16;
			this.ActionItemO.Image32 = null;
			this.ActionItemO.Name = "_datafilterCurrent";
			this.ActionItemO.Text = "Sans filtre, juste cet onglet";
			this.ActionItemO.TextE = "Sans filtre, cet onglet juste";
			this.ActionItemO.TextN = "Sans filtre, cet onglet juste";
			this.ActionItemO.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnFilterByLetterClick);
			// ActionItemP
			this.ActionItemP.FlatBackColor = System.Drawing.Color.Empty;
			this.ActionItemP.FlatDisabledBackColor = System.Drawing.Color.Empty;
			this.ActionItemP.Image = global::Dialogs2.Resources2.filtrerexpr16;
			this.ActionItemP.Image32 = null;
			this.ActionItemP.Name = "_datafilterExpr";
			this.ActionItemP.Text = "Saisir expression";
			this.ActionItemP.TextE = "saisie d\'expression ";
			this.ActionItemP.TextN = "saisie d\'expression ";
			this.ActionItemP.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnFilterResetClick);
			// FilterItemA
			this.FilterItemA.BeginGroup = true;
			this.FilterItemA.Enabled = false;
			this.FilterItemA.FlatBackColor = System.Drawing.Color.Empty;
			this.FilterItemA.FlatDisabledBackColor = System.Drawing.Color.Empty;
			this.FilterItemA.Image32 = null;
			this.FilterItemA.Name = "_datafilterNewTap";
			this.FilterItemA.Text = "Nouveau tapis";
			this.FilterItemA.TextE = "Nouveau tapis (non encore implement";
			this.FilterItemA.TextN = "Nouveau tapis (non encore implement" +
    "é)";
			this.FilterItemA.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnFilterExpressionClick);
			// FilterItemB
			this.FilterItemB.Enabled = false;
			this.FilterItemB.FlatBackColor = System.Drawing.Color.Empty;
			this.FilterItemB.FlatDisabledBackColor = System.Drawing.Color.Empty;
			this.FilterItemB.Image32 = null;
			this.FilterItemB.Name = "_datafilterNewEng";
			this.FilterItemB.Text = "Nouveau engin";
			this.FilterItemB.TextE = "Nouvel engin (non encore implementé)";
			this.FilterItemB.TextN = "Nouvel engin (non encore implementé" +
    ")";
			this.FilterItemB.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnFilterAndClick);
			// FilterItemC
			this.FilterItemC.Enabled = false;
			this.FilterItemC.FlatBackColor = System.Drawing.Color.Empty;
			this.FilterItemC.FlatDisabledBackColor = System.Drawing.Color.Empty;
			this.FilterItemC.Image32 = null;
			this.FilterItemC.Name = "_datafilterNewBrush";
			this.FilterItemC.Text = "Nouvelle brosse";
			this.FilterItemC.TextE = "Nouvelle brosse (non encore implémen" +
    "tée)";
			this.FilterItemC.TextN = "Nouvelle brosse (non encore implémen" +
    "tée)";
			this.FilterItemC.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnFilterOrClick);
			// FilterItemD
			this.FilterItemD.Enabled = false;
			this.FilterItemD.FlatBackColor = System.Drawing.Color.Empty;
			this.FilterItemD.FlatDisabledBackColor = System.Drawing.Color.Empty;
			this.FilterItemD.Image32 = null;
			this.FilterItemD.Name = "_datafilterNewNote";
			this.FilterItemD.Text = "Nouvelle note";
			this.FilterItemD.TextE = "Nouvelle note";
			this.FilterItemD.TextN = "Nouvelle note";
			this.FilterItemD.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnFilterAndNotClick);
			// FilterItemE
			this.FilterItemE.BeginGroup = true;
			this.FilterItemE.Enabled = false;
			this.FilterItemE.FlatBackColor = System.Drawing.Color.Empty;
			this.FilterItemE.FlatDisabledBackColor = System.Drawing.Color.Empty;
			this.FilterItemE.Image = global::Dialogs2.Resources2.filtrerclear16;
			this.FilterItemE.Image32 = null;
			this.FilterItemE.Name = "_datafilterMath";
			this.FilterItemE.Text = "Template";
			this.FilterItemE.TextE = "Template : ";
			this.FilterItemE.TextN = "Template : ";
			this.FilterItemE.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnFilterClearClick);
			// divers
			this.divers.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.divers.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.divers.Image = global::Dialogs2.Resources2.document32;
			this.divers.Location = new System.Drawing.Point(138, 7);
			this.divers.Name = "divers";
			this.divers.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.ActionItemI,
            this.CurrentUserLockItem,
            this.CurrentUserHideItem,
            this.OptionItemA,
            this.OptionItemB,
            this.OptionItemC,
            this.OptionItemD,
            this.OptionItemE,
            this.ActionItemJ,
            this.ActionItemR});
			this.divers.Size = new System.Drawing.Size(120, 48);
			this.divers.SubItemsExpandWidth = 16;
			this.divers.TabIndex = 1;
			this.divers.Text = "Divers";
			this.divers.TextE = "Divers";
			this.divers.TextN = "ndivers";
			// ActionItemI
			this.ActionItemI.FlatBackColor = System.Drawing.Color.Empty;
			this.ActionItemI.FlatDisabledBackColor = System.Drawing.Color.Empty;
			this.ActionItemI.GlobalItem = false;
			this.ActionItemI.Image = global::Dialogs2.Resources2.document16;
			this.ActionItemI.Image32 = global::Dialogs2.Resources2.document32;
			this.ActionItemI.Name = "_diversHtml";
			this.ActionItemI.Text = "Divers";
			this.ActionItemI.TextE = "Divers";
			this.ActionItemI.TextN = "ndivers";
			this.ActionItemI.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnDocumentClick);
			// CurrentUserLockItem
			this.CurrentUserLockItem.FlatBackColor = System.Drawing.Color.Empty;
			this.CurrentUserLockItem.FlatDisabledBackColor = System.Drawing.Color.Empty;
			this.CurrentUserLockItem.GlobalItem = false;
			this.CurrentUserLockItem.Image = global::Dialogs2.Resources2.export16;
			this.CurrentUserLockItem.Image32 = global::Dialogs2.Resources2.export32;
			this.CurrentUserLockItem.Name = "_diversExp";
			this.CurrentUserLockItem.Text = "Exporter";
			this.CurrentUserLockItem.TextE = "Exporter le fichier au format Excel";
			this.CurrentUserLockItem.TextN = "Exporter";
			this.CurrentUserLockItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnExportClick);
			// CurrentUserHideItem
			this.CurrentUserHideItem.FlatBackColor = System.Drawing.Color.Empty;
			this.CurrentUserHideItem.FlatDisabledBackColor = System.Drawing.Color.Empty;
			this.CurrentUserHideItem.GlobalItem = false;
			this.CurrentUserHideItem.Image = global::Dialogs2.Resources2.import16;
			this.CurrentUserHideItem.Image32 = global::Dialogs2.Resources2.import32;
			this.CurrentUserHideItem.Name = "_diversImp";
			this.CurrentUserHideItem.Text = "Importer";
			this.CurrentUserHideItem.TextE = "Importé un fichier Excel";
			this.CurrentUserHideItem.TextN = "Importé";
			this.CurrentUserHideItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnImportClick);
			// OptionItemA
			this.OptionItemA.FlatBackColor = System.Drawing.Color.Empty;
			this.OptionItemA.FlatDisabledBackColor = System.Drawing.Color.Empty;
			this.OptionItemA.GlobalItem = false;
			this.OptionItemA.Image = global::Dialogs2.Resources2.outlookcontact16;
			this.OptionItemA.Image32 = global::Dialogs2.Resources2.outlookcontact32;
			this.OptionItemA.Name = "_diversContact";
			this.OptionItemA.Text = "Contact";
			this.OptionItemA.TextE = "Contact";
			this.OptionItemA.TextN = "Contact";
			this.OptionItemA.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnOutlookContactClick);
			// OptionItemB
			this.OptionItemB.FlatBackColor = System.Drawing.Color.Empty;
			this.OptionItemB.FlatDisabledBackColor = System.Drawing.Color.Empty;
			this.OptionItemB.GlobalItem = false;
			this.OptionItemB.Image = global::Dialogs2.Resources2.mail16;
			this.OptionItemB.Image32 = global::Dialogs2.Resources2.mail32;
			this.OptionItemB.Name = "_diversMail";
			this.OptionItemB.Text = "E-mail";
			this.OptionItemB.TextE = "E-mail";
			this.OptionItemB.TextN = "E-mail";
			this.OptionItemB.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnOutlookMailClick);
			// OptionItemC
			this.OptionItemC.FlatBackColor = System.Drawing.Color.Empty;
			this.OptionItemC.FlatDisabledBackColor = System.Drawing.Color.Empty;
			this.OptionItemC.GlobalItem = false;
			this.OptionItemC.Image = global::Dialogs2.Resources2.calendar16;
			this.OptionItemC.Image32 = global::Dialogs2.Resources2.calendar32;
			this.OptionItemC.Name = "_diversCalendar";
			this.OptionItemC.Text = "Calendrier";
			this.OptionItemC.TextE = "Calendrier des RDV pour le constat en cours";
			this.OptionItemC.TextN = "Calendrier des RDV pour le constat en cours";
			this.OptionItemC.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnOutlookCalendarClick);
			// OptionItemD
			this.OptionItemD.FlatBackColor = System.Drawing.Color.Empty;
			this.OptionItemD.FlatDisabledBackColor = System.Drawing.Color.Empty;
			this.OptionItemD.GlobalItem = false;
			this.OptionItemD.Image = global::Dialogs2.Resources2.task16;
			this.OptionItemD.Image32 = global::Dialogs2.Resources2.task32;
			this.OptionItemD.Name = "_diversTask";
			this.OptionItemD.Text = "Tâches";
			this.OptionItemD.TextE = "Tâches pour le constat courant";
			this.OptionItemD.TextN = "Tâches pour le constat courant";
			this.OptionItemD.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnOutlookTaskClick);
			// OptionItemE
			this.OptionItemE.FlatBackColor = System.Drawing.Color.Empty;
			this.OptionItemE.FlatDisabledBackColor = System.Drawing.Color.Empty;
			this.OptionItemE.GlobalItem = false;
			this.OptionItemE.Image = global::Dialogs2.Resources2.note16;
			this.OptionItemE.Image32 = global::Dialogs2.Resources2.note32;
			this.OptionItemE.Name = "_diversNotes";
			this.OptionItemE.Text = "Notes";
			this.OptionItemE.TextE = "Notes";
			this.OptionItemE.TextN = "Notes";
			this.OptionItemE.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnOutlookNoteClick);
			// ActionItemJ
			this.ActionItemJ.FlatBackColor = System.Drawing.Color.Empty;
			this.ActionItemJ.FlatDisabledBackColor = System.Drawing.Color.Empty;
			this.ActionItemJ.GlobalItem = false;
			this.ActionItemJ.Image = global::Dialogs2.Resources2.eid16;
			this.ActionItemJ.Image32 = global::Dialogs2.Resources2.eid32;
			this.ActionItemJ.Name = "_diversEid";
			this.ActionItemJ.Text = "Informations complémentaires";
			this.ActionItemJ.TextE = "Affichage/Impression d\'informations complémentaires sur l\'enregistrement en cour" +
    "s";
			this.ActionItemJ.TextN = "Affichage/Impression d\'informations complémentaires sur l\'enregistrement en cour" +
    "s";
			this.ActionItemJ.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnPrintClick);
			// ActionItemR
			this.ActionItemR.FlatBackColor = System.Drawing.Color.Empty;
			this.ActionItemR.FlatDisabledBackColor = System.Drawing.Color.Empty;
			this.ActionItemR.GlobalItem = false;
			this.ActionItemR.Image = global::Dialogs2.Resources2.freedelity16;
			this.ActionItemR.Image32 = global::Dialogs2.Resources2.freedelity32;
			this.ActionItemR.Name = "_diversFreedelity";
			this.ActionItemR.Text = "Freedelity.Com";
			this.ActionItemR.TextE = "Freedelity.Com";
			this.ActionItemR.TextN = "Freedelity.Com";
			this.ActionItemR.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.HandleSigAttached);
			// browser
			this.browser.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.browser.Config = false;
			this.browser.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browser.IgnoreTouchDevice = true;
			this.browser.IgnoreUpdateFromChild = true;
			this.browser.Image = global::Dialogs2.Resources2.browser;
			this.browser.Location = new System.Drawing.Point(12, 7);
			this.browser.Name = "browser";
			this.browser.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.ActionItemQ});
			this.browser.Size = new System.Drawing.Size(120, 48);
			this.browser.SubItemsExpandWidth = 16;
			this.browser.TabIndex = 0;
			this.browser.Text = "Parcourir";
			this.browser.TextE = "Autres";
			this.browser.TextN = "Parcourir";
			this.browser.ClickInButton += new RennoRio.BoutonsPro.ButtonXPro.ClickInButtonHandler(this.OnBrowseClick);
			// ActionItemQ
			this.ActionItemQ.FlatBackColor = System.Drawing.Color.Empty;
			this.ActionItemQ.FlatDisabledBackColor = System.Drawing.Color.Empty;
			this.ActionItemQ.GlobalItem = false;
			this.ActionItemQ.Name = "buttonItemPro3";
			this.ActionItemQ.Text = "buttonItemPro3";
			// MainTabStrip
			this.MainTabStrip.AutoSelectAttachedControl = true;
			this.MainTabStrip.CanReorderTabs = false;
			this.MainTabStrip.CloseButtonVisible = false;
			this.MainTabStrip.Controls.Add(this.ActionButton);
			this.MainTabStrip.Controls.Add(this.SubtitleLabel);
			this.MainTabStrip.Controls.Add(this.StatusLabel);
			this.MainTabStrip.Controls.Add(this.TitleLabel);
			this.MainTabStrip.Cursor = System.Windows.Forms.Cursors.Default;
			this.MainTabStrip.Dock = System.Windows.Forms.DockStyle.Top;
			this.MainTabStrip.FlatBackColor = System.Drawing.Color.Empty;
			this.MainTabStrip.Location = new System.Drawing.Point(0, 0);
			this.MainTabStrip.Name = "_TabStripCli";
			this.MainTabStrip.SelectedTab = null;
			this.MainTabStrip.SelectedTabFont = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
			this.MainTabStrip.Size = new System.Drawing.Size(784, 60);
			this.MainTabStrip.Style = DevComponents.DotNetBar.eTabStripStyle.Office2007Dock;
			this.MainTabStrip.TabAlignment = DevComponents.DotNetBar.eTabStripAlignment.Top;
			this.MainTabStrip.TabIndex = 7;
			this.MainTabStrip.TabLayoutType = DevComponents.DotNetBar.eTabLayoutType.FixedWithNavigationBox;
			// ActionButton
			this.ActionButton.Location = new System.Drawing.Point(487, 3);
			this.ActionButton.Name = "_pictureBoxTest";
			this.ActionButton.Size = new System.Drawing.Size(75, 23);
			this.ActionButton.TabIndex = 3;
			this.ActionButton.Text = "_pictureBoxTest";
			this.ActionButton.UseVisualStyleBackColor = true;
			this.ActionButton.Visible = false;
			this.ActionButton.Click += new System.EventHandler(this.TransferRecordToCli);
			// SubtitleLabel
			this.SubtitleLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.SubtitleLabel.BackColor = System.Drawing.Color.Transparent;
			this.SubtitleLabel.BackgroundStyle.Class = "";
			this.SubtitleLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.SubtitleLabel.Location = new System.Drawing.Point(642, 9);
			this.SubtitleLabel.Name = "_labelNomObjet";
			this.SubtitleLabel.Size = new System.Drawing.Size(119, 23);
			this.SubtitleLabel.TabIndex = 2;
			this.SubtitleLabel.Text = "_labelNomObjet";
			this.SubtitleLabel.TextAlignment = System.Drawing.StringAlignment.Far;
			// StatusLabel
			this.StatusLabel.BackColor = System.Drawing.Color.Transparent;
			this.StatusLabel.BackgroundStyle.Class = "";
			this.StatusLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.StatusLabel.Location = new System.Drawing.Point(149, 9);
			this.StatusLabel.Name = "_labelNomTable";
			this.StatusLabel.Size = new System.Drawing.Size(424, 23);
			this.StatusLabel.TabIndex = 1;
			this.StatusLabel.Text = "_labelNomTable";
			this.StatusLabel.UseMnemonic = false;
			// TitleLabel
			this.TitleLabel.BackColor = System.Drawing.Color.Transparent;
			this.TitleLabel.BackgroundStyle.Class = "";
			this.TitleLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.TitleLabel.Location = new System.Drawing.Point(24, 9);
			this.TitleLabel.Name = "_labelTreeName";
			this.TitleLabel.Size = new System.Drawing.Size(119, 23);
			this.TitleLabel.TabIndex = 0;
			this.TitleLabel.Text = "_labelTreeName";
			this.TitleLabel.UseMnemonic = false;
			// SigForm
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(784, 524);
			this.Controls.Add(this.MainTabStrip);
			this.Controls.Add(this.BlueTheme);
			this.Name = "SigForm";
			this.Text = "SigForm";
			this.Activated += new System.EventHandler(this.UpdateSigMenuOnShown);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosingCheckSave);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnFormClosedSaveState);
			this.Shown += new System.EventHandler(this.OnFormActivated);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HandleKeyShortcuts);
			this.BlueTheme.ResumeLayout(false);
			this.BlueTheme.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.InfoPicture)).EndInit();
			((System.Windows.Forms.Control)(this.MainTabStrip)).ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
	#endregion
}

/*
 * Sets up the user-rights form. The constructor resets the selection state, builds the designer
 * controls, then sets each caption through _Divers.Iif_langue and shows, hides or removes controls
 * and tab pages according to global flags: application kind, version number, option strings, and
 * whether a data file exists. For each entry in _SigsStatic.SigRegistry it generates a pair of
 * bindable checkboxes twice, once on RightsTab and once on ContentGeneralTab, and places them in
 * rows with a running counter. IsNewUser is stored before InitializeComponent and read at the very
 * end to decide whether DepotBoxTab stays.
 */
using DevComponents.DotNetBar.Controls;
using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio.Forms;
using RennoRio.Interfaces;
using RennoRio.Sig;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace RennoRio.Forms.Param
{
	public partial class ParamUsersForm : BaseForm, IFileMenuImport, IExternalForm, IDisposable, IEditMenuDelete, IEditMenuDuplicate, IEditMenuNew, IEditMenuNewDuplicateDelete, IFileMenuExport
	{
		/// <summary>
		/// The FromMulti argument is kept as IsNewUser; when it is true, DepotBoxTab is removed
		/// from RightsTabControl at the end of this constructor.
		/// </summary>
		public ParamUsersForm(bool FromMulti)
		{
			SelectedLogins = new List<string>();
			CurrentLogin = "";
			CurrentRowIndex = 10;
			// CurrentItem stays null when the running part is Multi; otherwise it is an object
			// created by reflection from two strings taken from the string pool.
			this.CurrentItem = (Globals.RunningPartValue == RunningPartEnum.Multi) ? null : _Divers.InstanciateObjectWithReflection(StringTable.StringPool.GetString(704897), StringTable.StringPool.GetString(704908));
			this.IsNewUser = FromMulti;
			// Every control used below is created here, so this call must come before any of the
			// control setup; moving it later would leave those fields null and the following lines
			// would throw.
			this.InitializeComponent();
			// In design mode the minimum size and the touch-control list are skipped, so the
			// designer only sees what InitializeComponent builds.
			if (!Globals.DesignModeFlag)
			{
				base.MinimumSize = new Size(600, 374);
				// The main panel and all the tab pages go into the TouchControls list inherited
				// from BaseForm; tab pages removed further down stay in this list.
				this.TouchControls.AddRange(new Control[]
				   {
						this.MainPanel,
						this.AccessTab,
						this.ClientsTab,
						this.TemplatesTab,
						this.SettingsTab,
						this.InvoicesTab,
						this.DepotsTab,
						this.ProductsTab,
						this.LogsTab,
						this.UsersBrowserTab,
						this.ContentTab,
						this.ContentGeneralTab,
						this.ContentNotesTab,
						this.ContentLinksTab,
						this.ContentHistoryTab,
						this.GroupsTab,
						this.DetailsTab,
						this.DepotBoxTab,
						this.StockTab,
						this.ReportsTab,
						this.GeneralTab,
						this.FilesTab,
						this.SecurityTab,
						this.AddressTab,
						this.PhotosTab,
						this.RightsTab,
						this.OptionsTab
				   });
			}
			this.BleuButton.AutomateLayout();
			// Iif_langue picks one of the given captions according to Globals.Langue; the same
			// pattern sets every localised caption in this constructor.
			base.Text = _Divers.Iif_langue(Globals.Langue, "Rights", "Verrouillage", "Financial details");
			this.DetailsTab.Text = _Divers.Iif_langue(Globals.Langue, " Utilisateurs autorisés", "Authorized users", "Więcej użytkowników");
			this.AccessTab.Text = _Divers.Iif_langue(Globals.Langue, "Utilisateur / mot de passe", "User name / password", "User name / password");
			// The login and language labels start blank rather than showing their designer text.
			this.LoginLabel.Text = "";
			this.LanguageLabel.Text = "";
			this.GeneralTab.Text = _Divers.Iif_langue(Globals.Langue, "Informations complémentaires pour la fonctionnalité Extranet", "Ancillary information for the functionality Extra", "Additional information for Extranet functionality");
			// The auto-logout box is shown in two cases. Without IsMajuroFlag, a file named by a
			// pooled string must exist under RepData. With IsMajuroFlag, IdTicketing must be
			// non-empty. The negation of this same test decides at the end whether ContentTab is
			// dropped.
			if ((!Globals.IsMajuroFlag && File.Exists(Globals.RepData + StringTable.StringPool.GetString(1592856))) || (Globals.IsMajuroFlag && !string.IsNullOrEmpty(Globals.IdTicketing)))
			{
				this.AutoLogoutCheckBox.Visible = true;
			}
			// This reduces to: hide both boxes unless the application is not MCPTA and
			// OptionsValue contains "$MHOTEL$". For example, a non-MCPTA application without that
			// option hides them.
			if (Globals.MercatorAppl == MercatorAppl.MCPTA || ((Globals.MercatorAppl != MercatorAppl.MCPTA) && !Globals.OptionsValue.Contains("$MHOTEL$")))
			{
				this.IsActiveCheckBox.Visible = false;
				this.IsAdminCheckBox.Visible = false;
			}
			this.CanViewPhotosCheckBox.Visible = Globals.OptionsValue.Contains("$MCAISSE$");
			this.MaxSessionsInput.Increment = 1;
			this.ShowHiddenCheckBox.Visible = !Globals.IsMajuroFlag;
			// The input and its label share one gate: version 860 or later and not MCPTA. A
			// version of 855 hides both, whatever the application kind.
			this.MaxPasswordAgeInput.Visible = Globals.VersionNumber >= 860 && Globals.ApplicationKind != MercatorAppl.MCPTA;
			this.MaxPasswordAgeLabel.Visible = Globals.VersionNumber >= 860 && Globals.ApplicationKind != MercatorAppl.MCPTA;
			this.MaxPasswordAgeInput.Increment = 1;
			this.CanEditOwnProfileCheckBox.Visible = Globals.VersionNumber >= 860 && Globals.IsMajuro;
			// num is the row index shared by both columns of a pair. Row n sits at y = 20 + 26n,
			// so the third entry (num = 2) lands at y = 72. Its left box gets TabIndex 4 and its
			// right box gets 5, so tabbing alternates left and right down the list.
			int num = 0;
			foreach (SigBase current in _SigsStatic.SigRegistry)
			{
				BindableCheckBox bindableCheckBox = new BindableCheckBox();
				bindableCheckBox.BackgroundStyle.Class = "";
				bindableCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
				bindableCheckBox.Location = new Point(56, 20 + num * 26);
				bindableCheckBox.Name = "c" + current.Module.ToString() + "Checkbox";
				bindableCheckBox.Size = new Size(263, 23);
				bindableCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
				bindableCheckBox.TabIndex = num * 2;
				bindableCheckBox.Text = current.Caption[Globals.Langue] + " " + _Divers.Iif_langue(Globals.Langue, "(sans mot de passe)", "(without password)", "(without password)");
				bindableCheckBox.Source = Api.Left(current.Module.ToString(), 5) + " 1";
				BindableCheckBox bindableCheckBox2 = new BindableCheckBox();
				bindableCheckBox2.BackgroundStyle.Class = "";
				bindableCheckBox2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
				bindableCheckBox2.Location = new Point(384, 20 + num * 26);
				bindableCheckBox2.Name = "c" + current.Module.ToString() + "CheckboxWithPwd";
				bindableCheckBox2.Size = new Size(263, 23);
				bindableCheckBox2.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
				bindableCheckBox2.TabIndex = 1 + num * 2;
				bindableCheckBox2.Text = current.Caption[Globals.Langue] + " " + _Divers.Iif_langue(Globals.Langue, "(avec mot de passe)", "(with password)", "(with password)");
				bindableCheckBox2.Source = current.Module.ToString() + " 1";
				// Both boxes of the pair are added together, so RightsTab holds twice as many
				// generated boxes as the registry has entries.
				this.RightsTab.Controls.AddRange(new Control[]
				   {
						bindableCheckBox,
						bindableCheckBox2
				   });
				num++;
			}
			this.ReportsTab.Text = _Divers.Iif_langue(Globals.Langue, "        Mercator Compta", "      Mercator Accounting", "Mercator Accounting");
			// This test reads Globals.MercatorOptions, while most of the other option checks in
			// this constructor read Globals.OptionsValue. The report folder controls are hidden
			// when "$MWEBEBOOKING$" is absent.
			if (Globals.MercatorOptions.IndexOf("$MWEBEBOOKING$") == -1)
			{
				this.ReportFolderLabel.Visible = false;
				this.ReportFolderTextBox.Visible = false;
			}
			this.StockTab.Text = _Divers.Iif_langue(Globals.Langue, "Fidélité", "Loyalty", "Fidélité");
			// Credit and stock-editing rights are hidden for the MSHOP, MCD and MREST application
			// kinds.
			if (Globals.MercatorAppl == MercatorAppl.MSHOP || Globals.MercatorAppl == MercatorAppl.MCD || Globals.MercatorAppl == MercatorAppl.MREST)
			{
				this.AllowCreditCheckBox.Visible = false;
				this.CanEditStockCheckBox.Visible = false;
			}
			this.AllowTokenCheckBox.Visible = (Globals.VersionNumber >= 830 && _Divers.IsModuleSelnora("$MALOHA$"));
			this.OptionsTab.Text = _Divers.Iif_langue(Globals.Langue, "Paiement sécurisé", "Secure payments", "Zabezpieczone płatności");
			this.SecurityTab.Text = _Divers.Iif_langue(Globals.Langue, "Personnalisation", "Customization", "Dostosowanie");
			this.InvoicesTab.Text = _Divers.Iif_langue(Globals.Langue, "Droits d'accès à la facturation", "Access rights to the billing", "Prawo dostępu do bilingu");
			// TextE, TextN and Text are chosen by the same test: the point-of-sale wording for
			// MSHOP or MREST, the room wording otherwise. Text comes from a pooled string passed
			// to Iif_langue.
			this.CanEmailInvoicesCheckBox.TextE = ((Globals.ApplicationKind == MercatorAppl.MSHOP || Globals.ApplicationKind == MercatorAppl.MREST) ? "Point de vente" : "Room");
			this.CanEmailInvoicesCheckBox.TextN = ((Globals.ApplicationKind == MercatorAppl.MSHOP || Globals.ApplicationKind == MercatorAppl.MREST) ? "Point of sales" : "Room");
			this.CanEmailInvoicesCheckBox.Text = _Divers.Iif_langue(Globals.Langue, (Globals.ApplicationKind == MercatorAppl.MSHOP || Globals.ApplicationKind == MercatorAppl.MREST) ? StringTable.StringPool.GetString(1593070) : StringTable.StringPool.GetString(919402));
			this.CanPrintInvoicesCheckBox.Visible = Globals.AnyComptaAvailable;
			this.RequirePasswordChangeCheckBox.Visible = Globals.McdAvailable;
			// Each of these boxes depends on a minimum version: 850 for two-factor and password
			// notification, 860 for the three login-history rights. Two-factor also needs the
			// "$MPORTALE$" option.
			this.AllowTwoFactorCheckBox.Visible = (Globals.VersionNumber >= 850 && Globals.OptionsValue.Contains("$MPORTALE$"));
			this.NotifyPasswordCheckBox.Visible = (Globals.VersionNumber >= 850 && Globals.ApplicationKind != MercatorAppl.MCPTA);
			this.CanClearLoginHistoryCheckBox.Visible = (Globals.VersionNumber >= 860);
			this.CanViewLoginHistoryCheckBox.Visible = (Globals.VersionNumber >= 860);
			this.CanExportLoginHistoryCheckBox.Visible = (Globals.VersionNumber >= 860);
			// Only MCPTA gets the second caption. Every other application kind gets the
			// Windows-users caption.
			if (Globals.ApplicationKind != MercatorAppl.MCPTA)
			{
				this.ClientsTab.Text = _Divers.Iif_langue(Globals.Langue, " Importation d'utilisateurs Windows", "Importing Windows users", "Importing Windows users");
			}
			else
			{
				this.ClientsTab.Text = _Divers.Iif_langue(Globals.Langue, "Importation d'utilisateurs AccessWeb", "Access rights to the billing", "Prawo dostępu do bilingu");
			}
			// IndexOf(...) > -1 is a substring presence test, the same as Contains, and each
			// option string here controls a single checkbox.
			this.CanEditClientCreditCheckBox.Visible = Globals.OptionsValue.IndexOf("$MCONFORT$") > -1;
			this.CanMergeClientsCheckBox.Visible = Globals.OptionsValue.IndexOf("$MHOTEL$") > -1;
			this.CanEditClientsCheckBox.Visible = Globals.OptionsValue.IndexOf("$MWEBEBOOKING$") > -1;
			this.DepotsTab.Text = _Divers.Iif_langue(Globals.Langue, "Export", "Export", "Pobierz");
			// The export captions switch on MCD or MFD. The four depot and stock boxes below are
			// all hidden for MCPTA.
			this.CanReceiveStockCheckBox.TextE = ((Globals.ApplicationKind == MercatorAppl.MCD || Globals.ApplicationKind == MercatorAppl.MFD) ? "Export des ventes" : "Export bons et paiements");
			this.CanReceiveStockCheckBox.TextN = ((Globals.ApplicationKind == MercatorAppl.MCD || Globals.ApplicationKind == MercatorAppl.MFD) ? "Sales export" : "Vouchers and payments export");
			this.CanReceiveStockCheckBox.Text = _Divers.Iif_langue(Globals.Langue, (Globals.ApplicationKind == MercatorAppl.MCD || Globals.ApplicationKind == MercatorAppl.MFD) ? StringTable.StringPool.GetString(1593452) : StringTable.StringPool.GetString(1593393));
			this.CanShipStockCheckBox.Visible = (Globals.ApplicationKind != MercatorAppl.MCPTA);
			this.CanReceiveStockCheckBox.Visible = (Globals.ApplicationKind != MercatorAppl.MCPTA);
			this.CanCreateDepotsCheckBox.Visible = (Globals.ApplicationKind != MercatorAppl.MCPTA);
			this.CanTransferStockCheckBox.Visible = (Globals.ApplicationKind != MercatorAppl.MCPTA);
			this.MajuroOnlyCheckBox.Visible = Globals.IsMajuroFlag;
			this.SettingsTab.Text = _Divers.Iif_langue(Globals.Langue, "Intégration", "Integration", "PMSFIL");
			this.CanEditCurrenciesCheckBox.Visible = (Globals.ApplicationKind != MercatorAppl.MCPTA);
			this.ProductsTab.Text = _Divers.Iif_langue(Globals.Langue, "Société", "Société", "Company");
			this.CanViewProductsCheckBox.Visible = !Globals.IsMajuroFlag;
			this.TemplatesTab.Text = _Divers.Iif_langue(Globals.Langue, "Synchronisation avec Mercator Internet", "Sync choose between Mercator Internet", "Sync choose between Mercator Internet");
			this.PhotosTab.Text = _Divers.Iif_langue(Globals.Langue, "Paramétrage des comptes utilisateurs à partir du logiciel Mercator Internet (user.ini)", "Configuring user accounts from the software Mercator Internet (user.ini)", "Configuring user accounts from the software Mercator Internet (user.ini)");
			this.DepotBoxTab.Text = _Divers.Iif_langue(Globals.Langue, "Facturation", "Billing", "Rozliczenie");
			// From version 810 the BexKiosk page keeps its caption, and the API box also needs
			// version 830. Below 810 the page is removed by its key. RemoveByKey matches the tab
			// page Name and does nothing if there is no match.
			if (Globals.VersionNumber >= 810)
			{
				this.LogsTab.Text = _Divers.Iif_langue(Globals.Langue, "BexKiosk", "BexKiosk", "BexKiosk");
				this.AllowApiCheckBox.Visible = (Globals.VersionNumber >= 830);
			}
			else
			{
				this.DetailsTabControl.TabPages.RemoveByKey("BexKiosk");
			}
			// For MCPTA the files box is disabled and unbound (empty Source), and
			// HandleCheckChanged is never attached. Only other application kinds react to its
			// check changes.
			if (Globals.ApplicationKind == MercatorAppl.MCPTA)
			{
				this.CanViewFilesCheckBox.Enabled = false;
				this.CanViewFilesCheckBox.Source = "";
			}
			else
			{
				this.CanViewFilesCheckBox.CheckedChangedEx += new CheckBoxXChangeEventHandler(this.HandleCheckChanged);
			}
			this.CanViewFilesCheckBox.TextE = ((Globals.ApplicationKind == MercatorAppl.MREST) ? "Point de vente & Site" : "Chambres & Site");
			this.CanViewFilesCheckBox.TextN = ((Globals.ApplicationKind == MercatorAppl.MREST) ? "Point of sales & Sites" : "Rooms & Sites");
			this.CanViewFilesCheckBox.Text = _Divers.Iif_langue(Globals.Langue, (Globals.ApplicationKind == MercatorAppl.MREST) ? StringTable.StringPool.GetString(1593712) : StringTable.StringPool.GetString(1593671));
			// Without the "$MMANAGER$" option the file owner, size, delete and type controls are
			// hidden as a group.
			if (!Globals.OptionsValue.Contains("$MMANAGER$"))
			{
				this.FileOwnerLabel.Visible = false;
				this.FileSizeLabel.Visible = false;
				this.CanDeleteFilesCheckBox.Visible = false;
				this.FileTypeComboBox.Visible = false;
			}
			// The password field and the template save/cancel buttons are hidden below version
			// 850, and also whenever HostedInVfpFlag is set, whatever the version.
			if (Globals.VersionNumber < 850 || Globals.HostedInVfpFlag)
			{
				this.PasswordLabel.Visible = false;
				this.PasswordTextBox.Visible = false;
				this.SaveTemplateButton.Visible = false;
				this.CancelButton.Visible = false;
			}
			// Below version 860 the users browser page is detached and UsersBrowser is set to
			// null, so any later use of that field has to allow for null.
			if (Globals.VersionNumber < 860)
			{
				this.RightsTabControl.TabPages.Remove(this.UsersBrowserTab);
				this.UsersBrowser = null;
			}
			this.ContentGeneralTab.Text = _Divers.Iif_langue(Globals.Langue, "Informations complémentaires pour la fonctionnalité Extranet", "Ancillary information for the functionality Extra", "Additional information for Extranet functionality");
			// The counter is reset so the second set of generated boxes starts again at the top
			// row (y = 20) of ContentGeneralTab.
			num = 0;
			foreach (SigBase current2 in _SigsStatic.SigRegistry)
			{
				BindableCheckBox bindableCheckBox3 = new BindableCheckBox();
				bindableCheckBox3.BackgroundStyle.Class = "";
				bindableCheckBox3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
				bindableCheckBox3.Location = new Point(56, 20 + num * 26);
				bindableCheckBox3.Name = "c" + current2.Module.ToString() + "Checkbox";
				bindableCheckBox3.Size = new Size(263, 23);
				bindableCheckBox3.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
				bindableCheckBox3.TabIndex = num * 2;
				bindableCheckBox3.Text = string.Concat(new string[]
				   {
						_Divers.Iif_langue(Globals.Langue, "Afficher", "Display", "Afficher"),
						" ",
						current2.Caption[Globals.Langue],
						" ",
						_Divers.Iif_langue(Globals.Langue, "(sans mot de passe)", "(without password)", "(without password)")
				   });
				bindableCheckBox3.Source = "1 " + Api.Left(current2.Module.ToString(), 5) + StringTable.StringPool.GetString(115931);
				BindableCheckBox bindableCheckBox4 = new BindableCheckBox();
				bindableCheckBox4.BackgroundStyle.Class = "";
				bindableCheckBox4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
				bindableCheckBox4.Location = new Point(384, 20 + num * 26);
				bindableCheckBox4.Name = "c" + current2.Module.ToString() + "CheckboxWithPwd";
				bindableCheckBox4.Size = new Size(263, 23);
				bindableCheckBox4.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
				bindableCheckBox4.TabIndex = 1 + num * 2;
				bindableCheckBox4.Text = string.Concat(new string[]
				   {
						_Divers.Iif_langue(Globals.Langue, "Afficher", "Display", "Afficher"),
						" ",
						current2.Caption[Globals.Langue],
						" ",
						_Divers.Iif_langue(Globals.Langue, "(avec mot de passe)", "(with password)", "(with password)")
				   });
				bindableCheckBox4.Source = "1 " + Api.Left(current2.Module.ToString(), 5) + StringTable.StringPool.GetString(117886);
				this.ContentGeneralTab.Controls.AddRange(new Control[]
				   {
						bindableCheckBox3,
						bindableCheckBox4
				   });
				num++;
			}
			this.ContentNotesTab.Text = _Divers.Iif_langue(Globals.Langue, "Paramétrages généraux", "General settings", "Ogólne");
			// The HTML box starts empty and editable, in design mode with its edit toolbar shown.
			this.HtmlBox.BorderWidth = 1;
			this.HtmlBox.BorderStyle = BorderStyle.FixedSingle;
			this.HtmlBox.DocumentHTML = "";
			this.HtmlBox.DocumentText = null;
			this.HtmlBox.EditToolbarVisible = true;
			this.HtmlBox.Fonts = null;
			this.HtmlBox.HTMLDesignMode = true;
			this.HtmlBox.RenderMode = ToolStripRenderMode.Professional;
			// Below version 850 this caption holds an explanatory sentence. From 850 it becomes a
			// "send to" caption, and the session timeout and failed-attempt inputs (step 1) and
			// the login statistics labels are revealed.
			if (Globals.VersionNumber < 850)
			{
				this.ContentHistoryTab.Text = _Divers.Iif_langue(Globals.Langue, "Les comptes affichés ici seront utilisés pour la mise à jour des utilisateurs lors de l'installation de MERCATOR.", "The accounts shown here will be used to update users during the installation of MERCATOR.", "Reprezentant konta będzie wykorzystany do aktualizacji użytkownika na instalacji MERCATOR.");
			}
			else
			{
				this.ContentHistoryTab.Text = _Divers.Iif_langue(Globals.Langue, "Envoyer vers : ", "Send to :", "WYŚLIJ DO:");
				this.SessionTimeoutLabel.Visible = true;
				this.FailedAttemptsLabel.Visible = true;
				this.SessionTimeoutInput.Visible = true;
				this.SessionTimeoutInput.Increment = 1;
				this.FailedAttemptsInput.Visible = true;
				this.FailedAttemptsInput.Increment = 1;
				this.LoginCountLabel.Visible = true;
				this.LastLoginLabel.Visible = true;
			}
			// The folder picker prompt is localised and opens in Globals.MainDirectory.
			this.AvatarPathTextBox.DialogPrompt = _Divers.Iif_langue(Globals.Langue, "Sélectionner le répertoire qui contient les fichiers de mises à jour des utilisateurs", "Select the directory containing the files to update users", "Wybierz katalog, który zawiera pliki do aktualizacji użytkowników");
			this.AvatarPathTextBox.InitialDirectory = Globals.MainDirectory;
			this.GroupsTab.Text = _Divers.Iif_langue(Globals.Langue, "Utilisateurs à exporter : ", "Users to export :", "Użytkowników do eksportu:");
			this.AddressTab.Text = _Divers.Iif_langue(Globals.Langue, "Fiche parents", "Card parents", "Karta rodziców");
			// Removing a page from the tab control's Controls removes the tab itself. MCPTA loses
			// the Stock and Options pages here.
			if (Globals.MercatorAppl == MercatorAppl.MCPTA)
			{
				this.RightsTabControl.Controls.Remove(this.StockTab);
				this.RightsTabControl.Controls.Remove(this.OptionsTab);
			}
			// The Security page needs a non-MCPTA application at version 830 or later. The Reports
			// page needs MercatorComptaAvailable.
			if (Globals.MercatorAppl == MercatorAppl.MCPTA || Globals.VersionNumber < 830)
			{
				this.RightsTabControl.Controls.Remove(this.SecurityTab);
			}
			if (!Globals.MercatorComptaAvailable)
			{
				this.RightsTabControl.Controls.Remove(this.ReportsTab);
			}
			if (!Globals.MercatorOptions.Contains("$MWEBEBOOKING$"))
			{
				if ((Globals.IsMajuroFlag || !File.Exists(Globals.RepData + StringTable.StringPool.GetString(1592856))) && (!Globals.IsMajuroFlag || string.IsNullOrEmpty(Globals.IdTicketing)))
				{
					this.MainTabControl.Controls.Remove(this.ContentTab);
				}
				else
				{
					this.ContentTab.Text = "Importer les utilisateurs sélectionnés et leur droits";
					this.ContentTabControl.Controls.Remove(this.ContentGeneralTab);
					this.ContentTabControl.Controls.Remove(this.ContentNotesTab);
					this.ContentTabControl.Controls.Remove(this.ContentHistoryTab);
					this.ContentTabControl.Controls.Remove(this.GroupsTab);
				}
			}
			// IsNewUser comes from the FromMulti argument, so a form opened that way has no
			// DepotBoxTab.
			if (this.IsNewUser)
			{
				this.RightsTabControl.Controls.Remove(this.DepotBoxTab);
			}
			// Only the "S" and "DE" style names draw the line below the caption; every other style
			// leaves the base default.
			if (Globals.StyleName == "S" || Globals.StyleName == "DE")
			{
				base.DrawLineBelowCaption = true;
			}
		}
	}
}

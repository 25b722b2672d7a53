/*
 * Routes configuration command strings to billing, barcode terminal, payment terminal and cash
 * board actions. Each string is a prefix, Globals.wsCfgMsg separators and an action name. Most
 * branches first check the topmost form from WonTopForm, or a global engine or device, and act
 * only when its type and state fit; otherwise the command does nothing. TryGetCountermarkEngine
 * holds the countermark eligibility checks, shared by the countermarque command and
 * WonTopIsCountermark. The Login overloads all forward to LoginUser.
 */
using System;
using System.Collections.Concurrent;
using System.Data.OleDb;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO.Ports;
using System.Windows;
using System.Windows.Forms;
using System.Net.Mail;
using System.Media;
using System.Management;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Serialization;
using System.Net.NetworkInformation;
using System.Linq;
using System.Resources;
using System.Security.Principal;
using System.Security.AccessControl;

namespace RennoRio 
{
	public partial class Main: MercatorController.IMainRennoRio, System.IDisposable
	{
		/// <summary>
		/// Compares str with each full command string in turn, and only the first match runs; a
		/// string that matches none falls through with no effect. For example, the countermark
		/// command is "local", wsCfgMsg, "billing", wsCfgMsg and "countermark" joined together.
		/// </summary>
		private void HandleCommand(string str,bool bIsFromDB)
		{
			if (str == "local"+Globals.wsCfgMsg+"billing"+Globals.wsCfgMsg+"countermark")
			{
				// Acts only when the topmost form is a BillingForm that has both a billing engine
				// and a lines editor. RowCountermark is called like an event handler, with a null
				// sender and null args.
				Form f;f=WonTopForm();if (f is RennoRio.Forms.Billing.BillingForm)
				{
					RennoRio.Forms.Billing.BillingForm frm = (RennoRio.Forms.Billing.BillingForm) f;if (frm.BillingEngine != null)
					{
						if (frm.LinesEditor != null)
						{
							frm.LinesEditor.RowCountermark(null,null);
						}
					}
				}
			}
			else if (str == "local"+Globals.wsCfgMsg+"billing"+Globals.wsCfgMsg+"importresa")
			{
				// Uses the stock module's import, passing the topmost billing form when there is
				// one and null otherwise.
				RennoRio.Sig.SigStock sig = (RennoRio.Sig.SigStock)RennoRio.Sig._SigsStatic.SigByModule(Sig._SigEnum.STOCK);Form f = WonTopForm();if (f is RennoRio.Forms.Billing.BillingForm)
				{
					sig.ExternalFileInsertItem((RennoRio.Forms.Billing.BillingForm) f);
				}
				else
				{
					sig.ExternalFileInsertItem(null);
				}
			}
			else if (str == "local"+Globals.wsCfgMsg+"billing"+Globals.wsCfgMsg+"explodeservicecoltax")
			{
				RennoRio.Sig.SigStock sig = (RennoRio.Sig.SigStock)RennoRio.Sig._SigsStatic.SigByModule(Sig._SigEnum.STOCK);
			}
			else if (str == "local"+Globals.wsCfgMsg+"barcodeterm"+Globals.wsCfgMsg+"lecteursetup")
			{
				// Refreshes Globals.BarcodeTerm before each use, because after the refresh it may
				// be null. Reader setup calls SetUp(false), while balance setup calls SetUp(true).
				RennoRio.BarcodeTerm.BarcodeTerm.RefreshGlobalBarcodeTerm();if (Globals.BarcodeTerm != null)
				{
					Globals.BarcodeTerm.SetUp(false);
				}
			}
			else if (str == "local"+Globals.wsCfgMsg+"barcodeterm"+Globals.wsCfgMsg+"balancesetup")
			{
				RennoRio.BarcodeTerm.BarcodeTerm.RefreshGlobalBarcodeTerm();if (Globals.BarcodeTerm != null)
				{
					Globals.BarcodeTerm.SetUp(true);
				}
			}
			else if (str == "local"+Globals.wsCfgMsg+"barcodeterm"+Globals.wsCfgMsg+"recupcatalogue")
			{
				// This command and the next two apply only to a PT600 terminal and call its click
				// handlers directly with null arguments; other terminal types ignore them.
				RennoRio.BarcodeTerm.BarcodeTerm.RefreshGlobalBarcodeTerm();if (Globals.BarcodeTerm != null)
				{
					if (Globals.BarcodeTerm is RennoRio.BarcodeTerm.BarcodeTermPT600)
					{
						((RennoRio.BarcodeTerm.BarcodeTermPT600) Globals.BarcodeTerm).OnInfoClick(null,null);
					}
				}
			}
			else if (str == "local"+Globals.wsCfgMsg+"barcodeterm"+Globals.wsCfgMsg+"recuperemissionetat")
			{
				RennoRio.BarcodeTerm.BarcodeTerm.RefreshGlobalBarcodeTerm();if (Globals.BarcodeTerm != null)
				{
					if (Globals.BarcodeTerm is RennoRio.BarcodeTerm.BarcodeTermPT600)
					{
						((RennoRio.BarcodeTerm.BarcodeTermPT600) Globals.BarcodeTerm).OnEraseClick(null,null);
					}
				}
			}
			else if (str == "local"+Globals.wsCfgMsg+"barcodeterm"+Globals.wsCfgMsg+"transfertcaisse")
			{
				RennoRio.BarcodeTerm.BarcodeTerm.RefreshGlobalBarcodeTerm();if (Globals.BarcodeTerm != null)
				{
					if (Globals.BarcodeTerm is RennoRio.BarcodeTerm.BarcodeTermPT600)
					{
						((RennoRio.BarcodeTerm.BarcodeTermPT600) Globals.BarcodeTerm).OnRunToolClick(null,null);
					}
				}
			}
			else if (str == "local"+Globals.wsCfgMsg+"barcodeterm"+Globals.wsCfgMsg+"preparecatalog")
			{
				// Catalog preparation applies only to a PTPDA terminal.
				RennoRio.BarcodeTerm.BarcodeTerm.RefreshGlobalBarcodeTerm();if (Globals.BarcodeTerm != null)
				{
					if (Globals.BarcodeTerm is RennoRio.BarcodeTerm.BarcodeTermPTPDA)
					{
						((RennoRio.BarcodeTerm.BarcodeTermPTPDA) Globals.BarcodeTerm).PrepareCatalog();
					}
				}
			}
			else if (str == "PayTermCzam"+Globals.wsCfgMsg+"test_connection")
			{
				// Runs the selected report only when the options value contains the emulation key;
				// otherwise nothing happens.
				if (Globals.OptionsValue.Contains("mercator_emul_terminal_dll"))
				{
					Dialogs2.ReportActions.RunSelectedReport();
				}
			}
			else if (str == "PayTermCzam"+Globals.wsCfgMsg+"test_terminal")
			{
				if (Globals.PayTerm != null)
				{
					if (Globals.PayTerm is MercatorPayTerm.PayTermCzam)
					{
						// Only a successful test shows a message, with text picked by
						// Globals.Langue from three variants; a failed TestTerminal gives no
						// feedback here.
						if (((MercatorPayTerm.PayTermCzam) Globals.PayTerm).TestTerminal())
						{
							Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,"Le terminal est OK","The terminal is OK","Le terminal est OK"));
						}
					}
				}
			}
			else if (str == "PayTermCzam"+Globals.wsCfgMsg+"imprij_magasin")
			{
				if ((Globals.PayTerm != null) && (Globals.PayTerm is MercatorPayTerm.PayTermCzam))
				{
					// The user must first confirm the terminal's print menu settings; answering no
					// skips TestTicket.
					if (Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue,"Sur le terminal:\nMenu administratif->Options->Menu d'impression\nMettez l'option N°1 pour les journaux magasin\nMettez l'option N°2 pour les journaux serveur\nEnsuite vous pouvez valider cette fonction","On the terminal:\nAdministrative menu->Option->Printing menu\nSet option n°1 for store journals\nPut option n°2 for server journals\nThen you can validate this function","Sur le terminal:\nMenu administratif->Options->Menu d'impression\nMettez l'option N°1 pour les journaux magasin\nMettez l'option N°2 pour les journaux serveur\nEnsuite vous pouvez valider cette fonction")))
					{
						((MercatorPayTerm.PayTermCzam) Globals.PayTerm).TestTicket();
					}
				}
			}
			else if (str == "PayTermCzam"+Globals.wsCfgMsg+"statjournaliere")
			{
				if ((Globals.PayTerm != null) && (Globals.PayTerm is MercatorPayTerm.PayTermCzam))
				{
					((MercatorPayTerm.PayTermCzam) Globals.PayTerm).RequestPurse();
				}
			}
			else if (str == "local"+Globals.wsCfgMsg+"billing"+Globals.wsCfgMsg+"imprimetkcp")
			{
				// Reprints the last billing descriptor kept by EngineBillingV, and does nothing if
				// the engine or descriptor is null; the imprimetkca branch does the same with
				// EngineBillingA.
				if (Globals.EngineBillingV != null)
				{
					if (Globals.EngineBillingV.LastBillingForPrint != null)
					{
						bool b = RennoRio.Reporting.ReportingStatic.PrintBillingFromDescriptor(Globals.EngineBillingV.LastBillingForPrint,PrintPrevEnum.Print,false,true);
					}
				}
			}
			else if (str == "local"+Globals.wsCfgMsg+"billing"+Globals.wsCfgMsg+"imprimetkca")
			{
				if (Globals.EngineBillingA != null)
				{
					if (Globals.EngineBillingA.LastBillingForPrint != null)
					{
						bool b = RennoRio.Reporting.ReportingStatic.PrintBillingFromDescriptor(Globals.EngineBillingA.LastBillingForPrint,PrintPrevEnum.Print,false,true);
					}
				}
			}
			else if (str == "local"+Globals.wsCfgMsg+"billing"+Globals.wsCfgMsg+"countermarque")
			{
				// Unlike countermark, this command goes through every eligibility check in
				// TryGetCountermarkEngine and then calls Countermark on the engine itself.
				RennoRio.Engine.Gescom.BillingEngine frmEngine;if (TryGetCountermarkEngine(out frmEngine))
				{
					frmEngine.Countermark();
				}
			}
			else if (str == "local"+Globals.wsCfgMsg+"billing"+Globals.wsCfgMsg+"prestations")
			{
				RennoRio.Forms.Gescom.GescomProcedures.Procedures.PrestationsGeneration();
			}
			else if (str == "local"+Globals.wsCfgMsg+"gescom"+Globals.wsCfgMsg+"BoardOpen")
			{
				// Opening and closing use the same form and differ only by the enum value passed.
				RennoRio.Forms.Gescom.GescomCashOpeningClosingForm.ShowStatic(RennoRio.Forms.Gescom.GescomCashOpeningClosingForm.GescomCashOpeningClosingEnum.Opening);
			}
			else if (str == "local"+Globals.wsCfgMsg+"gescom"+Globals.wsCfgMsg+"BoardClose")
			{
				RennoRio.Forms.Gescom.GescomCashOpeningClosingForm.ShowStatic(RennoRio.Forms.Gescom.GescomCashOpeningClosingForm.GescomCashOpeningClosingEnum.Closing);
			}
			else if (str == "local"+Globals.wsCfgMsg+"gescom"+Globals.wsCfgMsg+"CashStatus")
			{
				RennoRio.Forms.Gescom.GescomCashStatusForm.ShowStatic();
			}
		}
		/// <summary>
		/// Reports whether the countermarque command would act now, without acting.
		/// </summary>
		public bool WonTopIsCountermark()
		{
			RennoRio.Engine.Gescom.BillingEngine frmEngine;return TryGetCountermarkEngine(out frmEngine);
		}
		/// <summary>
		/// Sets frmEngine and returns true only when every check passes, in this order: a non-empty
		/// letter_countermark parameter, a topmost BillingForm, an engine, Type 3, a Sale TypeVA, a
		/// PIEDS "terminated" value that is not true, an enabled valider button, and a client. Any
		/// failed check returns false.
		/// </summary>
		private bool TryGetCountermarkEngine(out RennoRio.Engine.Gescom.BillingEngine frmEngine)
		{
			// frmEngine is set first so that every early return leaves it null, as an out
			// parameter must be assigned.
			frmEngine = null;if (Globals.ParamsMap["letter_countermark"] == "")
			{
				return false;
			}
			Form f;f=WonTopForm();if (f is RennoRio.Forms.Billing.BillingForm)
			{
				RennoRio.Forms.Billing.BillingForm frm = (RennoRio.Forms.Billing.BillingForm) f;if (frm.BillingEngine == null)
				{
					return false;
				}
				if (frm.BillingEngine.Type != 3)
				{
					return false;
				}
				if (frm.BillingEngine.TypeVA != RennoRio.Engine.Gescom.Billing.TypeVAEnum.Sale)
				{
					return false;
				}
				// Convert.ToBoolean turns a null entry into false, so a missing flag counts as not
				// terminated.
				if (Convert.ToBoolean(frm.BillingEngine.PIEDS["terminated"]))
				{
					return false;
				}
				if (!frm.valider.Enabled)
				{
					return false;
				}
				if (frm.BillingEngine.Client == null)
				{
					return false;
				}
				frmEngine = frm.BillingEngine;return true;
			}
			return false;
		}
		/// <summary>
		/// "V" opens Intrastat dispatches and "A" opens arrivals; any other value, including null,
		/// does nothing.
		/// </summary>
		public void IstatEditData(string type_va)
		{
			if (type_va == "V")
			{
				RennoRio.Forms.Istat.IstatDataForm.ShowStatic(RennoRio.Forms.Istat.IstatDataForm.IntrastatEnum.Dispatches);
			}
			else if (type_va == "A")
			{
				RennoRio.Forms.Istat.IstatDataForm.ShowStatic(RennoRio.Forms.Istat.IstatDataForm.IntrastatEnum.Arrivals);
			}
		}
		/// <summary>
		/// The overloads fill in a null password and noAnnounce false as defaults before calling
		/// LoginUser.
		/// </summary>
		public bool Login(LoginModeEnum mode)
		{
			return LoginUser(mode,null,false);
		}
		public bool Login(LoginModeEnum mode, string useThisPassword)
		{
			return LoginUser(mode,useThisPassword,false);
		}
		public bool Login(LoginModeEnum mode, string useThisPassword, bool noAnnounce)
		{
			return LoginUser(mode,useThisPassword,noAnnounce);
		}
	}
}

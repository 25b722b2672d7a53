/*
 * Handles the booking form's key, load, close and date-box events for two modes. In Param mode,
 * keys, the close prompt and teardown go through MovableStatic. In Normal mode, the form asks
 * before closing with unsaved changes, then releases its engine and may reopen the booking.
 * Leaving a movable control commits the pending edit to the bound row before dependent expressions
 * are recomputed. Leaving the date box checks the new date against the PERIMIN–PERIMAX period,
 * then extends the period, keeps the date or restores the old one, and refreshes the due date,
 * caption, exchange rate and VAT codes.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Management;
using System.Globalization;
using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio.BoutonsPro;
using RennoRio.Engine.Cpta;
using RennoRio.Forms.Booking.BookingClasses;
using RennoRio.Forms.Booking.BookingObjects;
using RennoRio.ICustomizers;
using RennoRio.Interfaces;
using RennoRio.MovableControls;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;
using RennoRio.Validators;
using MercatorTunnel;
using MercatorHtml;
using MercatorController;
using Dialogs2;


namespace RennoRio.Forms.Booking
{
	public partial class BookingForm : BaseForm, IFormForMovableControls, IEditMenuDelete, IEditMenuNewDuplicateDelete, IExchangeEmit
	{
		#region IFormForMovableControls

		/// <summary>
		/// In Param mode MovableStatic sees each key first; when it reports the key handled, true
		/// is returned and the base form never receives it.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if(formMode==BookingFormMode.Param)
			{	
				if(MovableStatic.ProcessCmdKey(keyData))
					return true;
			}

			return base.ProcessCmdKey (ref msg, keyData);
		}

		/// <summary>
		/// Matches the exact runtime type, so controls of types derived from t are not returned.
		/// </summary>
		public List<Control> FindMovableControlsByType(Type t)
		{
		List<Control> l = new List<Control>();
		foreach (Control c in MovableControls.Values)
			if(c.GetType()==t)
				l.Add(c);
			return l;
		}
		/// <summary>
		/// Only controls implementing IMovableControlWithSource are checked, and both sides are
		/// upper-cased, so "Total" and "TOTAL" match.
		/// </summary>
		public List<Control> FindMovableControlsBySource(string source)
		{
		List<Control> l = new List<Control>();
			foreach (Control c in MovableControls.Values)
				if(c is IMovableControlWithSource)
					if(((IMovableControlWithSource)c).Source.ToUpper()==source.ToUpper())
					l.Add(c); 
			return l;
		}

		/// <summary>
		/// The detachable fix runs before EndCurrentEdit so the value is in the bound row when the
		/// expressions listed on the control are evaluated again.
		/// </summary>
		public void AfterLeaveControl(Control control)
		{

			MovableStatic.endCurrentEditFixForDetachables(control,dataTable);

			BindingContext[DataSource].EndCurrentEdit();

			
			if(control is IMovableControl)
			{
				IMovableControl ctrl=(IMovableControl)control;
				if (ctrl.ExpressionsToRefresh!=null)
					foreach (MovableExpression expression in ctrl.ExpressionsToRefresh)
						expression.Text=expression.Evaluate();
			}
		}

		#endregion

		#region New

		/// <summary>
		/// Returns seven pooled strings in a fixed order; callers rely on their positions.
		/// </summary>
		internal static string[] GetStringKeys()
		{
			return new string[]
			{
				StringPool.GetString(30987),
				StringPool.GetString(30970),
				StringPool.GetString(62139),
				StringPool.GetString(72334),
				StringPool.GetString(25961),
				StringPool.GetString(61780),
				StringPool.GetString(85194)
			};
		}

		/// <summary>
		/// Maximizes only in Normal mode when the sequence's full-screen flag is true, then focuses
		/// the first control of the selected tab page, if there is one.
		/// </summary>
		private void OnFormLoad(object sender, EventArgs e)
		{
			if(formMode==BookingFormMode.Normal)
				if(Convert.ToBoolean(bookingEngine.SEQUENC["LEXIC_PLEIN_ECRAN"])==true)
					this.WindowState=System.Windows.Forms.FormWindowState.Maximized;

			
			if(pageTabs.SelectedTab!=null)
				((BookingTabItem)pageTabs.SelectedTab).Page.FocusFirstControl();

		}
		/// <summary>
		/// Setting e.Cancel keeps the form open when the user answers No; Param mode prompts on
		/// MovableStatic.Modif, Normal mode on IsModified, both only when not Saved.
		/// </summary>
		private void HandleFormClosing(object sender, FormClosingEventArgs e)
		{
			if(formMode==BookingFormMode.Param)
			{
				if(MovableStatic.Modif && !Saved)
					if(!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue,8)))
					e.Cancel=true;
			}
			else
			{
				if(IsModified)
					if(!Saved)
						if(!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue,8)))
						e.Cancel=true;
			}
		}
		/// <summary>
		/// In Normal mode the handler is detached so the engine stops calling into this form, and
		/// the customizer receives the form before the engine is closed.
		/// </summary>
		private void HandleFormClosed(object sender, FormClosedEventArgs e)
		{
			if(formMode==BookingFormMode.Param)
				MovableStatic.EndParam();

			if(formMode==BookingFormMode.Normal)
			{
				bleuButton.save_config();

				if(bookingEngine !=null)
				{
					bookingEngine.RegimeChangedByCustomerSupplier -= new BookingEngine.RegimeChangedByCustomerSupplierEventHandler(OnRegimeChangedByCustomerSupplier);

					// After a save in an engine not created for an existing booking, and when the
					// sequence option is set, the journal's job record is marked as updated through
					// a one-shot timer once the close has finished.
					if(saveOnClose && !bookingEngine.createdForExistingBooking )
						if(Convert.ToBoolean(bookingEngine.SEQUENC[StringPool.GetString(70114)]))
							if(Globals.EngineCptaInstance.entriesByKey.ContainsKey(bookingEngine.Journal))
								new TimerOneShot(new EventHandler(OnDeferredActionTimer),Globals.EngineCptaInstance.entriesByKey[bookingEngine.Journal]);

					if(bookingEngine.CustomizerObject!=null)
						if(bookingEngine.CustomizerObject is IFormClosedCustomizer)
						{
						IFormClosedCustomizer customizer = (IFormClosedCustomizer)bookingEngine.CustomizerObject;
						customizer.FormClosedCustomize(this);
						}

					bookingEngine.Close();
				}

			}
		}

		/// <summary>
		/// The timer's Tag holds the JobRecord given when the timer was created; its Id and Name
		/// reopen the booking through the main window.
		/// </summary>
		private void OnDeferredActionTimer(object sender,EventArgs e)
		{
			TimerOneShot t=(TimerOneShot)sender;
			JobRecord dI=(JobRecord)t.Tag;
			Globals.MainInstance.ShowBooking(dI.Id,dI.Name,true);
		}

		/// <summary>
		/// In Normal mode the End key acts only while valider is enabled; the tab validation result
		/// is passed to a one-shot timer as its tag.
		/// </summary>
		public void EndKeyAction(KeyEventArgs e)
		{
			if(formMode==BookingFormMode.Param)
			{
				e.Handled=true;
				MovableStatic.bleuProParam.buttonXProValide.Focus();
				MovableStatic.bleuProParam.buttonXProValide.PerformClickInButton();
			}
			else
			{
				if(valider.Enabled)
				{
					e.Handled=true;
					bool valid=ControlValidator.ValidateSelectedTab(pageTabs);
					new TimerOneShot(new EventHandler(OnValidateTimer),valid);
				}
			}
		}
		/// <summary>
		/// Focuses valider, then clicks it only when the tag converts to false.
		/// </summary>
		private void OnValidateTimer(object sender, EventArgs e) 
		{ 
			valider.Focus();
			if(Convert.ToBoolean(((Timer)sender).Tag)==false)
					valider.PerformClickInButton();
		}

		public void PassKeyDown(KeyEventArgs e)
		{
			HandlePageKeys(this,e);
		}
		/// <summary>
		/// PageDown needs more than one tab and PageUp at least one, and both need a selected tab;
		/// End with no modifier runs EndKeyAction.
		/// </summary>
		private void HandlePageKeys(object sender, KeyEventArgs e)
		{
			// une autre facon plus prudente d'intercepter PageUp PageDown
			if(e.KeyCode==Keys.Next)
				if(pageTabs.Tabs.Count>1)
					// pour éviter de faire crasher sur certains documents erronés
					if(pageTabs.SelectedTab!=null)
					{
						MovableStatic.InterceptPageDown(this,e);
						return;
					}
			if(e.KeyCode==Keys.Prior)
				if(pageTabs.Tabs.Count>0)
					// pour éviter de faire crasher sur certains documents erronés
					if(pageTabs.SelectedTab!=null)
					{
						MovableStatic.InterceptPageUp(this,e);
						return;
					}

			if(e.KeyCode==Keys.End)
				if(e.Modifiers==0)
					EndKeyAction(e);

		}

		/// <summary>
		/// Builds "user - document label localized label - number - date - currency"; the label is
		/// a transfer or payment label only for Type 1 or 2 when AFFDOCCLI is set, otherwise it
		/// comes from xLibTypeDoc.
		/// </summary>
		private void UpdateCaption()
		{
			bool afficheCode=Convert.ToBoolean(bookingEngine.SEQUENC["AFFDOCCLI"]);
			long numPiece=Convert.ToInt64(bookingEngine.PIEDS_C["NUMERO"]);
		


			Text=bookingEngine.UserName+ " - ";

			if(this.Type==1 && afficheCode!=false) // transfert
			{
			this.Text+=_Divers.Iif_langue(Globals.Langue,
			"Transfert N°"			,
			"Mouvement N°"			,
			"Transfer No"			);
			}
			else if(this.Type==2 && afficheCode!=false) // acompte
			{
				this.Text+=_Divers.Iif_langue(Globals.Langue,
				"Acompte N°",
				"Vorschuß Nr",
				"Payment N°");
			}
			else
			{
				this.Text+=xFunctions.xLibTypeDoc(StringPool.GetString(29574),Type,Globals.Langue);
			}

			Text+=" "+_Divers.GetLocalizedLabel(bookingEngine.SEQUENC)+" - ";
			// An unnumbered piece (NUMERO 0) shows "R&D " followed by the next number for the
			// period start and a pooled suffix; the date uses MM/dd/yyyy when Globals.DateMDY is
			// set, otherwise dd/MM/yyyy.
			Text+=(numPiece!=0? numPiece.ToString() :  "R&D "+ _Divers.GetNextNumber(bookingEngine.SEQUENC,Convert.ToDateTime(bookingEngine.PIEDS_C["PERIMIN"]))+StringPool.GetString(940379) )+	 " - "	+

				Convert.ToDateTime(bookingEngine.PIEDS_C["PIEC_D"]).ToString(Globals.DateMDY? "MM/dd/yyyy":"dd/MM/yyyy",DateTimeFormatInfo.InvariantInfo)+" - "	+

				(bookingEngine.PIEDS_C["DEVISEINV"].ToString()	);

		}

		
		#endregion


		#region Customer Actions

		/// <summary>
		/// Commits pending edits first so UpdateAmounts works from the current field values.
		/// </summary>
		internal void RefreshAmounts()
		{
			((Form)this).BindingContext[DataSource].EndCurrentEdit();

			bookingEngine.UpdateAmounts();
		}

		private void OnDateBoxLeave(object sender, System.EventArgs e)
		{
			// isDateChanging blocks re-entry while the dialog or the replacements below run; it is
			// cleared at the end.
			if(isDateChanging)
				return;
			isDateChanging=true;

			MovableDateTimeBox b = (MovableDateTimeBox)sender;
			if(!b.ReadOnly)
				if(b.Value!=b.ValueWhenEnter)
				{
					DateTime dmin = Convert.ToDateTime(bookingEngine.PIEDS_C["PERIMIN"]);
					DateTime dmax = Convert.ToDateTime(bookingEngine.PIEDS_C["PERIMAX"]);

					// si la date n'est pas de la période courante
					if(b.Value<dmin || b.Value>dmax)
					{
						// AVEC_CHG_DATE gives 2 and AVEC_ETENDRE_PERIODE gives 1, with no prompt;
						// otherwise the user picks. 1 extends the period, 3 or a failed extension
						// restores ValueWhenEnter, and 2 keeps the new date.
						int answer;
						// si mise a jour auto de la date, si mise a jour auto de la période

						if(Convert.ToBoolean(bookingEngine.SEQUENC["AVEC_CHG_DATE"]))
							answer=2;
						else if(Convert.ToBoolean(bookingEngine.SEQUENC["AVEC_ETENDRE_PERIODE"]))
							answer=1;
						else
							answer=Dialogs.Answer3Buttons(
								Api.Iif_langue(Globals.Langue,39) // Date en dehors de la période...
								,_Divers.Iif_langue(Globals.Langue,
								"Modifier la date et changer la période et l'exercice",
								"Das datum, den Zeitraum und das Geschäftsjahr ändern",
								"Change the date, the period and the annual report"),
								
								_Divers.Iif_langue(Globals.Langue,
								"Etendre la date de la période",
								"Das Datum und den Zeitraum ausweiten",
								"Extend the date of the period"	),
								Api.Iif_langue(Globals.Langue,1));

						// cherche en premier la cause un Etendre la période que l'on pourrait annuler en revenant sur l'ancienne date
						bool ok=true;
						if(answer==1)
						{
							ok=bookingEngine.PeriodFromDate(b.Value);

							// When the period changes in the Cpta nature, VAT codes are reloaded
							// for the new period.
							if(Globals.ParamsMap["NATURE"]=="Cpta" && linesEditor!=null)
								linesEditor.ReloadVatCodes(true);
						}

						if(answer==3 || ok==false)
						{
							// on reviens sur l'ancienne date
							Api.SmartReplace(bookingEngine.PIEDS_C,"PIEC_D" ,b.ValueWhenEnter); 
						}


						// Refreshes the caption because its provisional number depends on the
						// period start.
						UpdateCaption();
					}
				}

			// For Type 1 or 2, the due date is recomputed when the date changed or DATE_ECH is
			// still DateTime.MinValue, adding the customer's (Type 1) or supplier's (Type 2) J_ECH
			// term.
			if(Type<=2)
				if(b.Value!=b.ValueWhenEnter || Convert.ToDateTime(bookingEngine.PIEDS_C["DATE_ECH"])==DateTime.MinValue)
				{
					if(Type==1)
						if(bookingEngine.CustomerRow!=null)
							Api.SmartReplace(bookingEngine.PIEDS_C,"DATE_ECH" ,MercatorApi.Api.AddDate(b.Value,bookingEngine.CustomerRow["J_ECH"].ToString()));
					if(Type==2)
						if(bookingEngine.SupplierRow!=null)
							Api.SmartReplace(bookingEngine.PIEDS_C,"DATE_ECH" ,MercatorApi.Api.AddDate(b.Value,bookingEngine.SupplierRow["J_ECH"].ToString()));
				}

			// Runs on every leave, whether or not the date changed.
			ConfirmExchangeRateChange();

			// The null-conditional call skips the reload when no lines editor exists.
			if(Globals.ParamsMap["NATURE"]==StringPool.GetString(30349)
				|| Convert.ToBoolean(bookingEngine.SEQUENC["AVEC_CHG_DATE"]))
				linesEditor?.ReloadVatCodes(true);

			isDateChanging=false;
		}


	#endregion Customer Actions
	}

}

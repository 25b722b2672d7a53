/*
 * Manages a billing form's block of nine payment rows, each a payment-type combo and an amount
 * input found by name with the row number as suffix. The rows read from and write to the document
 * footer row Engine.PIEDS, with optional per-row currency and rate columns when HasPayTermColumns
 * is set. UpdateAmounts is the hub: currency changes, POS status changes and the deferred
 * default-payment step all end by calling it to recompute the paid total and DeltaValue. Pay-term
 * readiness and debit lock a row once it has been charged.
 */
using System;
using System.Text;
using System.Data;
using System.ComponentModel;
using RennoRio.MovableControls.Interfaces;
using System.Windows.Forms;
using MercatorController;
using MercatorApi;
using MercatorPayTerm;
using RennoRio.Forms.Billing.BillingClasses;
using DevComponents.DotNetBar.Validator;

namespace RennoRio.Forms.Billing.BillingObjects
{
	////////////////////////////////////////////////////
	/////////////// CLASSE ///////////////////
	//////////////////////////////////////////////////
	/// <summary>
	/// Represente un controle de payements
	/// </summary>
	public partial class PaymentsClassic : Payments, IControlWithFocusForEnterStop
	{
        #region Procedures et Fonctions
        #region Boutons / Actions
        private void OnPaymentTypeChanged( object sender, RennoRio._BaseClasses.ComboBoxExReadOnly.SelectedValueChangedAfterValidatedEventArgs e )
		{
			if( ReadOnly )
			{
				return;
			}
			RennoRio._BaseClasses.BindableComboBox aComboBox = (RennoRio._BaseClasses.BindableComboBox)sender;
			if( HasPayTermColumns )
			{
				if( aComboBox.SelectedValue != null && UserMode )
				{
                    // The selected value is looked up as an iddev in dt_devises; CRSDECIM gives
                    // that currency's number of decimals for the row's amount input.
                    DataRow[] aDrs = dt_devises.Select($"iddev='{Api.UnquoteSql( aComboBox.SelectedValue.ToString() )}'" );
					if( aDrs.Length > 0 )
					{
						int aCrsDecim = Convert.ToInt32( aDrs[ 0 ]["CRSDECIM"] );
						// The row suffix is the last character of the combo's name, so this
						// handler relies on the combos ending in a single digit 1 to 9.
						RennoRio._BaseClasses.BindableDoubleInput TbxDocedit = (RennoRio._BaseClasses.BindableDoubleInput)inputsPanel.Controls[ "doubleInputDevPaimed" + Api.Right( aComboBox.Name, 1 ) ];
						// With CRSDECIM 0 the format is just "F"; with 2 it gets the pooled string
						// and two dots.
						TbxDocedit.DisplayFormat = "F" + (aCrsDecim > 0 ? StringTable.StringPool.GetString( 4744 ) : "") + Api.Replicate( ".", aCrsDecim );

					}
					// Stores the exchange rate of the chosen currency at the invoice date DATEFACT
					// in the row's CRSPAIED column, which UpdateAmounts then uses to convert the
					// row.
					Api.SmartReplace( Engine.PIEDS, "CRSPAIED" + Api.Right( aComboBox.Name, 1 ), xFunctions.xCours( aComboBox.SelectedValue.ToString(), Convert.ToDateTime( Engine.PIEDS["DATEFACT"] ) ), 7 );
					this.UpdateAmounts();
				}
			}
		}
		protected internal override void Loaded()
		{
			// All panels and lines copy the parent's background so the control blends into
			// whichever form hosts it.
			this.BackColor = this.Parent.BackColor;
			inputsPanel.BackColor = this.Parent.BackColor;
			footerPanel.BackColor = this.Parent.BackColor;
			headerPanel.BackColor = this.Parent.BackColor;
			bottomLine.BackColor = this.Parent.BackColor;
			topLine.BackColor = this.Parent.BackColor;
			leftSeparator.BackColor = this.Parent.BackColor;
			sideLine.BackColor = this.Parent.BackColor;
			// The first payment combo gets focus when a check fails, and the cash register input
			// is kept as the cash control.
			controlToFocusIfChechReturnsError = firstPaymentLabel;
			caisseControl = cashRegisterInput;
		}
		internal override void SetPosStatus( string status )
		{
			base.SetPosStatus( status );
			cashRegisterInput.DisplayFormat = Engine.DisplayFormat;
			paidAmountInput.DisplayFormat = cashRegisterInput.DisplayFormat;
			changeInput.DisplayFormat = cashRegisterInput.DisplayFormat;
			// With pay-term columns, each row's amount format is set per currency in
			// OnPaymentTypeChanged, so the common format is applied only without them.
			if( !HasPayTermColumns )
			{
				firstReadOnlyInput.DisplayFormat = cashRegisterInput.DisplayFormat;
				for( int nLig = 1; nLig <= 9; nLig++ )
				{
					RennoRio._BaseClasses.BindableDoubleInput t = (RennoRio._BaseClasses.BindableDoubleInput)inputsPanel.Controls[ "doubleInputDevPaimed" + nLig.ToString() ];
					t.DisplayFormat = cashRegisterInput.DisplayFormat;
				}
			}
			this.UpdateAmounts();
		}
		public void FocusForEnterStop()
		{
			this.firstPaymentLabel.Focus();
		}
		/// <summary>
		/// The parameter named ReadOnly hides the control's ReadOnly property inside this method.
		/// </summary>
		internal override void OnPrepareStateChanged( PrepareEnum ReadOnly )
		{
			if( ReadOnly == PrepareEnum.NoPayment )
			{
				for( int nLig = 1; nLig <= 9; nLig++ )
				{
                    RennoRio._BaseClasses.BindableComboBox t = (RennoRio._BaseClasses.BindableComboBox)inputsPanel.Controls[$"bindableComboBoxPaimed{nLig.ToString()}"];
					// Only combos whose state actually changes are touched, so cachedValue is not
					// reset on combos already in the target state.
					if( !t.ReadOnly )
					{
						t.ReadOnly = true;
						t.cachedValue = (short)0;
					}
				}
			}
			else
			{
				for( int nLig = 1; nLig <= 9; nLig++ )
				{
                    RennoRio._BaseClasses.BindableComboBox t = (RennoRio._BaseClasses.BindableComboBox)inputsPanel.Controls[ "bindableComboBoxPaimed" + nLig.ToString() ];
					if( t.ReadOnly )
					{
						t.ReadOnly = false;
						t.cachedValue = null;
					}
				}
				// For an existing document the default payment is prepared at most once, guarded
				// by paiem_def_done, and only when the sequence defines a default code.
				if( !Engine.IsNew && !paiem_def_done )
				{
					if( Convert.ToInt32( Engine.SEQUENC["CODEPAIED"] ) != 0 )
					{
						// Runs OnPrepareTimerElapsed once, later, from a one-shot timer.
						new RennoRio._BaseClasses.TimerOneShot( new EventHandler( OnPrepareTimerElapsed ) );
					}
				}
			}
		}
		private void OnPrepareTimerElapsed( object sender, EventArgs e )
		{
            int ndecimpc = Convert.ToInt32( Engine.PIEDS["CRSDECIM"] );
            // Set first, so a later prepare-state change does not schedule this step again.
            paiem_def_done = true;
            // On prepare l'affichage des paidEd
            if( firstPaymentLabel.SelectedValue == null || firstPaymentLabel.SelectedValue.ToString() != Engine.SEQUENC["CODEPAIED"].ToString() )
            {
                firstPaymentLabel.SelectedValue = Engine.SEQUENC["CODEPAIED"];
            }
            // && binds tighter than ||, so this reads: (APAYDET and nothing due yet and a positive
            // total) or (APAYTOT and a non-zero total). Example: APAYDET true, amount due 0,
            // TOTTTC 12.50 with 2 decimals gives an amount due of 12.50.
            if( Convert.ToBoolean( Engine.SEQUENC["APAYDET"] ) && Math.Round( amountDueInput.Value, 5 ) == 0 && Math.Round( Convert.ToDouble( Engine.PIEDS["TOTTTC"] ), ndecimpc ) > 0 ||
				Convert.ToBoolean( Engine.SEQUENC["APAYTOT"] ) && Math.Round( Convert.ToDouble( Engine.PIEDS["TOTTTC"] ), ndecimpc ) != 0 )
			{
				amountDueInput.Value = Convert.ToDouble( Engine.PIEDS["TOTTTC"] );
				amountDueInput.Focus();
			}
			// Passing true forces DeltaValue to be computed even when every amount is zero.
			this.UpdateAmounts( true );
		}
		protected internal override void UpdateAmounts()
		{
			UpdateAmounts( false );
		}
		protected internal override void UpdateAmounts( bool prepareEnd )
		{
			base.UpdateAmounts();
			// No input controls yet means the rows are not built, so nothing can be read or
			// enabled.
			if( inputsPanel.Controls.Count == 0 )
			{
				return;
			}
			Int32 ndecimpc = Convert.ToInt32( Engine.PIEDS["CRSDECIM"] );
			// Pushes any pending edit into PIEDS before its columns are read below.
			this.BindingContext[ Engine.PIEDS.Table ].EndCurrentEdit();
			// These are cleared here and refilled in the loop with the last row whose payment
			// currency differs from the document currency.
			this.lastIdDev = null;
			this.lastCrs = 0;
			this.lastDisplayFormat = null;
			this.lastLibDev = null;
            // On assure l'arrondi aux 5 cts d'euros
            if( manageArr5cents )
            {
                // RDDARR keeps the gap between the total and its 5-cent rounding; for example
                // 12.52 rounded to 12.50 leaves 0.02.
                arr5cents = Api.RoundEuro( Convert.ToDouble( Engine.PIEDS["TOTTTC"] ) );

                Api.SmartReplace( Engine.PIEDS, "ARRONRND", Engine.SEQUENC["TRAITETTC"] );
                Api.SmartReplace( Engine.PIEDS, "RDDARR", Convert.ToDouble(Engine.PIEDS["TOTTTC"]) - arr5cents );
            }
            Double xtotal = 0d;
			for( int nLig = 1; nLig <= 9; nLig++ )
			{
				String aSfx = nLig.ToString();
				// A row without a payment code must not count, so its amount is zeroed unless the
				// document is read-only.
				if( Convert.ToInt32( Engine.PIEDS["CODEPAIED" + aSfx] ) == 0 && !Engine.ReadOnly )
				{
                    Api.SmartReplace( Engine.PIEDS, "VERSDEV" + aSfx, 0d, 5 );
                }
				if( !HasPayTermColumns )
				{
					xtotal += Convert.ToDouble( Engine.PIEDS["VERSDEV" + aSfx] );
				}
				else
				{
					// Each row is converted into document currency as amount times rate divided by
					// Engine.Conversion and rounded to CRSDECIM. Example: 10 at rate 1.1 with
					// Conversion 1 and 2 decimals adds 11.00.
					xtotal += Math.Round( Convert.ToDouble( Engine.PIEDS["VERSDEV" + aSfx] ) * Convert.ToDouble( Engine.PIEDS["CRSPAIED" + aSfx] ) / Engine.Conversion, ndecimpc );

					if( Engine.PIEDS["CODDEVPAI" + aSfx].ToString() != Engine.PIEDS[ "CODDEV" ].ToString() )
					{
						lastIdDev = Engine.PIEDS["CODDEVPAI" + aSfx].ToString();
						lastLibDev = ( (RennoRio._BaseClasses.BindableComboBox)inputsPanel.Controls[StringTable.StringPool.GetString( 1072147 ) + aSfx] ).Text;
						lastCrs = Convert.ToDouble( Engine.PIEDS["CRSPAIED" + aSfx] );
						lastDisplayFormat = ( (RennoRio._BaseClasses.BindableDoubleInput)inputsPanel.Controls["doubleInputDevPaimed" + aSfx] ).DisplayFormat;
					}
				}

				RennoRio._BaseClasses.BindableComboBox aComboBox = (RennoRio._BaseClasses.BindableComboBox)inputsPanel.Controls["bindableComboBoxPaimed" + aSfx];
				RennoRio._BaseClasses.BindableDoubleInput aDoubleInputVersdev = (RennoRio._BaseClasses.BindableDoubleInput)inputsPanel.Controls["doubleInputDevPaimed" + aSfx];
				// An amount is enterable only when the row has a payment code and its combo is
				// enabled, so rows locked after a debit stay locked.
				aDoubleInputVersdev.Enabled = Convert.ToInt32( Engine.PIEDS["CODEPAIED" + aSfx] ) > 0 && aComboBox.Enabled;

			}
            firstReadOnlyInput.Value = xtotal;
            this.cashRegisterInput.Value = xtotal;
            // If the total paid, invoice total and VERSDEV are all zero and prepareEnd is false,
            // the delta stays 0. Otherwise paid 20 against TOTTTC 18.40 gives 1.60.
            if( prepareEnd || Math.Round( xtotal, 5 ) != 0 || Convert.ToDouble( Engine.PIEDS["TOTTTC"] ) != 0 || Math.Round(Convert.ToDouble(Engine.PIEDS["VERSDEV"]),5) != 0)
			{
                DeltaValue = xtotal - Convert.ToDouble( Engine.PIEDS["TOTTTC"] );
			}
			else
			{
				this.DeltaValue = 0d;
			}
			this.UpdateAmountsInPanel( ndecimpc, changeInput.Value, amountLabel, amountTextBox, remarkTextBox, cashRegisterInput );
		}
		private void OnAmountKeyPressed( object sender, RennoRio._BaseClasses.DoubleInputReadOnlyPro.KeyPressedRefusedEventArgs e )
		{
			RennoRio._BaseClasses.BindableDoubleInput doubleInput = (RennoRio._BaseClasses.BindableDoubleInput)sender;
            // Space opens the meal-voucher popup with the field's value and the amount still due,
            // which is the negated delta.
            if (e.KeyChar == ' ')
            {
                // A disposed or hidden popup is rebuilt so it shows current values; a visible one
                // is reused and only moved and raised.
                if( MealVouchersPopup == null || MealVouchersPopup.IsDisposed || !MealVouchersPopup.Visible )
                {
                    if( MealVouchersPopup != null )
                        MealVouchersPopup.Dispose();
                    MealVouchersPopup = new MealVouchersClassicPopup( doubleInput.Value, -this.DeltaValue, doubleInput.DisplayFormat );
                }
                MealVouchersPopup.PositionNearControl( doubleInput );
                if( !MealVouchersPopup.Visible )
                {
                    MealVouchersPopup.Show( Globals.ScreenWindow );
                }
                else
                {
                    MealVouchersPopup.BringToFront();
                }
            }
        }
        private void PositionCountInput( object sender, EventArgs e )
		{
			// Keeps the count input 5 pixels below its label whenever the label moves or resizes.
			countInput.Top = countLabel.Top + countLabel.Height + 5;
		}
		internal override RetIsPaymentReadyForPayTerm GetPayTermReadiness( Int32 row )
		{
            RetIsPaymentReadyForPayTerm ret = new RetIsPaymentReadyForPayTerm();

            PaymentComboBox c = (PaymentComboBox)inputsPanel.Controls["bindableComboBoxPaimed" + row.ToString()];
			// Rows already debited (isEnabledOnLoad cleared by AfterPayTermDebit) or without a
			// payment type return an empty result.
			if( !c.isEnabledOnLoad )
			{
				return ret;
			}
			if( c.SelectedValue == null )
			{
				return ret;
			}
			RennoRio._BaseClasses.BindableDoubleInput d = (RennoRio._BaseClasses.BindableDoubleInput)inputsPanel.Controls["doubleInputDevPaimed" + row.ToString()];
			RetIsPaymentReadyForPayTerm retd = null;
			// Each pay term is asked in order; the first non-null answer wins and is tagged with
			// the pay term that produced it.
			foreach( PayTerm pt in Globals.PayTerms )
			{
				if( HasPayTermColumns )
				{
					RennoRio._BaseClasses.BindableComboBox e = (RennoRio._BaseClasses.BindableComboBox)inputsPanel.Controls[StringTable.StringPool.GetString( 1072147 ) + row.ToString()];
					retd = pt.GetRetIsPaymentReady( row, d.Value, c.SelectedValue,
						Engine.PIEDS["CODDEV"].ToString(), e.SelectedValue, Engine.DataSet, HasPayTermColumns, Globals.Langue );
				}
				else
				{
					retd = pt.GetRetIsPaymentReady( row, d.Value, c.SelectedValue, 
						Engine.PIEDS["CODDEV"].ToString(), null, Engine.DataSet, HasPayTermColumns, Globals.Langue );
				}
				if( retd != null )
				{
					retd.PayTerm = pt;
					return retd;
				}
			}
            return ret;
        }
		internal override void AfterPayTermDebit( Int32 row )
		{
			PaymentComboBox comboBoxPaiement = (PaymentComboBox)inputsPanel.Controls[ "bindableComboBoxPaimed" + row.ToString() ];
			comboBoxPaiement.Enabled = false;
			// Clearing isEnabledOnLoad makes GetPayTermReadiness skip this row from now on.
			comboBoxPaiement.isEnabledOnLoad = false;
			RennoRio._BaseClasses.BindableDoubleInput doubleInputVersdev = (RennoRio._BaseClasses.BindableDoubleInput)inputsPanel.Controls[ "doubleInputDevPaimed" + row.ToString() ];
			doubleInputVersdev.Enabled = false;
			if( HasPayTermColumns )
			{
				RennoRio._BaseClasses.BindableComboBox comboBoxDevise = (RennoRio._BaseClasses.BindableComboBox)inputsPanel.Controls[ StringTable.StringPool.GetString( 1072147 ) + row.ToString() ];
				comboBoxDevise.Enabled = false;
			}
		}
		internal override void ApplyPaymentTypeLabel( Int32 row, Object value, String columnName )
		{
            RennoRio._BaseClasses.BindableComboBox a0 = (RennoRio._BaseClasses.BindableComboBox)inputsPanel.Controls[ "bindableComboBoxPaimed" + row.ToString() ];
			// Writes the value straight into the row's CODEPAIED column of PIEDS.
			Engine.PIEDS["CODEPAIED" + row.ToString()] = value;
		}
		private void OnCountInputValidating( object sender, EventArgs e )
		{
			// Read-only mode uses the custom highlight, editable mode blue; PosDisplayPending asks
			// for the POS display to be refreshed.
			ValidationHighlighter.SetHighlightColor( this.countInput, this.ReadOnly ? eHighlightColor.Custom : eHighlightColor.Blue );
            PosDisplayPending = true;
        }
		private void OnCountInputValidated( object sender, EventArgs e )
		{
			ValidationHighlighter.SetHighlightColor( this.countInput, eHighlightColor.None );
		}
		#endregion
		#endregion
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			// The popup is created by this control and is not in components, so it must be
			// disposed here.
			if( disposing && MealVouchersPopup != null )
			{
				MealVouchersPopup.Dispose();
			}
			base.Dispose( disposing );
		}
	}
}

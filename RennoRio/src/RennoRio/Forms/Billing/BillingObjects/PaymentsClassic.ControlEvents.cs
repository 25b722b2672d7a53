/*
 * Sets up and drives the classic payment panel, which has nine payment slots bound to
 * Engine.PIEDS. Each slot has a payment-mode combo (Cb_PaN), a currency combo (Cd_PaN) when
 * HasPayTermColumns, and an amount input (Be_PaN). OnAfterRead configures and binds the slots
 * once, subscribes the selection handler, and recomputes totals through UpdateAmounts on every
 * read. OnPaymentSelectionChanged and RestoreAmount share the isInitialized flag, which keeps the
 * handler from running again while a deferred amount write is pending. The key handlers move focus
 * from mode to currency to amount to the next slot, sometimes through TimerOneShot so the move
 * happens after the current event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using MercatorApi;
using RennoRio._BaseClasses;
using System.Windows.Forms;
using RennoRio.Interfaces;
using RennoRio.MovableControls.Interfaces;

namespace RennoRio.Forms.Billing.BillingObjects
{
	public partial class PaymentsClassic : Payments, IControlWithFocusForEnterStop
	{
		#region OnAfterRead

		public override void OnAfterRead(EventArgs e)
		{
			base.OnAfterRead(e);
			// firstPaymentLabel's DataSource marks whether setup has run; once set, later reads
			// skip this block, so handlers are not subscribed twice.
			if (firstPaymentLabel.DataSource == null)
			{
				// Initialisation des combos
				for (int i = 1, loopTo = 9; i <= loopTo; i++)
				{
					var cb = (BindableComboBox)inputsPanel.Controls["Cb_Pa" + i.ToString()];
					cb.DisplayMember = "DescrPay";
					cb.ValueMember = "IdPayMode";
					// Each combo gets its own copy of the table, so a selection in one combo does
					// not move the binding position of the others.
					cb.DataSource = Engine.PAIEM.Copy();
					if (HasPayTermColumns)
					{
						var cbd = (BindableComboBox)inputsPanel.Controls["Cd_Pa" + i.ToString()];
						cbd.DisplayMember = "DescrDev";
						cbd.ValueMember = "IdDevice";
						cbd.DataSource = dt_devises.Copy();
					}

					var bd = (BindableDoubleInput)inputsPanel.Controls["Be_Pa" + i.ToString()];
					bd.DisplayFormat = Engine.DisplayFormat;
				}

				firstReadOnlyInput.DisplayFormat = Engine.DisplayFormat;
				paidAmountInput.DisplayFormat = Engine.DisplayFormat;
				changeInput.DisplayFormat = Engine.DisplayFormat;
				cashRegisterInput.DisplayFormat = Engine.DisplayFormat;
				// Every bindable control in the panel is bound to the PIEDS table, the footer row
				// that the slot names index into.
				foreach (Control ctl in inputsPanel.Controls)
				{
					if (ctl is IBindableControl)
					{
						((IBindableControl)ctl).CreateBinding(Engine.PIEDS.Table);
					}
				}

				paidAmountInput.CreateBinding(Engine.PIEDS.Table);
				changeInput.CreateBinding(Engine.PIEDS.Table);
				// Paid and change amounts are bound for display only.
				paidAmountInput.Enabled = false;
				changeInput.Enabled = false;
				for (int i = 1, loopTo1 = 9; i <= loopTo1; i++)
				{
					var cb = (BindableComboBox)inputsPanel.Controls["Cb_Pa" + i.ToString()];
					cb.SelectedValueChanged += OnPaymentSelectionChanged;
				}

				if (HasPayTermColumns)
				{
					for (int i = 1, loopTo2 = 9; i <= loopTo2; i++)
					{
						// Only slots whose currency differs from the document's Id_Devise get
						// their own format. For example, NDec 2 gives "N" + "0." + "00" = "N0.00",
						// while NDec 0 gives "N".
						if (Engine.PIEDS["Id_Devise" + i.ToString()].ToString() != Engine.PIEDS["Id_Devise"].ToString())
						{
							var dtl = dt_devises.Select(string.Format("IdDevice={0}", Api.UnquoteSql(Engine.PIEDS["Id_Devise" + i.ToString()].ToString())));
							if (dtl.Length > 0)
							{
								int ndec = Convert.ToInt32(dtl[0]["NDec"]);
								var be = (BindableDoubleInput)inputsPanel.Controls["Be_Pa" + i.ToString()];
								be.DisplayFormat = "N" + (ndec > 0 ? "0." : "") + Api.Replicate("0", ndec);
							}
						}
					}
				}

				var sbLib = new StringBuilder();
				foreach (DataRow dr in Engine.PAIEM.Rows)
					sbLib.Append((sbLib.Length > 0 ? " ; " : "") + dr["DescrPay"]);
				captionLabel.Text = sbLib.ToString();
				foreach (string key in MercatorPayTerm.PayTerm.AllPayTerms)
				{
					if (Engine.PIEDS.Table.Columns.Contains(key))
					{
						string val = Engine.PIEDS[key].ToString();
						// An empty pay-term string is set to nine 'N' characters, one per slot,
						// and written back to PIEDS so the loop below can index positions 0 to 8.
						if (val == "")
						{
							val = "NNNNNNNNN";
							Engine.PIEDS[key] = val;
						}

						for (int i = 1; i <= 9; i++)
						{
							// A '1' at position i-1 means slot i is flagged for that pay term, and
							// AfterPayTermDebit is applied to it.
							if (val[i - 1] == '1')
							{
								AfterPayTermDebit(i);
							}
						}
					}
				}
			}

			// This runs on every read, including reads after the first setup.
			UpdateAmounts();
		}

		#endregion

		#region OnReadOnlyChanged

		public override void OnReadOnlyChanged(EventArgs e)
		{
			base.OnReadOnlyChanged(e);
			for (int i = 1, loopTo = 9; i <= loopTo; i++)
			{
				var cb = (BindableComboBox)inputsPanel.Controls["Cb_Pa" + i.ToString()];
				cb.ReadOnly = ReadOnly;
				if (ReadOnly)
				{
					// While read-only, the combo keeps its current selection in cachedValue; the
					// value is cleared again when editing is allowed.
					cb.cachedValue = cb.SelectedValue;
				}
				else
				{
					cb.cachedValue = null;
				}

				var be = (BindableDoubleInput)inputsPanel.Controls["Be_Pa" + i.ToString()];
				if (HasPayTermColumns)
				{
					cb = (BindableComboBox)inputsPanel.Controls["Cd_Pa" + i.ToString()];
					cb.ReadOnly = ReadOnly;
				}

				be.ReadOnly = ReadOnly;
			}

			// The count input is also locked when the engine itself is read-only, and its spinner
			// is hidden whenever input is locked.
			countInput.IsInputReadOnly = ReadOnly || Engine.ReadOnly;
			countInput.ShowUpDown = !countInput.IsInputReadOnly;
		}

		#endregion

		#region Bindable

		private void UpdateComboHighlight(object sender, EventArgs e)
		{
			var cb = (BindableComboBox)sender;
			// Blue marks an editable focused field and Custom marks a read-only one;
			// PosDisplayPending is raised each time.
			ValidationHighlighter.SetHighlightColor(cb, ReadOnly ? DevComponents.DotNetBar.Validator.eHighlightColor.Custom : DevComponents.DotNetBar.Validator.eHighlightColor.Blue);
			PosDisplayPending = true;
		}

		private void OnPaymentSelectionChanged(object sender, EventArgs e)
		{
			// SI on modifie les champs du pieds alors qu'on est en train de lire le pieds, ne pas suivre l'évènement
			if (isInitialized | ReadOnly)
				return;
			isInitialized = true;
			var cb = (BindableComboBox)sender;
			// The slot number is the last character of the combo name, so slot numbers are single
			// digits 1 to 9.
			var cd = (BindableComboBox)inputsPanel.Controls["Cd_Pa" + Api.Right(cb.Name, 1)];
			var be = (BindableDoubleInput)inputsPanel.Controls["Be_Pa" + Api.Right(cb.Name, 1)];
			TimerOneShot to = null;
			if (cb.SelectedValue != null && Convert.ToInt32(cb.SelectedValue) > 0)
			{
				cd.Enabled = true;
				be.Enabled = true;
				// Proposer l'insert des sommes nécessaires seulement si on est en train d'insérer et que le reste à payer est <> 0
				if (Convert.ToBoolean(Engine.SEQUENC["IsInsert"]) && Math.Round(Convert.ToDouble(Engine.PIEDS["Be_Pa".ToString() + Api.Right(cb.Name, 1)]), Engine.NDec) == 0 && Math.Round(DeltaValue, Engine.NDec) < 0)
				{
					var kv = new KeyValuePair<string, double>(Api.Right(cb.Name, 1), -DeltaValue);
					// The write is deferred so it happens after the combo has finished updating
					// its binding; the flag stays set until RestoreAmount clears it.
					to = new TimerOneShot(RestoreAmount, kv);
				}
			}
			else
			{
				cd.Enabled = false;
				be.Enabled = false;
				// on met le montant à 0 si on clique sur "pas utilisé"
				if (Math.Round(Convert.ToDouble(Engine.PIEDS["Be_Pa" + Api.Right(cb.Name, 1)]), Convert.ToInt32(Engine.PIEDS["NDec"])) != 0)
				{
					var kv = new KeyValuePair<string, double>(Api.Right(cb.Name, 1), 0d);
					to = new TimerOneShot(RestoreAmount, kv);
				}
			}

			// If nothing was scheduled, the flag is released at once.
			if (to == null)
				isInitialized = false;
		}

		/// <summary>
		/// Timer one shot pour 'rebondir' sur l'evenement du bindablecombobox qui nous rend la main alors que celui-ci n'a pas encore
		/// mis à jour le binding details, resynchronisation du pieds.
		/// </summary>
		private void RestoreAmount(object sender, EventArgs e)
		{
			var to = (TimerOneShot)sender;
			var kv = (KeyValuePair<string, double>)to.Tag;
			// When the panel has controls, the value goes through the amount input and its
			// binding; otherwise it is written straight into PIEDS.
			if (inputsPanel.Controls.Count > 0)
			{
				((BindableDoubleInput)inputsPanel.Controls["Be_Pa" + kv.Key]).Value = kv.Value;
			}
			else
			{
				Engine.PIEDS["Be_Pa" + kv.Key] = kv.Value;
			}

			UpdateAmounts();
			// The flag is released only after UpdateAmounts, so selection events raised while
			// totals are recomputed are ignored.
			isInitialized = false;
		}

		private void ClearComboHighlight(object sender, EventArgs e)
		{
			// Passage d'un bindablecombobox
			var cb = (BindableComboBox)sender;
			ValidationHighlighter.SetHighlightColor(cb, DevComponents.DotNetBar.Validator.eHighlightColor.None);
		}

		private void HighlightAmountInput(object sender, EventArgs e)
		{
			// Passage du bindableDoubleInput
			var be = (BindableDoubleInput)sender;
			ValidationHighlighter.SetHighlightColor(be, ReadOnly ? DevComponents.DotNetBar.Validator.eHighlightColor.Custom : DevComponents.DotNetBar.Validator.eHighlightColor.Blue);
			PosDisplayPending = true;
		}

		private void OnAmountInputValidated(object sender, EventArgs e)
		{
			// Passage du bindableDoubleInput
			var be = (BindableDoubleInput)sender;
			ValidationHighlighter.SetHighlightColor(be, DevComponents.DotNetBar.Validator.eHighlightColor.None);
			if (!ReadOnly)
				UpdateAmounts();
		}

		#endregion

		#region Pa_PaHe_Resize

		private void PositionDivider(object sender, EventArgs e)
		{
			// The header sits 12 pixels below the caption, whose text lists every payment mode.
			headerPanel.Top = captionLabel.Top + captionLabel.Height + 12;
			ResizeDivider(null, null);
		}

		private void ResizeDivider(object sender, EventArgs e)
		{
			// The header fills the remaining height, leaving 1 pixel at the bottom.
			headerPanel.Height = Height - headerPanel.Top - 1;
		}

		#endregion

		#region Bindable KeyDown

		private void OnComboKeyDown(object sender, KeyEventArgs e)
		{
			// Passage d'un bindablecombobox
			var cb = (BindableComboBox)sender;
			var be = (BindableDoubleInput)inputsPanel.Controls["Be_Pa" + Api.Right(cb.Name, 1)];
			var cd = (BindableComboBox)inputsPanel.Controls["Cd_Pa" + Api.Right(cb.Name, 1)];
			// Return moves focus to the slot's currency combo if it exists, otherwise to its
			// amount input.
			if (e.KeyCode == Keys.Return)
			{
				e.Handled = true;
				Control nextControl;
				if (HasPayTermColumns)
				{
					nextControl = cd;
				}
				else
				{
					nextControl = be;
				}

				// When Globals.HostedInVfpFlag is set, focus moves on a TimerOneShot instead of
				// immediately.
				if (Globals.HostedInVfpFlag)
				{
					new TimerOneShot(FocusControlDeferred, nextControl);
				}
				else
				{
					nextControl.Focus();
				}

				return;
			}
			// Touche suppression >> remise à 0
			else if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
			{
				e.Handled = true;
				// Value 0 means "not used"; setting it raises OnPaymentSelectionChanged, which
				// disables the slot's inputs and zeroes its amount.
				cb.SelectedValue = (short)0;
				UpdateAmounts();
				return;
			}
			else if (e.KeyCode == Keys.Add || e.KeyCode == Keys.Back)
			{
			}
			else if (e.KeyCode == Keys.Cancel || e.KeyCode == Keys.Clear)
			{
			}
			else if (e.KeyCode == Keys.Crsel)
			{
			}
			else if (e.KeyCode == Keys.Decimal || e.KeyCode == Keys.Delete)
			{
			}
			else if (e.KeyCode == Keys.Divide)
			{
			}
			else if (e.KeyCode == Keys.Down)
			{
			}
			else if (e.KeyCode == Keys.End)
			{
			}
			else if (e.KeyCode == Keys.Return)
			{
			}
			else if (e.KeyCode == Keys.Escape)
			{
			}
			else if (e.KeyCode == Keys.Exsel)
			{
			}
			else if (e.KeyCode == Keys.Help || e.KeyCode == Keys.Home || e.KeyCode == Keys.Insert || e.KeyCode == Keys.Next)
			{
			}
			else if (e.KeyCode == Keys.Prior || e.KeyCode == Keys.Pause)
			{
			}
			else if (e.KeyCode == Keys.Play || e.KeyCode == Keys.Snapshot || e.KeyCode == Keys.Return)
			{
			}
			else if (e.KeyCode == Keys.Scroll || e.KeyCode == Keys.Space)
			{
			}
			else if (e.KeyCode == Keys.Tab)
			{
			}
			else if (e.KeyCode == Keys.Up)
			{
			}
			else if (e.KeyCode == Keys.Zoom)
			{
			}
			else if (e.KeyCode == Keys.Left)
			{
			}
			else if (e.KeyCode == Keys.Right)
			{
			}
			else
			{
				// Premier caractère de la touche enfoncée en majuscule
				var key = e.KeyCode.ToString().ToUpper();
				// Multi-character key names keep their last character. For example, D5 or NumPad5
				// becomes "5", while A stays "A".
				if (key.Length > 1)
				    key = Api.Right(key, 1).ToUpper();
				// Every mode whose description starts with that character is selected in turn, so
				// the last matching row in PAIEM stays selected, and focus moves each time.
				foreach (DataRow dt_row in Engine.PAIEM.Rows)
				{
					if (Api.Left(dt_row["DescrPay"].ToString(), 1).ToUpper() == key)
					{
						e.Handled = true;
						cb.SelectedValue = dt_row["IdPayMode"];
						Control l_Focus;
						if (HasPayTermColumns)
						{
							l_Focus = cd;
						}
						else
						{
							l_Focus = be;
						}

						l_Focus.Focus();
					}
				}
			}
		}

		private void OnComboEnterFocusAmount(object sender, KeyEventArgs e)
		{
			// Return on a currency combo moves focus to the same slot's amount input.
			if (e.KeyCode == Keys.Return)
			{
				var cd = (BindableComboBox)sender;
				var be = (BindableDoubleInput)inputsPanel.Controls["Be_Pa" + Api.Right(cd.Name, 1)];
				e.Handled = true;
				be.Focus();
			}
		}

		// Sur un bindabledoubleinput, on passe au cbpa suivant [ou au premier s'il n'y en a plus]
		private void OnAmountKeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				var be = (BindableDoubleInput)sender;
				BindableComboBox cb;
				// The next slot number is the last digit plus one, so Be_Pa3 leads to Cb_Pa4;
				// firstAmountInput goes to firstPaymentLabel instead.
				if (be != firstAmountInput)
				{
					int n = Api.ValSafeInt(Api.Right(be.Name, 1)) + 1;
					cb = (BindableComboBox)inputsPanel.Controls["Cb_Pa" + n.ToString()];
				}
				else
				{
					cb = firstPaymentLabel;
				}

				e.Handled = true;
				// Focus always moves on a timer here, so it happens after the key event finishes.
				new TimerOneShot(FocusControlDeferred, cb);
			}
		}

		private void FocusControlDeferred(object sender, EventArgs e)
		{
			var to = (TimerOneShot)sender;
			// The target control travels in the timer's Tag.
			var c = (Control)to.Tag;
			c.Focus();
		}

		#endregion
	}
}

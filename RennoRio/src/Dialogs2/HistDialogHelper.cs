/*
 * Saves and restores the state of a dialog's controls as one text string. CollectText walks the
 * form's enabled controls whose Tag is a ControlStateSerializer and lets each append its state; a
 * HistAskDoc whose Panel is initialized also adds its user control's controls. ApplyTagValues
 * turns off type selection handling on HistAskCpta and HistAskDoc, then restores the ordinary
 * controls at once. It holds back three controls found by name and restores them afterwards in a
 * fixed order: result, reference, where. A one-shot timer then calls OnDelayedRecalc, which turns
 * type selection handling back on and resets the journal list colours.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Data;

namespace Dialogs2 {
	internal static class HistDialogHelper 
	{
		/// <summary>
		/// Hold the controls set aside during the scan in ApplyTagValues. They are set to null at
		/// its start and again once each is restored, so after a completed call all three are null.
		/// </summary>
		private static Control resultControl;
		private static Control referenceControl;
		private static Control whereControl;

		internal static string CollectText(System.Windows.Forms.Form form) 
		{
			// A null user control means only the form's own controls are written.
			return CollectText(form, null);
		}

		internal static string CollectText(System.Windows.Forms.Form form, System.Windows.Forms.UserControl userControl)
		{
			System.Text.StringBuilder result = new System.Text.StringBuilder();
			// Only direct children of form.Controls are visited, so controls nested inside
			// containers are skipped. Disabled controls, and controls whose Tag is not a
			// serializer, add nothing.
			foreach(Control ctrl in form.Controls)
			{
				if(ctrl.Enabled)
				{
					if(ctrl.Tag is ControlStateSerializer)
					{
						ControlStateSerializer mpb = (ControlStateSerializer)ctrl.Tag;
						mpb.SerializeState(result);
					}
				}
			}

			// A user control passed for any other form, or before the HistAskDoc panel is
			// initialized, is ignored here.
			if(userControl != null && form is RennoRio.Forms.Hist.HistDialogs.HistAskDoc 
				&& ((RennoRio.Forms.Hist.HistDialogs.HistAskDoc)form).Panel.initialized)
			{
				foreach(Control ctrl in userControl.Controls)
				{
					if(ctrl.Enabled)
					{
						if(ctrl.Tag is ControlStateSerializer)
						{
							ControlStateSerializer mpb = (ControlStateSerializer)ctrl.Tag;
							mpb.SerializeState(result);
						}
					}
				}
				result.Append(StringPool.GetString(1829065));
			}
			return result.ToString();
		}
		
		internal static void ApplyTagValues(System.Windows.Forms.Form form, string values) 
		{
			ApplyTagValues(form, null, values);
		}

		internal static void ApplyTagValues(System.Windows.Forms.Form form, System.Windows.Forms.UserControl userControl, string values) 
		{
			// Type selection handling stays off for the whole restore and is turned back on only
			// in OnDelayedRecalc.
			if(form is RennoRio.Forms.Hist.HistDialogs.HistAskCpta)
				((RennoRio.Forms.Hist.HistDialogs.HistAskCpta)form).SetTypeSelectionEnabled(false);
			else if(form is RennoRio.Forms.Hist.HistDialogs.HistAskDoc)
				((RennoRio.Forms.Hist.HistDialogs.HistAskDoc)form).SetTypeSelectionHandler(false);
			
			resultControl = null;
			referenceControl = null;
			whereControl = null;
			foreach(Control ctrl in form.Controls)
			{
				if(ctrl.Enabled)
				{
					if(ctrl.Tag is ControlStateSerializer)
					{
						// Controls matching the three pooled names are only recorded here. Every
						// other tagged control restores from the same values string straight away.
						if(ctrl.Name == StringPool.GetString(23652))
							resultControl = ctrl;
						else if(ctrl.Name == StringPool.GetString(352116))
							referenceControl = ctrl;
						else if(ctrl.Name == StringPool.GetString(1035655))
							whereControl = ctrl;
						else
						{
							ControlStateSerializer mpb = (ControlStateSerializer)ctrl.Tag;
							mpb.RestoreState(values);
						}
					}
				}
			}

			if(resultControl != null)
			{
				// The result type id is the text in values between two pooled delimiters.
				// int.Parse throws if that text is not an integer. The form is switched to this
				// type before the result control restores its own state.
				int idResult = int.Parse(MercatorApi.Api.StrExtract(values, StringPool.GetString(1829126), StringPool.GetString(1828120)));
				if(form is RennoRio.Forms.Hist.HistDialogs.HistAskCpta)
					((RennoRio.Forms.Hist.HistDialogs.HistAskCpta)form).OnTypeSelectionChanged(idResult, null);
				else if(form is RennoRio.Forms.Hist.HistDialogs.HistAskDoc)
					((RennoRio.Forms.Hist.HistDialogs.HistAskDoc)form).OnTypeSelectionChanged(idResult, null);
				ControlStateSerializer mpbResult = (ControlStateSerializer)resultControl.Tag;
				mpbResult.RestoreState(values);
				resultControl = null;
			}

			if(referenceControl != null)
			{
				ControlStateSerializer mpbDoc = (ControlStateSerializer)referenceControl.Tag;
				mpbDoc.RestoreState(values);
				referenceControl = null;
			}

			if(whereControl != null)
			{
				ControlStateSerializer mpbWhere = (ControlStateSerializer)whereControl.Tag;
				mpbWhere.RestoreState(values);
				whereControl = null;
			}

			// Unlike CollectText, the user control is restored whatever the form type or panel
			// state.
			if(userControl != null)
			{
				foreach(Control ctrl in userControl.Controls)
				{
					if(ctrl.Enabled)
					{
						if(ctrl.Tag is ControlStateSerializer)
						{
							ControlStateSerializer mpb = (ControlStateSerializer)ctrl.Tag;
							mpb.RestoreState(values);
						}
					}
				}

				if(form is RennoRio.Forms.Hist.HistDialogs.HistAskDoc)
				{
					// The right panel is toggled only when the extracted value equals the pooled
					// string.
					if(MercatorApi.Api.StrExtract(values, StringPool.GetString(1829209),
						StringPool.GetString(1829238)) == StringPool.GetString(81429))
						((RennoRio.Forms.Hist.HistDialogs.HistAskDoc)form).ToggleRightPanel(null, null);
				}
			}
			
			// The form travels as the timer's Tag, and OnDelayedRecalc reads it back from there.
			if(form is RennoRio.Forms.Hist.HistDialogs.HistAskCpta || form is RennoRio.Forms.Hist.HistDialogs.HistAskDoc)
				new RennoRio._BaseClasses.TimerOneShot(new EventHandler(OnDelayedRecalc), form);
		}

		private static void OnDelayedRecalc(object sender, EventArgs e) 
		{
			// Assumes the sender is a TimerOneShot. A Tag of any other type leaves the dialog
			// unchanged.
			RennoRio._BaseClasses.TimerOneShot timer = (RennoRio._BaseClasses.TimerOneShot)sender;
			if(timer.Tag is RennoRio.Forms.Hist.HistDialogs.HistAskCpta)
			{
				RennoRio.Forms.Hist.HistDialogs.HistAskCpta askCpta = (RennoRio.Forms.Hist.HistDialogs.HistAskCpta)timer.Tag;
				askCpta.SetTypeSelectionEnabled(true);
				askCpta.listViewJournaux.ResetItemColors();
				return;
			}
			else if(timer.Tag is RennoRio.Forms.Hist.HistDialogs.HistAskDoc)
			{
				RennoRio.Forms.Hist.HistDialogs.HistAskDoc askDoc = (RennoRio.Forms.Hist.HistDialogs.HistAskDoc)timer.Tag;
				askDoc.SetTypeSelectionHandler(true);
				askDoc.listViewJournaux.ResetItemColors();
				return;
			}
		}
	}
}

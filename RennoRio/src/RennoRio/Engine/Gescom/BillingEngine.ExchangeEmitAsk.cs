using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using MercatorController;
using RennoRio.Engine;
using RennoRio.Interfaces;

namespace RennoRio.Engine.Gescom
{
	public partial class BillingEngine : IEngineGescom, IEngine, IDisposable, IBillingEngine
	{
		public void ExchangeEmit()
		{
			// Reset first so that lastError and hasError describe only this call.
			this.lastError = null;
			this.hasError = false;
			if (this.WorkingData == null || (!this.WorkingData.Tables.Contains(Resources2.StringTable.GetString(122198) + this.typeVa.ToString()) || !this.WorkingData.Tables.Contains(Resources2.StringTable.GetString(26678))))
			{
				this.lastError = Resources2.StringTable.GetString(122211);
			}
			else
			{
				if (this.isClosed)
				{
					this.lastError = Resources2.StringTable.GetString(122338);
				}
				else
				{
					if (Convert.ToInt32(this.PIEDS[Resources2.StringTable.GetString(137244)]) != 0 && this.Type <= 4 && this.TIERS != null && this.AllowRounding)
					{
						using (Dialogs2.OptionCheckDialog formChoiceEchangeEmit = new Dialogs2.OptionCheckDialog(false))
						{
							DialogResult dialogResult = formChoiceEchangeEmit.ShowDialog(Globals.ScreenWindow);
							// Any result other than Yes or No leaves the document unchanged. Yes
							// becomes the first argument, and the checkbox state becomes the
							// second.
							if (formChoiceEchangeEmit.DialogResult == DialogResult.No || formChoiceEchangeEmit.DialogResult == DialogResult.Yes)
							{
								this.ExchangeEmit(formChoiceEchangeEmit.DialogResult == DialogResult.Yes, formChoiceEchangeEmit.OptionCheckBox.Checked);
							}
						}
					}
				}
			}
		}
	}
}

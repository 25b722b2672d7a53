/*
 * Hosts a denomination panel, with its OK button hidden, for counting cash by note or coin.
 * InitializeCoupures loads the denomination list and keeps the expected total and decimal count.
 * On a touch screen for a user with the cash-register right, or when the total is double.MinValue,
 * it also places a numeric on-screen keyboard beside the panel. Key presses on the control are
 * then passed on to that keyboard.
 */
#region

using System;
using System.ComponentModel;
using System.Windows.Forms;
using Dialogs2;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Keyboard;

#endregion

namespace RennoRio.Forms.Gescom.GescomClasses
{
	[ToolboxItem(false)]
	public class GescomCashOpeningClosingCoupures : UserControl
	{
		internal double PendingAmount;
		internal int Decimals;
		internal double SavedValue;

		private KeyboardControl _Keyboard;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components;
		internal CoupuresPanel DenominationPanel;

		public GescomCashOpeningClosingCoupures()
		{
			// appel necessaire au Concepteur
			InitializeComponent();

			DenominationPanel.OkButton.Visible = false;
			DenominationPanel.BottomPanel.Height = 40;

			DenominationPanel.BorderStyle = BorderStyle.None;
		}


		/// <summary>
		/// Returns SavedValue as it stands; nothing shown here sets it.
		/// </summary>
		public double ValueToSaveInHiscaiss {
			get { return SavedValue; }
		}

		internal void InitializeCoupures(string cutsList, string caption, int decimals, double total)
		{
			DenominationPanel.LoadCuts(cutsList, caption, decimals, null);
			PendingAmount = total;
			Decimals = decimals;
			// A total of double.MinValue also brings up the keyboard, whatever the screen or user.
			if ((Globals.TouchScreen && Convert.ToBoolean(Globals.CurrentUser[Operateurs.Params.GescomCaisse])) || total == double.MinValue) {
			DenominationPanel.Top += 10;
			// From the designer position (41, 38) and width 212, the panel moves to (-79, 48), so
			// the keyboard starts at x 148, 15 pixels past the panel's right edge.
			DenominationPanel.Left -= 120;
			_Keyboard = new KeyboardControl(KbLayoutEnum.Numeric);
			_Keyboard.Location = new System.Drawing.Point(DenominationPanel.Left + DenominationPanel.Width + 15, DenominationPanel.Top);
				_Keyboard.Visible = true;
				_Keyboard.Text = "Clavier anglais";
				_Keyboard.IsTopBarVisible = false;
				_Keyboard.Anchor = AnchorStyles.Top;
				Controls.Add(_Keyboard);
				// Only subscribed when the keyboard is created, so key forwarding exists only in
				// touch mode.
				KeyDown += GjdAppliqueKeyDown;
			}
		}
		
		private void GjdAppliqueKeyDown(object sender, KeyEventArgs e)
		{
			if (_Keyboard != null) {
				// Marking the key handled stops the control from also processing it after the
				// keyboard receives it.
				_Keyboard.PostKey((int)e.KeyCode);
				e.Handled = true;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Code généré par le Concepteur de composants

		/// <summary> 
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			this.DenominationPanel = new CoupuresPanel();
			this.SuspendLayout();
			// 
			// DenominationPanel
			// 
			this.DenominationPanel.Anchor = ((AnchorStyles) ((AnchorStyles.Top | AnchorStyles.Bottom)));
			this.DenominationPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.DenominationPanel.Location = new System.Drawing.Point(41, 38);
			this.DenominationPanel.Name = "CoupuresPanel";
			this.DenominationPanel.Size = new System.Drawing.Size(212, 247);
			this.DenominationPanel.TabIndex = 6;
			// 
			// GescomCashOpeningClosingCoupures
			// 
			this.AutoScaleMode = AutoScaleMode.Font;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Controls.Add(this.DenominationPanel);
			this.Name = "GescomCashOpeningClosingCoupures";
			this.Size = new System.Drawing.Size(294, 368);
			this.ResumeLayout(false);
		}

		#endregion

	}
}

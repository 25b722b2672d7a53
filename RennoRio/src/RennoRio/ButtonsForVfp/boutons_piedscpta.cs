/*
 * A footer strip of three image buttons for a form, placed left to right as linked items, cancel
 * and validate. Each click first calls unexpand on its own button, then calls do_run with FormName
 * joined to a pooled string. Cancel and validate pass true; linked items passes a second pooled
 * string.
 */
using MercatorTunnel;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Dialogs2;

namespace RennoRio.ButtonsForVfp
{
	[ToolboxItem(false)]
	public class boutons_piedscpta : MercatorBoutons
	{
		private IContainer components;

		public MercatorButtonX annuler;

		public MercatorButtonX valider;

		public MercatorButtonX piecesliees;

		public boutons_piedscpta()
		{
			InitializeComponent();
			count_buttonx(StringPool.GetString(10194));
		}

		/// <summary>
		/// Sets TunnelObject and FormName before building the controls, then passes the language to
		/// count_buttonx and set_langue.
		/// </summary>
		public boutons_piedscpta(object FoxObject, string forname, string langue)
		{
			object objectValue = RuntimeHelpers.GetObjectValue(FoxObject);
			string formName = forname;
			string language = langue;
			base.TunnelObject = new MercatorTunnel.Tunnel(objectValue);
			base.FormName = formName;
			InitializeComponent();
			count_buttonx(language);
			set_langue(language);
		}

		private void annuler_ClickInButton(object sender, EventArgs e)
		{
			unexpand(this.annuler);
			string formName = base.FormName;
			string classe = StringPool.GetString(2242821);
			do_run(formName + classe, true);
		}

		private void valider_ClickInButton(object sender, EventArgs e)
		{
			unexpand(this.valider);
			string formName = FormName;
			string classe = StringPool.GetString(2242850);
			do_run(formName + classe, true);
		}

		private void piecesliees_ClickInButton(object sender, EventArgs e)
		{
			unexpand(this.piecesliees);
			string formName = base.FormName;
			string classe = StringPool.GetString(2244717);
			string parametre = StringPool.GetString(2245335);
			do_run(formName + classe, parametre);
		}

		private void boutons_piedscpta_Resize(object sender, EventArgs e)
		{
			// The width from PreResize is the step between buttons. With 120 the lefts are 0, 120
			// and 240, overriding the designer's 0, 126 and 252.
			int width = PreResize(this.piecesliees);
			int left = 0;
			this.piecesliees.Left = 0;
			left += width;
			this.annuler.Left = left;
			left += width;
			this.valider.Left = left;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(boutons_piedscpta));
			this.annuler = new MercatorButtonX();
			this.valider = new MercatorButtonX();
			this.piecesliees = new MercatorButtonX();
			this.SuspendLayout();
			MercatorButtonX annulerButton = this.annuler;
			annulerButton.AccessibleRole = AccessibleRole.PushButton;
			annulerButton.BackColor = Color.Transparent;
			annulerButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Mercator;
			annulerButton.Config = false;
			annulerButton.Font = new Font(StringPool.GetString(21598), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			annulerButton.Image = Resources2.cancelclose32;
			annulerButton.Location = new Point(126, 0);
			annulerButton.Name = StringPool.GetString(876054);
			annulerButton.Size = new Size(120, 48);
			annulerButton.SubItemsExpandWidth = 16;
			annulerButton.TabIndex = 1;
			annulerButton.Text = StringPool.GetString(2243078);
			annulerButton.Text0 = StringPool.GetString(876069);
			annulerButton.TextE = StringPool.GetString(876104);
			annulerButton.TextN = StringPool.GetString(876137);
			annulerButton.ClickInButton += new MercatorButtonX.ClickInButtonHandler(annuler_ClickInButton);
			MercatorButtonX validerButton = this.valider;
			validerButton.AccessibleRole = AccessibleRole.PushButton;
			validerButton.BackColor = Color.Transparent;
			validerButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Mercator;
			validerButton.Config = false;
			validerButton.Font = new Font(StringPool.GetString(21598), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			validerButton.Image = Resources2.saveclose32;
			validerButton.Location = new Point(252, 0);
			validerButton.Name = StringPool.GetString(876003);
			validerButton.Size = new Size(120, 48);
			validerButton.SubItemsExpandWidth = 16;
			validerButton.TabIndex = 2;
			validerButton.Text = StringPool.GetString(2243033);
			validerButton.Text0 = StringPool.GetString(693369);
			validerButton.TextE = StringPool.GetString(693412);
			validerButton.TextN = StringPool.GetString(693441);
			validerButton.ClickInButton += new MercatorButtonX.ClickInButtonHandler(valider_ClickInButton);
			MercatorButtonX pieceslieesButton = this.piecesliees;
			pieceslieesButton.AccessibleRole = AccessibleRole.PushButton;
			pieceslieesButton.BackColor = Color.Transparent;
			pieceslieesButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Mercator;
			pieceslieesButton.Config = false;
			pieceslieesButton.Font = new Font(StringPool.GetString(21598), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			pieceslieesButton.Image = Resources2.piecesliees32;
			pieceslieesButton.Location = new Point(0, 0);
			pieceslieesButton.Name = StringPool.GetString(2245380);
			pieceslieesButton.Size = new Size(120, 48);
			pieceslieesButton.SubItemsExpandWidth = 16;
			pieceslieesButton.TabIndex = 0;
			pieceslieesButton.Text = StringPool.GetString(1091375);
			pieceslieesButton.Text0 = StringPool.GetString(1091375);
			pieceslieesButton.TextE = StringPool.GetString(1091406);
			pieceslieesButton.TextN = StringPool.GetString(1091437);
			pieceslieesButton.ClickInButton += new MercatorButtonX.ClickInButtonHandler(piecesliees_ClickInButton);
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.BackgroundImage = ((Image)componentResourceManager.GetObject(StringPool.GetString(2243862)));
			base.Controls.Add(this.piecesliees);
			base.Controls.Add(this.valider);
			base.Controls.Add(this.annuler);
			base.DoKeyUp = false;
			base.Name = StringPool.GetString(2245403);
			base.Size = new Size(375, 48);
			base.Resize += new EventHandler(this.boutons_piedscpta_Resize);
			this.ResumeLayout(false);
		}
	}
}

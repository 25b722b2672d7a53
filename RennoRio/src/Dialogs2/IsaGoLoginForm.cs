/*
 * Registers an integration key for the current user, either online or by writing an encrypted
 * file. The constructor fills the localized captions, prefills the name and email from the global
 * user, and shows the key split into groups. Both action buttons run ValidateFields first. The OK
 * path sends a SHA-1 checksum to a web service through LogIsaGo, stores a second hash in the
 * database at RepDataValue, adds the key to the shared accepted-key list and closes with OK. The
 * file path writes the same details, encrypted, into the main directory and closes with Yes, so
 * callers can tell which route was taken.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

namespace Dialogs2
{
	internal class IsaGoLoginForm : RennoRio._BaseClasses.BaseForm2007
	{
		/// <summary>
		/// The raw key without formatting; every checksum, SQL value and file payload uses it
		/// rather than the grouped text shown in textCode.
		/// </summary>
		private string isaGoKey;

		private IContainer components;

		private RennoRio._BaseClasses.LabelX labelName;

		internal TextBoxX textName;

		private RennoRio._BaseClasses.LabelX labelEmail;

		internal TextBoxX textEmail;

		private RennoRio._BaseClasses.LabelX labelCode;

		internal TextBoxX textCode;

		private PictureBox pictureBoxLogo;

		private ButtonX buttonCancel;

		private ButtonX buttonFile;

		private ButtonX buttonOk;

		protected internal PanelEx panelHeader;

		public IsaGoLoginForm(string key)
		{
			this.isaGoKey = key;
			this.InitializeComponent();
			RennoRio._Divers.ChangeForeColor(this.panelHeader);
			this.panelHeader.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(994440), StringPool.GetString(994551), StringPool.GetString(994268));
			this.buttonOk.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(994664), StringPool.GetString(994691), StringPool.GetString(994218));
			this.buttonFile.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(994714), StringPool.GetString(994731), StringPool.GetString(994193));
			this.buttonCancel.Text = MercatorApi.Api.Iif_langue(RennoRio.Globals.Langue, 1);
			this.textName.Text = RennoRio.Globals.NomUtilValue;
			this.textEmail.Text = RennoRio.Globals.CurrentUser[StringPool.GetString(17453)].ToString();
			this.labelName.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(994746), StringPool.GetString(994765), StringPool.GetString(994009));
			this.labelEmail.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(994780), StringPool.GetString(994793), StringPool.GetString(994076));
			// Needs a key of at least 13 characters, or Substring throws. A 13-character key shows
			// as groups of 1, 7, 3 and 2 characters joined by the pooled separator, and any
			// characters after the 13th are not shown.
			this.textCode.Text = key.Substring(0, 1) + StringPool.GetString(100433) + key.Substring(1, 7) + StringPool.GetString(100433) + key.Substring(8, 3) + StringPool.GetString(100433) + key.Substring(11, 2);
		}

		private bool ValidateFields()
		{
			// The trimmed values are written back to the boxes, so the later checksum and file
			// payload use the trimmed text.
			this.textName.Text = this.textName.Text.Trim();
			this.textEmail.Text = this.textEmail.Text.Trim();
			// Name is checked before email, so only the first failing field gets the error focus;
			// a name of one or two characters is rejected.
			if (this.textName.Text.Length < 3)
			{
				RennoRio._Divers.FocusError(this.textName);
				return false;
			}
			// Email needs at least 3 characters and must contain the pooled marker string.
			if (this.textEmail.Text.Length < 3 || !this.textEmail.Text.Contains(StringPool.GetString(5243)))
			{
				RennoRio._Divers.FocusError(this.textEmail);
				return false;
			}
			return true;
		}

		private void buttonOk_Click(object sender, EventArgs e)
		{
			if (!this.ValidateFields())
			{
				return;
			}
			string nomUtil = RennoRio.Globals.NomUtilValue;
			string nomSite = RennoRio.Globals.NomSiteValue;
			// The hash covers the local user name, entered name, raw key and entered email between
			// pooled fixed strings; changing any input or its order changes the checksum sent to
			// the service.
			string checksum = MercatorApi.Api.Xsha1(StringPool.GetString(84286) + nomUtil + this.textName.Text + StringPool.GetString(991958) + this.isaGoKey + this.textEmail.Text + StringPool.GetString(991963));
			string result = checksum;
			RennoRio.Wait.WaitStatic.WaitWindow(RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(991968), StringPool.GetString(992023), StringPool.GetString(992078)));
			string text2 = this.LogIsaGo(nomUtil, nomSite, RennoRio.Globals.ApplicationKind.ToString(), this.textName.Text, this.textEmail.Text, this.isaGoKey, result);
			// LogIsaGo returns exceptions as a message instead of throwing, so the wait window is
			// cleared here even when the call fails.
			RennoRio.Wait.WaitStatic.WaitClear();
			// Any reply other than the pooled success string is shown as the error text, and
			// nothing is stored.
			if (text2 != StringPool.GetString(8863))
			{
				RennoRio.Dialogs.Stop(text2);
				return;
			}
			System.Data.DataSet dataSet = MercatorApi.Api.Zselect(RennoRio.Globals.RepDataValue, StringPool.GetString(992125));
			// A null query result ends the click silently and leaves the form open.
			if (dataSet == null)
			{
				return;
			}
			string text3 = "";
			// With no row, text3 starts empty and the stored value is built from the key and its
			// pooled wrappers alone.
			if (dataSet.Tables[0].Rows.Count > 0)
			{
				text3 = dataSet.Tables[0].Rows[0][StringPool.GetString(1450)].ToString().TrimEnd(new char[0]);
			}
			text3 = text3 + StringPool.GetString(992250) + this.isaGoKey + StringPool.GetString(992261);
			result = MercatorApi.Api.Xsha1(StringPool.GetString(992274) + text3 + StringPool.GetString(992287));
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			stringBuilder.AppendLine(StringPool.GetString(992302));
			stringBuilder.AppendFormat(StringPool.GetString(992429), text3);
			stringBuilder.AppendLine(StringPool.GetString(45122));
			stringBuilder.AppendFormat(StringPool.GetString(992573), text3);
			stringBuilder.AppendLine(StringPool.GetString(992705));
			stringBuilder.AppendFormat(StringPool.GetString(992832), result);
			stringBuilder.AppendLine(StringPool.GetString(45122));
			stringBuilder.AppendFormat(StringPool.GetString(992976), result);
			// Both text3 and the hash are formatted into the command text, each used twice; the
			// command carries no parameters.
			System.Data.SqlClient.SqlCommand sqlCommand = new System.Data.SqlClient.SqlCommand(stringBuilder.ToString());
			try
			{
				// If execution fails, the key is not recorded and the form stays open; finally
				// still disposes the command.
				if (!MercatorApi.Api.SqlExec(RennoRio.Globals.RepDataValue, sqlCommand))
				{
					return;
				}
			}
			finally
			{
				if (sqlCommand != null)
				{
					sqlCommand.Dispose();
				}
			}
			// The key joins the shared static list only after both the service and the database
			// steps succeed; setting DialogResult then closes the modal form with OK.
			RennoRio.Forms.Accounting.AccountingIsaGo.IsaGo.acceptedKeys.Add(this.isaGoKey);
			base.DialogResult = DialogResult.OK;
		}

		private void buttonFile_Click(object sender, EventArgs e)
		{
			if (!this.ValidateFields())
			{
				return;
			}
			System.Data.DataSet dataSet = MercatorApi.Api.Zselect(RennoRio.Globals.RepDataValue, StringPool.GetString(992125));
			if (dataSet == null)
			{
				return;
			}
			string text = "";
			if (dataSet.Tables[0].Rows.Count > 0)
			{
				text = dataSet.Tables[0].Rows[0][StringPool.GetString(1450)].ToString().TrimEnd(new char[0]);
			}
			string nomUtil = RennoRio.Globals.NomUtilValue;
			string nomSite = RennoRio.Globals.NomSiteValue;
			// The payload carries user, site, application kind, entered name, email, raw key and
			// the database value, each between pooled delimiters.
			string text2 = StringPool.GetString(993108) + nomUtil + StringPool.GetString(993119) + nomSite + StringPool.GetString(993144) + RennoRio.Globals.ApplicationKind.ToString() + StringPool.GetString(993171) + this.textName.Text + StringPool.GetString(993204) + this.textEmail.Text + StringPool.GetString(993237) + this.isaGoKey + StringPool.GetString(993268) + text + StringPool.GetString(993299);
			string text3 = RennoRio.Globals.MainDirectory + StringPool.GetString(993314);
			try
			{
				// Any older file is removed first; if deletion fails, the error names the path and
				// nothing is written.
				if (System.IO.File.Exists(text3))
				{
					System.IO.File.Delete(text3);
				}
			}
			catch (Exception ex)
			{
				RennoRio.Dialogs.Stop(string.Format(StringPool.GetString(993373) + ex.Message, text3));
				return;
			}
			// The encryptor's key is a static property, so it is set just before Encrypt and reset
			// on both the failure and the success path.
			MercatorCryptorEngine.CryptorEngine.SecurityKey = StringPool.GetString(993424);
			try
			{
				MercatorApi.Api.StrToFile(MercatorCryptorEngine.CryptorEngine.Encrypt(text2, false), text3);
			}
			catch (Exception ex2)
			{
				MercatorCryptorEngine.CryptorEngine.SecurityKey = "";
				MercatorApi.Api.Stop(string.Format(StringPool.GetString(993473) + ex2.Message, text3));
				return;
			}
			MercatorCryptorEngine.CryptorEngine.SecurityKey = "";
			RennoRio.Dialogs.Stop(string.Format(RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(993522), StringPool.GetString(993670), StringPool.GetString(993846)), text3));
			// Yes rather than OK tells the caller the key went to a file; the accepted-key list is
			// left unchanged.
			base.DialogResult = DialogResult.Yes;
		}

		/// <summary>
		/// Never throws on service errors: returns the service reply, or the exception message
		/// followed by the pooled separator and the inner exception's message when there is one.
		/// </summary>
		private string LogIsaGo(string nomUtil, string nomSite, string applicationKind, string name, string email, string key, string checksum)
		{
			try
			{
				MercatorTunnel.eu.torlevik.webservice.ServiceTorlevik serviceTorlevik = new MercatorTunnel.eu.torlevik.webservice.ServiceTorlevik();
				return serviceTorlevik.LogIsaGo(nomUtil, nomSite, applicationKind, name, email, key, checksum);
			}
			catch (Exception ex)
			{
				string text = ex.Message;
				string str;
				if (ex.InnerException == null)
				{
					str = "";
				}
				else
				{
					str = StringPool.GetString(5503) + ex.InnerException.Message;
				}
				return text + str;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Captions set here are replaced by localized text in the constructor, except for
		/// labelCode. textCode is disabled so the key cannot be edited. Enter triggers buttonOk,
		/// and Escape or buttonCancel closes with Cancel without any handler.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(IsaGoLoginForm));
			this.labelName = new RennoRio._BaseClasses.LabelX();
			this.textName = new TextBoxX();
			this.labelEmail = new RennoRio._BaseClasses.LabelX();
			this.textEmail = new TextBoxX();
			this.labelCode = new RennoRio._BaseClasses.LabelX();
			this.textCode = new TextBoxX();
			this.pictureBoxLogo = new PictureBox();
			this.buttonCancel = new ButtonX();
			this.buttonFile = new ButtonX();
			this.buttonOk = new ButtonX();
			this.panelHeader = new PanelEx();
			((ISupportInitialize)this.pictureBoxLogo).BeginInit();
			base.SuspendLayout();
			this.labelName.BackgroundStyle.Class = "";
			this.labelName.BackgroundStyle.CornerType = eCornerType.Square;
			this.labelName.Location = new Point(291, 65);
			this.labelName.Name = StringPool.GetString(993984);
			this.labelName.Size = new Size(106, 23);
			this.labelName.TabIndex = 0;
			this.labelName.Text = StringPool.GetString(994009);
			this.labelName.TextAlignment = StringAlignment.Far;
			this.textName.Border.Class = StringPool.GetString(9106);
			this.textName.Border.CornerType = eCornerType.Square;
			this.textName.Location = new Point(403, 68);
			this.textName.Name = StringPool.GetString(994028);
			this.textName.Size = new Size(209, 20);
			this.textName.TabIndex = 1;
			this.labelEmail.BackgroundStyle.Class = "";
			this.labelEmail.BackgroundStyle.CornerType = eCornerType.Square;
			this.labelEmail.Location = new Point(291, 94);
			this.labelEmail.Name = StringPool.GetString(994057);
			this.labelEmail.Size = new Size(106, 23);
			this.labelEmail.TabIndex = 2;
			this.labelEmail.Text = StringPool.GetString(994076);
			this.labelEmail.TextAlignment = StringAlignment.Far;
			this.textEmail.Border.Class = StringPool.GetString(9106);
			this.textEmail.Border.CornerType = eCornerType.Square;
			this.textEmail.Location = new Point(403, 97);
			this.textEmail.Name = StringPool.GetString(994103);
			this.textEmail.Size = new Size(209, 20);
			this.textEmail.TabIndex = 3;
			this.labelCode.BackgroundStyle.Class = "";
			this.labelCode.BackgroundStyle.CornerType = eCornerType.Square;
			this.labelCode.Location = new Point(291, 126);
			this.labelCode.Name = StringPool.GetString(994126);
			this.labelCode.Size = new Size(106, 23);
			this.labelCode.TabIndex = 4;
			this.labelCode.Text = StringPool.GetString(994149);
			this.labelCode.TextAlignment = StringAlignment.Far;
			this.textCode.Border.Class = StringPool.GetString(9106);
			this.textCode.Border.CornerType = eCornerType.Square;
			this.textCode.Enabled = false;
			this.textCode.Location = new Point(403, 126);
			this.textCode.Name = StringPool.GetString(994166);
			this.textCode.Size = new Size(209, 20);
			this.textCode.TabIndex = 5;
			this.pictureBoxLogo.Image = (Image)componentResourceManager.GetObject(StringPool.GetString(717318));
			this.pictureBoxLogo.Location = new Point(23, 61);
			this.pictureBoxLogo.Name = StringPool.GetString(717353);
			this.pictureBoxLogo.Size = new Size(287, 112);
			this.pictureBoxLogo.SizeMode = PictureBoxSizeMode.AutoSize;
			this.pictureBoxLogo.TabIndex = 10;
			this.pictureBoxLogo.TabStop = false;
			this.buttonCancel.AccessibleRole = AccessibleRole.PushButton;
			this.buttonCancel.ColorTable = eButtonColor.Office2007WithBackground;
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new Point(393, 192);
			this.buttonCancel.Name = StringPool.GetString(22129);
			this.buttonCancel.Size = new Size(139, 24);
			this.buttonCancel.TabIndex = 8;
			this.buttonCancel.Text = StringPool.GetString(8831);
			this.buttonFile.AccessibleRole = AccessibleRole.PushButton;
			this.buttonFile.ColorTable = eButtonColor.Office2007WithBackground;
			this.buttonFile.Location = new Point(248, 192);
			this.buttonFile.Name = StringPool.GetString(22157);
			this.buttonFile.Size = new Size(139, 24);
			this.buttonFile.TabIndex = 7;
			this.buttonFile.Text = StringPool.GetString(994193);
			this.buttonFile.Click += this.buttonFile_Click;
			this.buttonOk.AccessibleRole = AccessibleRole.PushButton;
			this.buttonOk.ColorTable = eButtonColor.Office2007WithBackground;
			this.buttonOk.Location = new Point(103, 192);
			this.buttonOk.Name = StringPool.GetString(22179);
			this.buttonOk.Size = new Size(139, 24);
			this.buttonOk.TabIndex = 6;
			this.buttonOk.Text = StringPool.GetString(994218);
			this.buttonOk.Click += this.buttonOk_Click;
			this.panelHeader.AntiAlias = false;
			this.panelHeader.CanvasColor = SystemColors.Control;
			this.panelHeader.Location = new Point(23, 15);
			this.panelHeader.Name = StringPool.GetString(994249);
			this.panelHeader.Size = new Size(428, 22);
			this.panelHeader.Style.Border = eBorderType.SingleLine;
			this.panelHeader.Style.BorderWidth = 0;
			this.panelHeader.Style.ForeColor.ColorSchemePart = eColorSchemePart.BarDockedBorder;
			this.panelHeader.Style.GradientAngle = 90;
			this.panelHeader.Style.LineAlignment = StringAlignment.Near;
			this.panelHeader.Style.WordWrap = true;
			this.panelHeader.TabIndex = 9;
			this.panelHeader.Text = StringPool.GetString(994268);
			base.AcceptButton = this.buttonOk;
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.BackColor = Color.White;
			base.CancelButton = this.buttonCancel;
			base.ClientSize = new Size(630, 232);
			base.Controls.Add(this.panelHeader);
			base.Controls.Add(this.buttonCancel);
			base.Controls.Add(this.buttonFile);
			base.Controls.Add(this.buttonOk);
			base.Controls.Add(this.pictureBoxLogo);
			base.Controls.Add(this.textCode);
			base.Controls.Add(this.textEmail);
			base.Controls.Add(this.textName);
			base.Controls.Add(this.labelCode);
			base.Controls.Add(this.labelEmail);
			base.Controls.Add(this.labelName);
			this.DoubleBuffered = true;
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = StringPool.GetString(994383);
			((ISupportInitialize)this.pictureBoxLogo).EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}

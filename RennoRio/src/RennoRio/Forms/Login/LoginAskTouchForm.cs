/*
 * Builds a modal touch login picker with one button per active user row, then returns the code
 * decrypted for the pressed button. ShowStatic queries the users, filtered by role, and appends
 * one extra text-only row. The constructor lays the buttons out left to right, wrapping rows when
 * the form width is exceeded. The click handler fills SelectedValue from the row stored in the
 * button's Tag, and ShowStatic reads that value after the dialog closes.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.Editors;
using MercatorApi;
using RennoRio._BaseClasses;

namespace RennoRio.Forms.Login
{
	public class LoginAskTouchForm : BaseForm
	{
		public enum TypeVAEnum
		{
			Standard = 0,
			Alternate = 1,
			_none = 2
		}

		/// <summary>
		/// Stays null unless a button holding a row with a PIN is clicked, including when the
		/// dialog is closed another way.
		/// </summary>
		internal string SelectedValue;

		private IContainer components;

		public LoginAskTouchForm(DataTable dt)
		{
			InitializeComponent();

			SuspendLayout();
			// When the parameters are absent, each button defaults to 92 by 55 pixels.
			int width = Globals.ParamsMap.ContainsKey("BUTTONSUPERVISORWIDTH") ? Api.ValSafeInt(Globals.ParamsMap["BUTTONSUPERVISORWIDTH"]) : 92;
			int height = Globals.ParamsMap.ContainsKey("BUTTONSUPERVISORHEIGHT") ? Api.ValSafeInt(Globals.ParamsMap["BUTTONSUPERVISORHEIGHT"]) : 55;

			// A relative LOGOAPRES name is tried under this folder first and then as given.
			string cSupervisor = (Globals.ParamsMap.ContainsKey("SUPERVISORPATH") && Globals.ParamsMap["SUPERVISORPATH"] != "") ? Api.AddBS(Globals.ParamsMap["SUPERVISORPATH"]) : (Globals.RepDataValue + "Supervisor\\");
			int totalw = 0;
			int num = 0;
			int index = 0;
			foreach (DataRow dr in dt.Rows)
			{
				index++;
				ButtonX buttonX = new ButtonX();
				buttonX.AccessibleRole = AccessibleRole.PushButton;
				buttonX.ColorTable = eButtonColor.Orange;
				buttonX.Location = new Point(35, 21);
				buttonX.Name = "m_buttonSupervisor";
				buttonX.Size = new Size(width, height);
				buttonX.TabIndex = index;

				Image condition = null;
				string cSupervisorFile = dr["LOGOAPRES"].ToString();
				// Any failure while loading leaves condition null, so the button falls back to
				// showing NOM as text.
				try
				{
					// An embedded image wins over a file; copying it into a new Bitmap keeps it
					// usable after the stream is disposed.
					if (dr["LOGOASTREAM"] != DBNull.Value)
					{
						using (MemoryStream ms = new MemoryStream((byte[])dr["LOGOASTREAM"]))
						using (Image img = Image.FromStream(ms))
						{
							condition = new Bitmap(img);
						}
					}
					else if (cSupervisorFile != "")
					{
						if (File.Exists(cSupervisor + cSupervisorFile))
						{
							condition = MercatorPictureBox.LoadImageFile(cSupervisor + cSupervisorFile);
						}
						else if (File.Exists(cSupervisorFile))
						{
							condition = MercatorPictureBox.LoadImageFile(cSupervisorFile);
						}
					}
				}
				catch
				{
					// do nothing
				}
				if (condition == null)
				{
					buttonX.Text = dr["NOM"].ToString();
				}
				else
				{
					// Images larger than the button minus a 2-pixel margin on each side are
					// shrunk; if resizing throws, the original is used unscaled.
					if (condition.Width > buttonX.Width - 4 || condition.Height > buttonX.Height - 4)
					{
						try
						{
							buttonX.Image = _Divers.ResizeImage((Image)condition, new Size(buttonX.Width - 4, buttonX.Height - 4));
							((Image)condition).Dispose();
						}
						catch
						{
							buttonX.Image = condition;
						}
					}
					else
					{
						buttonX.Image = condition;
					}
					buttonX.Tooltip = dr["NOM"].ToString();
				}
				// Only rows with a PIN become clickable choices, because the click handler reads
				// the row from Tag.
				if (dr["PIN"] != DBNull.Value)
				{
					buttonX.Tag = dr;
				}
				// With a 400-pixel-wide form and 92-pixel buttons, four buttons fill 368 pixels;
				// the fifth would reach 460, so it starts a new row at y 55.
				if (totalw + buttonX.Width > Width)
				{
					totalw = 0;
					num += buttonX.Height;
				}
				buttonX.Location = new Point(totalw, num);
				buttonX.Click += m_button_Click;
				Controls.Add(buttonX);
				totalw += buttonX.Width;
			}
			ResumeLayout(performLayout: false);
		}

		private void m_button_Click(object sender, EventArgs e)
		{
			ButtonX buttonX = (ButtonX)sender;
			if (buttonX.Tag != null)
			{
				DataRow dataRow = (DataRow)buttonX.Tag;
				// LIBELLE2 is padded to the user code length and decrypted with the PIN padded to
				// 10 characters; trailing padding is then trimmed.
				SelectedValue = Api.DecryptStr(dataRow["LIBELLE2"].ToString().PadRight(Globals.UserCodeLength), dataRow["PIN"].ToString().PadRight(10)).TrimEnd();
			}
			Close();
		}

		public static string ShowStatic()
		{
			return ShowStatic(TypeVAEnum._none);
		}

		public static string ShowStatic(TypeVAEnum typeVA)
		{
			// Keeps unblocked entry users whose IDNUM is at least the user code length; the two
			// extra joins apply only when VersionNumber is at least 860.
			string cSQL = "SELECT LIBELLE2, LOGOASTREAM, LOGOAPRES, t.CODE AS COMPTE, t.IDNUM AS PIN, f.LIBELLE1 AS NOM FROM ENPJE t INNER JOIN FONCTION f ON f.IDNUM = t.CODE2 " + ((Globals.VersionNumber >= 860) ? " INNER JOIN ENSERVICES s ON s.CODE = t.CODE3 INNER JOIN ENENTITE e ON e.CODE = s.CODE2 " : "") + " WHERE BLOCAGE = 0 AND ENTREE = 1 AND LEN(t.IDNUM) >= " + Globals.UserCodeLength;
			// The _none case adds no role filter.
			cSQL = typeVA switch
			{
				TypeVAEnum.Standard => cSQL + " AND VALIDATEURBONS = 1",
				TypeVAEnum.Alternate => cSQL + " AND APPROBATEURBONS = 1",
				_ => cSQL + "",
			} + " ORDER BY t.CODE";
			// A failed query returns null without showing the form.
			DataSet dataSet = Api.Zselect(Globals.RepDataValue, cSQL);
			if (dataSet == null)
			{
				return null;
			}
			Api.TrimEndDataTable(dataSet.Tables[0]);
			// The extra row fills columns by position: only NOM gets the localized text, so
			// LOGOASTREAM and LOGOAPRES are null and no image loads; PIN is null, so its
			// button has no Tag and closing through it leaves SelectedValue null.
			dataSet.Tables[0].Rows.Add(DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, Api.Iif_langue(Globals.Langue, 1));
			using LoginAskTouchForm loginAskTouchForm = new LoginAskTouchForm(dataSet.Tables[0]);
			// Blocks until a button or the window's own close ends the dialog.
			loginAskTouchForm.ShowDialog(Globals.ScreenWindow);
			return loginAskTouchForm.SelectedValue;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			SuspendLayout();
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(738, 478);
			base.Name = "LoginAskTouchForm";
			base.ShowIcon = false;
			ResumeLayout(false);
		}
	}
}

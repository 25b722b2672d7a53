/*
 * Shows a Windows Forms dialog with details of a failed SQL command. A summary tab lists the error
 * number, line, server and messages, and a parameters tab shows the command text and its
 * parameters. The constructor fills the summary and the parameter text at once. The command-text
 * editor is created by reflection only when the parameters tab is first selected, and reads the
 * stored command.
 */
namespace RennoRio._Dialogs
{
	using DevComponents.DotNetBar;
	using MercatorApi;
	using RennoRio;
	using RennoRio._BaseClasses;
	using RennoRio.Interfaces;
	using System;
	using System.ComponentModel;
	using System.Data;
	using System.Data.SqlClient;
	using System.Drawing;
	using System.Windows.Forms;

	public class DialogSqlErrorDetails : BaseForm2007
	{
		/// <summary>
		/// Kept so the Selecting handler can read CommandText later.
		/// </summary>
		private SqlCommand command;
		/// <summary>
		/// Stays null until the parameters tab is first selected; the null check in the handler
		/// limits creation to one success.
		/// </summary>
		private IEditor userControlSqlMemoCommandText;
		private IContainer components;
		private PictureBox pictureBox1;
		protected internal ButtonX ButtonOk;
		private TabControlClassic tabControlClassic1;
		private TabPage tabPageResume;
		private TextPanelWithCopy textPanelWithCopyResume;
		private TabPage tabPageParams;
		private SplitContainer splitContainer1;
		private DevComponents.DotNetBar.Controls.TextBoxX textBoxX1;

		/// <summary>
		/// Copies Number, LineNumber and Server from the exception, so exception must not be null.
		/// </summary>
		public DialogSqlErrorDetails(string title, string exceptionMsg, string smartMsg, string localMsg, SqlException exception, SqlCommand command)
			: this(title, exceptionMsg, smartMsg, localMsg, exception.Number, exception.LineNumber, exception.Server, command)
		{
		}

		public DialogSqlErrorDetails(string title, string exceptionMsg, string smartMsg, string localMsg, int exceptionNumber, int exceptionLineNumber, string exceptionServer, SqlCommand command)
		{
			this.command = command;
			this.InitializeComponent();
			base.Text = title;
			this.tabPageResume.Text = _Divers.Iif_langue(Globals.Langue, "Résumé", "Summary", "Résumé");
			// The local message is prepended only when both it and smartMsg are non-empty. For
			// example, local "A<br>B" and smart "C" give "A\r\nB\r\nC".
			string text = (Api.IsNull(localMsg) != "" && smartMsg != "") ? (localMsg.Replace("<br>", "\r\n") + "\r\n" + smartMsg.Replace("<br>", "\r\n")) : smartMsg.Replace("<br>", "\r\n");
			_Divers.ChangeForeColor(this.textPanelWithCopyResume);
			this.textPanelWithCopyResume.Text = "code: " + exceptionNumber.ToString() + "\r\nLine number: " + exceptionLineNumber.ToString() + "\r\nServer: " + exceptionServer + "\r\n" + ((text != "") ? (text + "\r\n") : "") + exceptionMsg.Replace("<br>", "\r\n").Replace("&nbsp;", " ").Replace("&raquo;", "-");
			// With no parameters the lower pane is collapsed, leaving the whole tab to the command
			// text.
			if (command.Parameters == null || command.Parameters.Count == 0)
			{
				this.splitContainer1.Panel2Collapsed = true;
				this.splitContainer1.Panel2.Hide();
			}
			else
			{
				foreach (SqlParameter sqlParameter in command.Parameters)
				{
					Control textBox = this.textBoxX1;
					// A null or DBNull value is shown as "NUL", followed by the SqlDbType in
					// brackets.
					textBox.Text = textBox.Text + sqlParameter.ParameterName + " = " + ((sqlParameter.Value == DBNull.Value || sqlParameter.Value == null) ? "NUL" : sqlParameter.Value.ToString()) + " (" + sqlParameter.SqlDbType.ToString() + ")";
				}
			}
		}

		private void tabControlClassic1_Selecting(object sender, TabControlCancelEventArgs e)
		{
			// If reflection throws, the message is shown and the field stays null, so creation is
			// tried again on the next selection.
			if (e.TabPage == this.tabPageParams && this.userControlSqlMemoCommandText == null)
			{
				object obj = null;
				try
				{
					obj = _Divers.InstanciateObjectWithReflection("RennoRio._UserControls.UserControlSqlMemo", "RennoRio");
				}
				catch (Exception ex)
				{
					Dialogs.Stop(ex.Message);
				}
				if (obj != null)
				{
					this.userControlSqlMemoCommandText = (IEditor)obj;
					this.userControlSqlMemoCommandText.Dock = DockStyle.Fill;
					this.userControlSqlMemoCommandText.Location = new Point(0, 0);
					this.userControlSqlMemoCommandText.Name = "userControlSqlMemoCommandText";
					this.userControlSqlMemoCommandText.Size = new Size(284, 223);
					this.userControlSqlMemoCommandText.TabIndex = 0;
					this.userControlSqlMemoCommandText.Text = this.command.CommandText;
					this.userControlSqlMemoCommandText.ReadOnly = true;
					// Placed in the upper pane, above the parameter text box.
					this.splitContainer1.Panel1.Controls.Add((Control)this.userControlSqlMemoCommandText);
				}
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

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(DialogSqlErrorDetails));
			this.pictureBox1 = new PictureBox();
			this.tabControlClassic1 = new TabControlClassic();
			this.tabPageResume = new TabPage();
			this.textPanelWithCopyResume = new TextPanelWithCopy();
			this.tabPageParams = new TabPage();
			this.splitContainer1 = new SplitContainer();
			this.textBoxX1 = new DevComponents.DotNetBar.Controls.TextBoxX();
			this.ButtonOk = new ButtonX();
			((ISupportInitialize)this.pictureBox1).BeginInit();
			this.tabControlClassic1.SuspendLayout();
			this.tabPageResume.SuspendLayout();
			this.tabPageParams.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			base.SuspendLayout();
			this.pictureBox1.BackColor = Color.Transparent;
			this.pictureBox1.Image = Dialogs2.Resources2.database_warning48;
			this.pictureBox1.Location = new Point(12, 12);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new Size(48, 48);
			this.pictureBox1.TabIndex = 8;
			this.pictureBox1.TabStop = false;
			this.tabControlClassic1.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			this.tabControlClassic1.Controls.Add(this.tabPageResume);
			this.tabControlClassic1.Controls.Add(this.tabPageParams);
			this.tabControlClassic1.Location = new Point(81, 12);
			this.tabControlClassic1.Name = "tabControlClassic1";
			this.tabControlClassic1.SelectedIndex = 0;
			this.tabControlClassic1.Size = new Size(473, 332);
			this.tabControlClassic1.TabIndex = 9;
			this.tabControlClassic1.Selecting += new TabControlCancelEventHandler(this.tabControlClassic1_Selecting);
			this.tabPageResume.Controls.Add(this.textPanelWithCopyResume);
			this.tabPageResume.Location = new Point(4, 22);
			this.tabPageResume.Name = "tabPageResume";
			this.tabPageResume.Padding = new Padding(3);
			this.tabPageResume.Size = new Size(465, 306);
			this.tabPageResume.TabIndex = 0;
			this.tabPageResume.Text = "Résumé";
			this.tabPageResume.UseVisualStyleBackColor = true;
			this.textPanelWithCopyResume.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			this.textPanelWithCopyResume.AntiAlias = false;
			this.textPanelWithCopyResume.CanvasColor = SystemColors.Control;
			this.textPanelWithCopyResume.Location = new Point(17, 15);
			this.textPanelWithCopyResume.Name = "textPanelWithCopyResume";
			this.textPanelWithCopyResume.Size = new Size(432, 277);
			this.textPanelWithCopyResume.Style.Border = eBorderType.SingleLine;
			this.textPanelWithCopyResume.Style.BorderWidth = 0;
			this.textPanelWithCopyResume.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
			this.textPanelWithCopyResume.Style.GradientAngle = 90;
			this.textPanelWithCopyResume.Style.LineAlignment = StringAlignment.Near;
			this.textPanelWithCopyResume.Style.WordWrap = true;
			this.textPanelWithCopyResume.TabIndex = 4;
			this.tabPageParams.Controls.Add(this.splitContainer1);
			this.tabPageParams.Location = new Point(4, 22);
			this.tabPageParams.Name = "tabPageParams";
			this.tabPageParams.Padding = new Padding(3);
			this.tabPageParams.Size = new Size(465, 306);
			this.tabPageParams.TabIndex = 1;
			this.tabPageParams.Text = "Params";
			this.tabPageParams.UseVisualStyleBackColor = true;
			this.splitContainer1.Dock = DockStyle.Fill;
			this.splitContainer1.Location = new Point(3, 3);
			this.splitContainer1.Name = "SplitContainer1";
			this.splitContainer1.Orientation = Orientation.Horizontal;
			this.splitContainer1.Panel2.Controls.Add(this.textBoxX1);
			this.splitContainer1.Size = new Size(459, 300);
			this.splitContainer1.SplitterDistance = 214;
			this.splitContainer1.TabIndex = 0;
			this.textBoxX1.Border.Class = "TextBoxBorder";
			this.textBoxX1.Border.CornerType = eCornerType.Square;
			this.textBoxX1.Dock = DockStyle.Fill;
			this.textBoxX1.Location = new Point(0, 0);
			this.textBoxX1.Multiline = true;
			this.textBoxX1.Name = "textBoxX1";
			this.textBoxX1.ReadOnly = true;
			this.textBoxX1.ScrollBars = ScrollBars.Vertical;
			this.textBoxX1.Size = new Size(459, 82);
			this.textBoxX1.TabIndex = 0;
			this.ButtonOk.AccessibleRole = AccessibleRole.PushButton;
			this.ButtonOk.Anchor = AnchorStyles.Bottom;
			this.ButtonOk.ColorTable = eButtonColor.BlueWithBackground;
			this.ButtonOk.DialogResult = DialogResult.OK;
			this.ButtonOk.Location = new Point(255, 362);
			this.ButtonOk.Name = "ButtonOk";
			this.ButtonOk.Size = new Size(77, 24);
			this.ButtonOk.TabIndex = 0;
			this.ButtonOk.Text = "&Ok";
			base.AcceptButton = this.ButtonOk;
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(581, 391);
			base.Controls.Add(this.tabControlClassic1);
			base.Controls.Add(this.ButtonOk);
			base.Controls.Add(this.pictureBox1);
			this.DoubleBuffered = true;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "DialogSqlErrorDetails";
			base.ShowIcon = false;
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "DialogSqlErrorDetails";
			((ISupportInitialize)this.pictureBox1).EndInit();
			this.tabControlClassic1.ResumeLayout(false);
			this.tabPageResume.ResumeLayout(false);
			this.tabPageParams.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			base.ResumeLayout(false);
		}
	}
}

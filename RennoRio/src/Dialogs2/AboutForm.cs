namespace Dialogs2 {
    #pragma warning disable 1591
    using DevComponents.DotNetBar.Metro;
    using DevComponents.DotNetBar;
    using DevComponents.DotNetBar.Controls;
	
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
    using RennoRio;
				internal class AboutForm : MetroForm {
					/// <summary>
					/// FirstValue to FourthValue, FirstText and SecondText go unchanged to the
					/// LicenceForm constructor. The ints stay 0 unless a caller assigns them.
					/// </summary>
					internal int FirstValue;
					internal int SecondValue;
					internal int ThirdValue;
					internal int FourthValue;
					/// <summary>
					/// Passed to Globals.AttachScreen to choose the owner window of the licence
					/// dialog.
					/// </summary>
					internal int OwnerIndex;
					private System.ComponentModel.IContainer components;
					private System.Windows.Forms.PictureBox splashPictureBox;
					private System.Windows.Forms.Label copyrightLabel;
					private ReflectionLabel leftReflectionLabel;
					private ReflectionLabel rightReflectionLabel;
					private System.Windows.Forms.LinkLabel webLinkLabel;
					private System.Windows.Forms.Label leftLabel1;
					private System.Windows.Forms.Label leftLabel2;
					private System.Windows.Forms.Label leftLabel3;
					private System.Windows.Forms.Label leftLabel4;
					private System.Windows.Forms.Label rightLabel1;
					private System.Windows.Forms.Label rightLabel2;
					private System.Windows.Forms.Label rightLabel3;
		internal System.Windows.Forms.Label FooterLabel;
		internal System.Windows.Forms.Label SupportLabel;
		internal System.Windows.Forms.Label FaxLabel;
		private ReflectionLabel bottomReflectionLabel;
		private System.Windows.Forms.Label leftLabel5;
		private System.Windows.Forms.Label leftLabel6;
		internal System.Windows.Forms.Label ContactLabel;
				internal ButtonX OkButton;
				internal ButtonX OptionsButton;
				internal string FirstText = StringPool.GetString(10194);
				internal string SecondText = StringPool.GetString(731765);
				/// <summary>
				/// The first base argument is true only when Globals.StyleName equals one of two
				/// pooled strings.
				/// </summary>
				public AboutForm() : base (((RennoRio.Globals.StyleName == StringPool.GetString(5658)) || (RennoRio.Globals.StyleName == StringPool.GetString(5669))), true)
				{
		InitializeComponent();
				}
				private void AboutForm_Load(object sender, System.EventArgs e)
				{
		string copyrightText = StringPool.GetString(2285524) + System.DateTime.Now.Year.ToString();
				this.copyrightLabel.Text = copyrightText;
		this.copyrightLabel.ForeColor = System.Drawing.Color.FromArgb( 141, 135, 135 );
				System.Windows.Forms.LinkLabel.Link link;
				// The link covers characters 0 to 14. Its data is the same pooled string used as
				// the label's Text, and the click handler opens that string.
				link = this.webLinkLabel.Links.Add(0, 15, StringPool.GetString(730937));
				}
				private void webLinkLabel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
				{
				System.Diagnostics.Process prc = System.Diagnostics.Process.Start(e.Link.LinkData.ToString());
				}
				internal void ApplyStyle(string styleName)
				{
				_Divers.ChangeStyle(styleName);
		// Only this style turns labels and ReflectionLabels white. Only direct children of the
		// form are visited, which covers every label here.
		if ( styleName == StringPool.GetString(730732) )
						{
						foreach ( Control control_1 in this.Controls )
							{
							if ( (control_1 is System.Windows.Forms.Label) || (control_1 is ReflectionLabel) )
								{
								control_1.ForeColor = System.Drawing.Color.White;
								}
							}
					this.webLinkLabel.LinkColor = System.Drawing.Color.White;
						}
				}
				private void OptionsButton_Click(object sender, System.EventArgs e)
				{
				// This dialog closes first. The licence dialog then runs modally and is disposed
				// once it returns.
				this.Close();
				LicenceForm licenceForm = new LicenceForm(FirstValue, SecondValue, ThirdValue, FourthValue, FirstText, false, SecondText);
				DialogResult drslt = licenceForm.ShowDialog(RennoRio.Globals.AttachScreen(OwnerIndex));
				licenceForm.Dispose();
				}
				protected override void Dispose( bool disposing )
					{
					if( disposing )
						{
						if( components != null )
							{
							components.Dispose();
							}
						}
					base.Dispose( disposing );
					}
				#region Code généré par le Concepteur Windows Form
				/// <summary>
				/// OkButton is the AcceptButton and carries DialogResult.OK, so Enter or a click
				/// ends a modal ShowDialog with OK.
				/// </summary>
				private void InitializeComponent()
		{
		this.splashPictureBox = new System.Windows.Forms.PictureBox();
		this.copyrightLabel = new System.Windows.Forms.Label();
		this.leftReflectionLabel = new DevComponents.DotNetBar.Controls.ReflectionLabel();
		this.rightReflectionLabel = new DevComponents.DotNetBar.Controls.ReflectionLabel();
		this.webLinkLabel = new System.Windows.Forms.LinkLabel();
		this.leftLabel1 = new System.Windows.Forms.Label();
		this.leftLabel2 = new System.Windows.Forms.Label();
		this.leftLabel3 = new System.Windows.Forms.Label();
		this.leftLabel4 = new System.Windows.Forms.Label();
		this.SupportLabel = new System.Windows.Forms.Label();
		this.rightLabel1 = new System.Windows.Forms.Label();
		this.rightLabel2 = new System.Windows.Forms.Label();
		this.rightLabel3 = new System.Windows.Forms.Label();
		this.FaxLabel = new System.Windows.Forms.Label();
		this.FooterLabel = new System.Windows.Forms.Label();
		this.OkButton = new DevComponents.DotNetBar.ButtonX();
		this.bottomReflectionLabel = new DevComponents.DotNetBar.Controls.ReflectionLabel();
		this.leftLabel5 = new System.Windows.Forms.Label();
		this.leftLabel6 = new System.Windows.Forms.Label();
		this.ContactLabel = new System.Windows.Forms.Label();
		this.OptionsButton = new DevComponents.DotNetBar.ButtonX();
		((System.ComponentModel.ISupportInitialize)(this.splashPictureBox)).BeginInit();
		this.SuspendLayout();
		this.splashPictureBox.BackColor = System.Drawing.Color.White;
		this.splashPictureBox.Image = (System.Drawing.Image)(Resources2.splash);
		this.splashPictureBox.Location = new System.Drawing.Point(180, 26);
		this.splashPictureBox.Name = StringPool.GetString(717353);
		this.splashPictureBox.Size = new System.Drawing.Size(348, 289);
		this.splashPictureBox.TabIndex = 0;
		this.splashPictureBox.TabStop = false;
		this.copyrightLabel.BackColor = System.Drawing.Color.White;
		this.copyrightLabel.Font = new System.Drawing.Font(StringPool.GetString(21598), 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.copyrightLabel.ForeColor = System.Drawing.Color.FromArgb( 141, 135, 135 );
		this.copyrightLabel.Location = new System.Drawing.Point(430, 122);
		this.copyrightLabel.Name = StringPool.GetString(731345);
		this.copyrightLabel.Size = new System.Drawing.Size(83, 14);
		this.copyrightLabel.TabIndex = 3;
		this.copyrightLabel.Text = StringPool.GetString(2285539);
		this.copyrightLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
		this.leftReflectionLabel.BackColor = System.Drawing.Color.Transparent;
		this.leftReflectionLabel.BackgroundStyle.Class = "";
		this.leftReflectionLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
		this.leftReflectionLabel.Font = new System.Drawing.Font(StringPool.GetString(21598), 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.leftReflectionLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		this.leftReflectionLabel.Location = new System.Drawing.Point(23, 26);
		this.leftReflectionLabel.Name = StringPool.GetString(2285562);
		this.leftReflectionLabel.Size = new System.Drawing.Size(151, 70);
		this.leftReflectionLabel.TabIndex = 4;
		this.leftReflectionLabel.Text = StringPool.GetString(731317);
		this.rightReflectionLabel.BackColor = System.Drawing.Color.Transparent;
		this.rightReflectionLabel.BackgroundStyle.Class = "";
		this.rightReflectionLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
		this.rightReflectionLabel.Font = new System.Drawing.Font(StringPool.GetString(21598), 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.rightReflectionLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		this.rightReflectionLabel.Location = new System.Drawing.Point(543, 26);
		this.rightReflectionLabel.Name = StringPool.GetString(2285595);
		this.rightReflectionLabel.Size = new System.Drawing.Size(151, 70);
		this.rightReflectionLabel.TabIndex = 5;
		this.rightReflectionLabel.Text = StringPool.GetString(985111);
		this.webLinkLabel.ActiveLinkColor = System.Drawing.Color.Maroon;
		this.webLinkLabel.AutoSize = true;
		this.webLinkLabel.BackColor = System.Drawing.Color.Transparent;
		this.webLinkLabel.Font = new System.Drawing.Font(StringPool.GetString(21598), 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.webLinkLabel.LinkColor = System.Drawing.Color.Gray;
		this.webLinkLabel.Location = new System.Drawing.Point(264, 2);
		this.webLinkLabel.Name = StringPool.GetString(730916);
		this.webLinkLabel.Size = new System.Drawing.Size(146, 20);
		this.webLinkLabel.TabIndex = 6;
		this.webLinkLabel.TabStop = true;
		this.webLinkLabel.Text = StringPool.GetString(730937);
		this.webLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.webLinkLabel_LinkClicked);
		this.leftLabel1.AutoSize = true;
		this.leftLabel1.BackColor = System.Drawing.Color.Transparent;
		this.leftLabel1.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		this.leftLabel1.Location = new System.Drawing.Point(20, 99);
		this.leftLabel1.Name = StringPool.GetString(731667);
		this.leftLabel1.Size = new System.Drawing.Size(108, 13);
		this.leftLabel1.TabIndex = 7;
		this.leftLabel1.Text = StringPool.GetString(731680);
		this.leftLabel2.AutoSize = true;
		this.leftLabel2.BackColor = System.Drawing.Color.Transparent;
		this.leftLabel2.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		this.leftLabel2.Location = new System.Drawing.Point(20, 115);
		this.leftLabel2.Name = StringPool.GetString(731625);
		this.leftLabel2.Size = new System.Drawing.Size(86, 13);
		this.leftLabel2.TabIndex = 8;
		this.leftLabel2.Text = StringPool.GetString(731638);
		this.leftLabel3.AutoSize = true;
		this.leftLabel3.BackColor = System.Drawing.Color.Transparent;
		this.leftLabel3.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		this.leftLabel3.Location = new System.Drawing.Point(20, 245);
		this.leftLabel3.Name = StringPool.GetString(731577);
		this.leftLabel3.Size = new System.Drawing.Size(90, 13);
		this.leftLabel3.TabIndex = 9;
		this.leftLabel3.Text = StringPool.GetString(731590);
		this.leftLabel4.AutoSize = true;
		this.leftLabel4.BackColor = System.Drawing.Color.Transparent;
		this.leftLabel4.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		this.leftLabel4.Location = new System.Drawing.Point(20, 155);
		this.leftLabel4.Name = StringPool.GetString(2285628);
		this.leftLabel4.Size = new System.Drawing.Size(123, 13);
		this.leftLabel4.TabIndex = 12;
		this.leftLabel4.Text = StringPool.GetString(2285641);
		this.SupportLabel.AutoSize = true;
		this.SupportLabel.BackColor = System.Drawing.Color.Transparent;
		this.SupportLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		this.SupportLabel.Location = new System.Drawing.Point(20, 139);
		this.SupportLabel.Name = StringPool.GetString(731509);
		this.SupportLabel.Size = new System.Drawing.Size(121, 13);
		this.SupportLabel.TabIndex = 11;
		this.SupportLabel.Text = StringPool.GetString(731528);
		this.rightLabel1.AutoSize = true;
		this.rightLabel1.BackColor = System.Drawing.Color.Transparent;
		this.rightLabel1.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		this.rightLabel1.Location = new System.Drawing.Point(540, 115);
		this.rightLabel1.Name = StringPool.GetString(2285690);
		this.rightLabel1.Size = new System.Drawing.Size(100, 13);
		this.rightLabel1.TabIndex = 14;
		this.rightLabel1.Text = StringPool.GetString(2285703);
		this.rightLabel2.AutoSize = true;
		this.rightLabel2.BackColor = System.Drawing.Color.Transparent;
		this.rightLabel2.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		this.rightLabel2.Location = new System.Drawing.Point(540, 99);
		this.rightLabel2.Name = StringPool.GetString(2285742);
		this.rightLabel2.Size = new System.Drawing.Size(123, 13);
		this.rightLabel2.TabIndex = 13;
		this.rightLabel2.Text = StringPool.GetString(2285755);
		this.rightLabel3.AutoSize = true;
		this.rightLabel3.BackColor = System.Drawing.Color.Transparent;
		this.rightLabel3.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		this.rightLabel3.Location = new System.Drawing.Point(540, 180);
		this.rightLabel3.Name = StringPool.GetString(2285802);
		this.rightLabel3.Size = new System.Drawing.Size(132, 13);
		this.rightLabel3.TabIndex = 16;
		this.rightLabel3.Text = StringPool.GetString(2285815);
		this.FaxLabel.AutoSize = true;
		this.FaxLabel.BackColor = System.Drawing.Color.Transparent;
		this.FaxLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		this.FaxLabel.Location = new System.Drawing.Point(540, 164);
		this.FaxLabel.Name = StringPool.GetString(2285868);
		this.FaxLabel.Size = new System.Drawing.Size(130, 13);
		this.FaxLabel.TabIndex = 15;
		this.FaxLabel.Text = StringPool.GetString(2285887);
		this.FooterLabel.BackColor = System.Drawing.Color.Transparent;
		this.FooterLabel.Font = new System.Drawing.Font(StringPool.GetString(21598), 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.FooterLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		this.FooterLabel.Location = new System.Drawing.Point(-1, 322);
		this.FooterLabel.Name = StringPool.GetString(730743);
		this.FooterLabel.Size = new System.Drawing.Size(709, 23);
		this.FooterLabel.TabIndex = 17;
		this.FooterLabel.Text = StringPool.GetString(730768);
		this.FooterLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		this.OkButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
		this.OkButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
		this.OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
		this.OkButton.Location = new System.Drawing.Point(263, 353);
		this.OkButton.Name = StringPool.GetString(730853);
		this.OkButton.Size = new System.Drawing.Size(75, 23);
		this.OkButton.TabIndex = 18;
		this.OkButton.Text = StringPool.GetString(8863);
		this.bottomReflectionLabel.BackColor = System.Drawing.Color.Transparent;
		this.bottomReflectionLabel.BackgroundStyle.Class = "";
		this.bottomReflectionLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
		this.bottomReflectionLabel.Font = new System.Drawing.Font(StringPool.GetString(21598), 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.bottomReflectionLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		this.bottomReflectionLabel.Location = new System.Drawing.Point(23, 172);
		this.bottomReflectionLabel.Name = StringPool.GetString(2285940);
		this.bottomReflectionLabel.Size = new System.Drawing.Size(151, 70);
		this.bottomReflectionLabel.TabIndex = 19;
		this.bottomReflectionLabel.Text = StringPool.GetString(985098);
		this.leftLabel5.AutoSize = true;
		this.leftLabel5.BackColor = System.Drawing.Color.Transparent;
		this.leftLabel5.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		this.leftLabel5.Location = new System.Drawing.Point(20, 262);
		this.leftLabel5.Name = StringPool.GetString(731465);
		this.leftLabel5.Size = new System.Drawing.Size(81, 13);
		this.leftLabel5.TabIndex = 20;
		this.leftLabel5.Text = StringPool.GetString(731478);
		this.leftLabel6.AutoSize = true;
		this.leftLabel6.BackColor = System.Drawing.Color.Transparent;
		this.leftLabel6.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		this.leftLabel6.Location = new System.Drawing.Point(22, 302);
		this.leftLabel6.Name = StringPool.GetString(2285973);
		this.leftLabel6.Size = new System.Drawing.Size(125, 13);
		this.leftLabel6.TabIndex = 22;
		this.leftLabel6.Text = StringPool.GetString(2285988);
		this.ContactLabel.AutoSize = true;
		this.ContactLabel.BackColor = System.Drawing.Color.Transparent;
		this.ContactLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		this.ContactLabel.Location = new System.Drawing.Point(22, 286);
		this.ContactLabel.Name = StringPool.GetString(731397);
		this.ContactLabel.Size = new System.Drawing.Size(123, 13);
		this.ContactLabel.TabIndex = 21;
		this.ContactLabel.Text = StringPool.GetString(2286037);
		this.OptionsButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
		this.OptionsButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
		this.OptionsButton.Location = new System.Drawing.Point(365, 353);
		this.OptionsButton.Name = StringPool.GetString(730872);
		this.OptionsButton.Size = new System.Drawing.Size(75, 23);
		this.OptionsButton.TabIndex = 23;
		this.OptionsButton.Text = StringPool.GetString(730901);
		this.OptionsButton.Click += new System.EventHandler(this.OptionsButton_Click);
		this.AcceptButton = this.OkButton;
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.ClientSize = new System.Drawing.Size(706, 388);
		this.Controls.Add(this.OptionsButton);
		this.Controls.Add(this.leftLabel6);
		this.Controls.Add(this.ContactLabel);
		this.Controls.Add(this.leftLabel5);
		this.Controls.Add(this.bottomReflectionLabel);
		this.Controls.Add(this.OkButton);
		this.Controls.Add(this.FooterLabel);
		this.Controls.Add(this.rightLabel3);
		this.Controls.Add(this.FaxLabel);
		this.Controls.Add(this.rightLabel1);
		this.Controls.Add(this.rightLabel2);
		this.Controls.Add(this.leftLabel4);
		this.Controls.Add(this.SupportLabel);
		this.Controls.Add(this.leftLabel3);
		this.Controls.Add(this.leftLabel2);
		this.Controls.Add(this.leftLabel1);
		this.Controls.Add(this.webLinkLabel);
		this.Controls.Add(this.rightReflectionLabel);
		this.Controls.Add(this.leftReflectionLabel);
		this.Controls.Add(this.copyrightLabel);
		this.Controls.Add(this.splashPictureBox);
		this.DoubleBuffered = true;
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = StringPool.GetString(2286086);
		this.ShowIcon = false;
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Text = StringPool.GetString(731738);
		this.Load += new System.EventHandler(this.AboutForm_Load);
		((System.ComponentModel.ISupportInitialize)(this.splashPictureBox)).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();
		}
		#endregion
	}
    #pragma warning restore 1591
}

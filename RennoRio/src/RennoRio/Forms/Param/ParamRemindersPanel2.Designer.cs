using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using RennoRio.Interfaces;
using RennoRio._BaseClasses;
using RennoRio.Forms;
using System.Windows.Forms;

namespace RennoRio.Forms.Param
{
    [ToolboxItem(false)]
    public class ParamRemindersPanel2:UserControl
    {
		#region Constructor

		public ParamRemindersPanel2()
		{
			InitializeComponent();
		}

		#endregion
		#region Methods

		internal void AppendToSources(int sessionId, string entityName)
		{
			BackColor = Globals.FormBackColorValue;
			foreach (Control control in Controls)
			{
				if (control is IBindableControl)
				{
					var input = (IBindableControl) control;
					input.Source += @"^" + entityName + @"^" + sessionId;
				}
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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.torlevikTextBox5 = new RennoRio._BaseClasses.BindableTextBox();
            this.torlevikTextBox4 = new RennoRio._BaseClasses.BindableTextBox();
            this.torlevikTextBox3 = new RennoRio._BaseClasses.BindableTextBox();
            this.torlevikTextBox2 = new RennoRio._BaseClasses.BindableTextBox();
            this.torlevikLabelX4 = new RennoRio._BaseClasses.TorlevikLabelX();
            this.torlevikLabelX3 = new RennoRio._BaseClasses.TorlevikLabelX();
            this.torlevikLabelX2 = new RennoRio._BaseClasses.TorlevikLabelX();
            this.torlevikLabelX1 = new RennoRio._BaseClasses.TorlevikLabelX();
            this.SuspendLayout();
            // torlevikTextBox5
            this.torlevikTextBox5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.torlevikTextBox5.Border.Class = "TextBoxBorder";
            this.torlevikTextBox5.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.torlevikTextBox5.Location = new System.Drawing.Point(93, 311);
            this.torlevikTextBox5.Multiline = true;
            this.torlevikTextBox5.Name = "torlevikTextBox5";
            this.torlevikTextBox5.Size = new System.Drawing.Size(295, 55);
            this.torlevikTextBox5.Source = "EREM_FILE_ADDITIONAL";
            this.torlevikTextBox5.TabIndex = 7;
            // torlevikTextBox4
            this.torlevikTextBox4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.torlevikTextBox4.Border.Class = "TextBoxBorder";
            this.torlevikTextBox4.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.torlevikTextBox4.Location = new System.Drawing.Point(93, 175);
            this.torlevikTextBox4.Multiline = true;
            this.torlevikTextBox4.Name = "torlevikTextBox4";
            this.torlevikTextBox4.Size = new System.Drawing.Size(295, 121);
            this.torlevikTextBox4.Source = "EREM_FILE_NAME";
            this.torlevikTextBox4.TabIndex = 5;
            // torlevikTextBox3
            this.torlevikTextBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.torlevikTextBox3.Border.Class = "TextBoxBorder";
            this.torlevikTextBox3.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.torlevikTextBox3.Location = new System.Drawing.Point(93, 43);
            this.torlevikTextBox3.Multiline = true;
            this.torlevikTextBox3.Name = "torlevikTextBox3";
            this.torlevikTextBox3.Size = new System.Drawing.Size(295, 119);
            this.torlevikTextBox3.Source = "EREM_TITLE";
            this.torlevikTextBox3.TabIndex = 3;
            // torlevikTextBox2
            this.torlevikTextBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.torlevikTextBox2.Border.Class = "TextBoxBorder";
            this.torlevikTextBox2.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.torlevikTextBox2.Location = new System.Drawing.Point(93, 14);
            this.torlevikTextBox2.Name = "torlevikTextBox2";
            this.torlevikTextBox2.Size = new System.Drawing.Size(295, 20);
            this.torlevikTextBox2.Source = "EREM_SYSTEM_NAME";
            this.torlevikTextBox2.TabIndex = 1;
            // torlevikLabelX4
            this.torlevikLabelX4.BackgroundStyle.Class = "";
            this.torlevikLabelX4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.torlevikLabelX4.Location = new System.Drawing.Point(17, 308);
            this.torlevikLabelX4.Name = "torlevikLabelX4";
            this.torlevikLabelX4.Size = new System.Drawing.Size(70, 23);
            this.torlevikLabelX4.TabIndex = 6;
            this.torlevikLabelX4.Text = "Additionaly:";
            this.torlevikLabelX4.Text0 = "";
            this.torlevikLabelX4.TextAlignment = System.Drawing.StringAlignment.Far;
            this.torlevikLabelX4.TextE = "Additionaly:";
            this.torlevikLabelX4.TextN = "Additionaly:";
            // torlevikLabelX3
            this.torlevikLabelX3.BackgroundStyle.Class = "";
            this.torlevikLabelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.torlevikLabelX3.Location = new System.Drawing.Point(17, 172);
            this.torlevikLabelX3.Name = "torlevikLabelX3";
            this.torlevikLabelX3.Size = new System.Drawing.Size(70, 23);
            this.torlevikLabelX3.TabIndex = 4;
            this.torlevikLabelX3.Text = "Name:";
            this.torlevikLabelX3.Text0 = "";
            this.torlevikLabelX3.TextAlignment = System.Drawing.StringAlignment.Far;
            this.torlevikLabelX3.TextE = "Name:";
            this.torlevikLabelX3.TextN = "Name:";
            // torlevikLabelX2
            this.torlevikLabelX2.BackgroundStyle.Class = "";
            this.torlevikLabelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.torlevikLabelX2.Location = new System.Drawing.Point(17, 40);
            this.torlevikLabelX2.Name = "torlevikLabelX2";
            this.torlevikLabelX2.Size = new System.Drawing.Size(70, 23);
            this.torlevikLabelX2.TabIndex = 2;
            this.torlevikLabelX2.Text = "Title:";
            this.torlevikLabelX2.Text0 = "";
            this.torlevikLabelX2.TextAlignment = System.Drawing.StringAlignment.Far;
            this.torlevikLabelX2.TextE = "Title:";
            this.torlevikLabelX2.TextN = "Title:";
            // torlevikLabelX1
            this.torlevikLabelX1.BackgroundStyle.Class = "";
            this.torlevikLabelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.torlevikLabelX1.Location = new System.Drawing.Point(17, 11);
            this.torlevikLabelX1.Name = "torlevikLabelX1";
            this.torlevikLabelX1.Size = new System.Drawing.Size(70, 23);
            this.torlevikLabelX1.TabIndex = 0;
            this.torlevikLabelX1.Text = "System:";
            this.torlevikLabelX1.Text0 = "";
            this.torlevikLabelX1.TextAlignment = System.Drawing.StringAlignment.Far;
            this.torlevikLabelX1.TextE = "System:";
            this.torlevikLabelX1.TextN = "System:";
            // ReminderParamPanel2
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.torlevikTextBox5);
            this.Controls.Add(this.torlevikTextBox4);
            this.Controls.Add(this.torlevikTextBox3);
            this.Controls.Add(this.torlevikTextBox2);
            this.Controls.Add(this.torlevikLabelX4);
            this.Controls.Add(this.torlevikLabelX3);
            this.Controls.Add(this.torlevikLabelX2);
            this.Controls.Add(this.torlevikLabelX1);
            this.Name = "ReminderParamPanel2";
            this.Size = new System.Drawing.Size(408, 381);
            this.ResumeLayout(false);

		}
		#endregion
		#endregion

		#region Properties
        private IContainer components;

        private TorlevikLabelX torlevikLabelX1;
        private TorlevikLabelX torlevikLabelX2;
        private TorlevikLabelX torlevikLabelX3;
        private TorlevikLabelX torlevikLabelX4;
        private BindableTextBox torlevikTextBox2;
        private BindableTextBox torlevikTextBox3;
        private BindableTextBox torlevikTextBox4;
        private BindableTextBox torlevikTextBox5;

        #endregion
	}
}

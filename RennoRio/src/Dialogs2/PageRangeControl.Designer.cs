using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using MercatorApi;
using MercatorHtml;

namespace Dialogs2
{
	[ToolboxItem(false)]
	internal class PageRangeControl : System.Windows.Forms.UserControl
	{
		//UserControl remplace Dispose afin de nettoyer la liste des composants.
		private System.ComponentModel.IContainer components;

		private GroupBox groupBox;
		private RennoRio._BaseClasses.LabelX countLabel;
		
		internal RennoRio._BaseClasses.CheckBoxXReadOnly FlagCheckBox;
		internal RennoRio._BaseClasses.IntegerInputReadOnly CountInput;

		public PageRangeControl() : base() 
		{
		
			InitializeComponent();
			
			countLabel.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(1646734), StringPool.GetString(1646767), StringPool.GetString(1646644));
			FlagCheckBox.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(1646800), StringPool.GetString(1646837), StringPool.GetString(1646531));

			CountInput.Increment = 1;
			groupBox.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(578294), StringPool.GetString(578357), StringPool.GetString(577932));
		
		}
		
		internal void LoadSettings(string settings)
		{
		
			int b = 0;
			bool h = int.TryParse(Api.StrExtract(settings, StringPool.GetString(2532), StringPool.GetString(2532), 2), out b);
			CountInput.Value = b;
			
			FlagCheckBox.Checked = Api.StrExtract(settings, StringPool.GetString(2532), StringPool.GetString(2532), 3) == StringPool.GetString(741726);
		
		}
		
		internal string ToSettingString()
		{
		
			bool erreurs = this.FlagCheckBox.Checked;
			
			return 	StringPool.GetString(1646465)
				+CountInput.Value.ToString()
				+StringPool.GetString(2532)
				+(erreurs ? StringPool.GetString(741726) : StringPool.GetString(10194))
				+StringPool.GetString(2532);
		
		}
		
		
		protected override void Dispose(bool disposing) 
		{	
			if (disposing )
			{
					if (components != null)
				{
						components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		
		//Notez que la procédure suivante est requise par le concepteur Windows Form
		//Elle peut être modifiée en utilisant le concepteur Windows Form.  
		//Ne la modifiez pas en utilisant l'éditeur de code.
		private void InitializeComponent()
		{	
			groupBox = new GroupBox();
			FlagCheckBox = new RennoRio._BaseClasses.CheckBoxXReadOnly();
			CountInput = new RennoRio._BaseClasses.IntegerInputReadOnly();
			countLabel = new RennoRio._BaseClasses.LabelX();
			
			groupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize) CountInput).BeginInit();
			
			SuspendLayout();
			this.groupBox.Controls.Add(this.FlagCheckBox);
			this.groupBox.Controls.Add(this.CountInput);
			this.groupBox.Controls.Add(this.countLabel);

			this.groupBox.Location = new System.Drawing.Point(0, 0);
			this.groupBox.Name = StringPool.GetString(1171301);
			this.groupBox.Size = new System.Drawing.Size(371, 99);
			this.groupBox.TabIndex = 0;
			this.groupBox.TabStop = false;
			this.groupBox.Text = StringPool.GetString(577932);
			this.FlagCheckBox.BackgroundStyle.Class = "";
			this.FlagCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.FlagCheckBox.Location = new System.Drawing.Point(104, 48);
			this.FlagCheckBox.Name = StringPool.GetString(1646472);
			this.FlagCheckBox.Size = new System.Drawing.Size(161, 23);
			this.FlagCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.FlagCheckBox.TabIndex = 2;
			this.FlagCheckBox.Text = StringPool.GetString(1646531);
			this.CountInput.BackgroundStyle.Class = StringPool.GetString(9244);
			this.CountInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.CountInput.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
			this.CountInput.Location = new System.Drawing.Point(162, 21);
			this.CountInput.MaxValue = 999;
			this.CountInput.MinValue = 1;
			this.CountInput.Name = StringPool.GetString(1646580);
			this.CountInput.ShowUpDown = true;
			this.CountInput.Size = new System.Drawing.Size(62, 20);
			this.CountInput.TabIndex = 1;
			this.CountInput.Value = 1;
			this.countLabel.BackgroundStyle.Class = "";
			this.countLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.countLabel.Location = new System.Drawing.Point(35, 19);
			this.countLabel.Name = StringPool.GetString(1646619);
			this.countLabel.Size = new System.Drawing.Size(106, 23);
			this.countLabel.TabIndex = 0;
			this.countLabel.Text = StringPool.GetString(1646644);
			this.countLabel.TextAlignment = System.Drawing.StringAlignment.Far;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6.0F, 13.0F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.groupBox);
			this.Name = StringPool.GetString(1646685);
			this.Size = new System.Drawing.Size(375, 99);
			
			groupBox.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize) CountInput).EndInit();
			this.ResumeLayout(false);
		}
	}
}

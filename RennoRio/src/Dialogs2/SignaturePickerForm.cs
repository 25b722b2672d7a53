/*
 * Lets the user filter the rows of a given DataTable by a fragment of the Valeur column, by a
 * module, or by both. The constructor stores the table and an optional preset module, then sets
 * localized texts. On Load, the module combo box is filled from the signature registry, and it is
 * locked when a module is preset. On OK, the form hides, builds a DataTable.Select filter from
 * whichever inputs are non-empty, and leaves the hits in MatchedRows.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using DevComponents.DotNetBar;
using MercatorApi;
using RennoRio;
using RennoRio._BaseClasses;
using RennoRio.Sig;

namespace Dialogs2 {
		internal class SignaturePickerForm : BaseForm2007 { private DataTable sourceTable; private RennoRio.Sig._SigEnum presetSig; 
			 /// <summary>
			 /// The result the caller reads after OK; it is set to null when the filter finds
			 /// nothing, and it keeps its prior value, initially null, when both inputs are empty.
			 /// </summary>
			 internal DataRow[] MatchedRows;
			 private System.ComponentModel.IContainer components;
			 private DevComponents.DotNetBar.ButtonX cancelButton;
			 private DevComponents.DotNetBar.ButtonX okButton;
			 private DevComponents.DotNetBar.PanelEx messagePanel;
			 private System.Windows.Forms.PictureBox iconPictureBox;
			 private RennoRio._BaseClasses.LabelX valueLabel;
			 private RennoRio._BaseClasses.LabelX moduleLabel;
			 internal DevComponents.DotNetBar.Controls.TextBoxX SearchBox;
			 private DevComponents.DotNetBar.Controls.ComboBoxEx moduleComboBox;
			 
			
			public SignaturePickerForm(DataTable table, RennoRio.Sig._SigEnum sig){sourceTable = table;
				presetSig = sig;
				InitializeComponent();
				
				cancelButton.Text = MercatorApi.Api.Iif_langue(Globals.Langue, 1);//Annuler
				iconPictureBox.Image = _Divers.GetSystemImage(MessageBoxIcon.Question); 
				messagePanel.Text = _Divers.Iif_langue(Globals.Langue, @"Saisissez la valeur de la dénomination de l'état de santé de la personne ainsi que l'élément de santé associé à cette dénomination si cela vous paraît nécessaire.", @"Enter the value of the designation of the state of health of the person as well as the element of health associated with this designation if it seems necessary.", @"");
				valueLabel.Text = " * " + _Divers.Iif_langue(Globals.Langue, @"Dénomination", @"Designation", @"").Replace("*I", Globals.Langue+"");
				moduleLabel.Text = " * " + _Divers.Iif_langue(Globals.Langue, @"Elément de santé", @"Element of health", @"")+"";
				
			}
			
			
			
			
			/// <summary>
			/// A leading row with an empty id is added so that choosing it selects no module
			/// filter. Each other id is the entry's Module as a string, matching the form
			/// ((object)presetSig).ToString() used to preselect.
			/// </summary>
			private void SignaturePickerForm_Load(object sender, System.EventArgs e) { var table = new System.Data.DataTable(); var idColumn = table.Columns.Add("IDValeurSig", typeof(string)); var valueColumn = table.Columns.Add("Valeur", typeof(string)); System.Data.DataRow emptyRow = table.Rows.Add("", ""); foreach(SigBase sig in RennoRio.Sig._SigsStatic.SigRegistry) { System.Data.DataRow row = table.Rows.Add(((object)sig.Module).ToString(), sig.Caption[Globals.Langue]); } moduleComboBox.DisplayMember = "Valeur"; moduleComboBox.ValueMember = "IDValeurSig"; moduleComboBox.DataSource = table; if(presetSig!=0) {moduleComboBox.SelectedValue=((object)presetSig).ToString(); moduleComboBox.Enabled = false; return; } moduleComboBox.SelectedValue="";}
			
			
			private void okButton_Click(object sender, System.EventArgs e) {Visible = false;
				// When a module is preset, its value is used directly instead of the combo box
				// selection.
				string module ; if(presetSig==0)module= moduleComboBox.SelectedValue.ToString(); else module=((object)presetSig).ToString();
				// One of three filters is chosen by which inputs are non-empty: text and module,
				// module only, or text only. The trimmed text goes through UnquoteSql and then
				// EscapeLikePattern inside a LIKE '%…%' pattern.
				if (SearchBox.Text.Trim()!="" && module!="")	MatchedRows= sourceTable.Select( @"((Valeur LIKE N'%"+EscapeLikePattern(MercatorApi.Api.UnquoteSql(SearchBox.Text.Trim()))+@"%') AND (Module = '"+MercatorApi.Api.UnquoteSql(module)+@"'))");
					// execute la requête
				else if (SearchBox.Text.Trim()=="" && module!="")	MatchedRows= sourceTable.Select( "(Module = '"+MercatorApi.Api.UnquoteSql(module)+"')");
					// execute la requête
				else if (SearchBox.Text.Trim()!="" && module=="")	MatchedRows= sourceTable.Select( @"(Valeur LIKE N'%"+EscapeLikePattern(MercatorApi.Api.UnquoteSql(SearchBox.Text.Trim()))+@"%')");
					// execute la requête
				else return;
				
				// Reporting an empty result and resetting MatchedRows to null lets the caller tell
				// "no match" apart from a row array.
				if (MatchedRows.Length==0) {
					Dialogs.Stop(MercatorApi.Api.Iif_langue(Globals.Langue, 7));
					MatchedRows = null;
					}
				}
			
			
			
			
			

		      /// <summary>
		      /// Wraps each *, %, [ and ] in brackets so a DataColumn expression treats it as a
		      /// literal character; for example "50%" becomes "50[%]" and "a[b" becomes "a[[]b".
		      /// </summary>
		      private static string EscapeLikePattern(string value) {
		         var sb = new System.Text.StringBuilder();
		         foreach (char c in value) {
		            if (c == '*' || c == '%' || c == '[' || c == ']') sb.Append('[').Append(c).Append(']');
		            else sb.Append(c);
		         }
		         return sb.ToString();
		      }

		      /// <summary>
		      /// Nettoyer les ressources utilisées.
		      /// </summary>
		      protected override void Dispose( bool disposing ){
		         if( disposing && (components != null) )
		         	components.Dispose();
		         base.Dispose( disposing );
		      }
		
		      #region Code généré par le Concepteur Windows Form
		      /// <summary>
		      /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
		      /// le contenu de cette méthode avec l'éditeur de code.
		      /// </summary>
		      private void InitializeComponent() {this.cancelButton = new DevComponents.DotNetBar.ButtonX();
				this.okButton = new DevComponents.DotNetBar.ButtonX();
				this.messagePanel = new DevComponents.DotNetBar.PanelEx();
				this.iconPictureBox = new System.Windows.Forms.PictureBox();
				this.valueLabel = new RennoRio._BaseClasses.LabelX();
				this.SearchBox = new DevComponents.DotNetBar.Controls.TextBoxX();
				this.moduleLabel = new RennoRio._BaseClasses.LabelX();
				this.moduleComboBox = new DevComponents.DotNetBar.Controls.ComboBoxEx(); ((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).BeginInit();
				this.SuspendLayout();
				
			this.cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.cancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(178, 160);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(77, 24);
			this.cancelButton.TabIndex = 5;
			this.cancelButton.Text = "Annuler";
				// buttonX2
			this.okButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.okButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(95, 160);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(77, 24);
			this.okButton.TabIndex = 4;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
				// paneldataRequete
			this.messagePanel.AntiAlias = false;
			this.messagePanel.CanvasColor = System.Drawing.SystemColors.Control;
			this.messagePanel.Location = new System.Drawing.Point(55, 19);
			this.messagePanel.Name = "paneldataRequete";
			this.messagePanel.Size = new System.Drawing.Size(342, 32);
			this.messagePanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.messagePanel.Style.BorderWidth = 0;
			this.messagePanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.messagePanel.Style.GradientAngle = 90;
			this.messagePanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
			this.messagePanel.Style.WordWrap = true;
			this.messagePanel.TabIndex = 6;
				// pictureBox1
			this.iconPictureBox.BackColor = System.Drawing.Color.Transparent;
			this.iconPictureBox.Location = new System.Drawing.Point(12, 12);
			this.iconPictureBox.Name = "pictureBox1";
			this.iconPictureBox.Size = new System.Drawing.Size(32, 32);
			this.iconPictureBox.TabIndex = 5;
			this.iconPictureBox.TabStop = false;
				// 9label11970
			this.valueLabel.BackgroundStyle.Class = "";
			this.valueLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.valueLabel.Location = new System.Drawing.Point(14, 65);
			this.valueLabel.Name = "9label11970";
			this.valueLabel.Size = new System.Drawing.Size(106, 23);
			this.valueLabel.TabIndex = 0;
			this.valueLabel.Text = "9label11970";
			this.valueLabel.TextAlignment = System.Drawing.StringAlignment.Far;
				// textBoxX1
			this.SearchBox.Border.Class = "TextBoxBorder";
			this.SearchBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.SearchBox.Location = new System.Drawing.Point(137, 68);
			this.SearchBox.Name = "textBoxX1";
			this.SearchBox.Size = new System.Drawing.Size(188, 20);
			this.SearchBox.TabIndex = 1;
				// 10label11980
			this.moduleLabel.BackgroundStyle.Class = "";
			this.moduleLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.moduleLabel.Location = new System.Drawing.Point(14, 91);
			this.moduleLabel.Name = "10label11980";
			this.moduleLabel.Size = new System.Drawing.Size(106, 23);
			this.moduleLabel.TabIndex = 2;
			this.moduleLabel.Text = "10label11980";
			this.moduleLabel.TextAlignment = System.Drawing.StringAlignment.Far;
				// comboBoxEx1
			this.moduleComboBox.DisplayMember = "Text";
			this.moduleComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.moduleComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.moduleComboBox.FormattingEnabled = true;
			this.moduleComboBox.ItemHeight = 14;
			this.moduleComboBox.Location = new System.Drawing.Point(137, 94);
			this.moduleComboBox.Name = "comboBoxEx1";
			this.moduleComboBox.Size = new System.Drawing.Size(188, 20);
			this.moduleComboBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.moduleComboBox.TabIndex = 3;
				// SearchSigDlg
			this.DoubleBuffered=true;			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(348, 199);
			this.Controls.Add(this.moduleComboBox);
			this.Controls.Add(this.moduleLabel);
			this.Controls.Add(this.SearchBox);
			this.Controls.Add(this.valueLabel);
			this.Controls.Add(this.messagePanel);
			this.Controls.Add(this.iconPictureBox);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SearchSigDlg";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Load += new System.EventHandler(this.SignaturePickerForm_Load); ((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).EndInit(); this.ResumeLayout(false);}
		      #endregion
	}
}

/*
 * A dialog that lets the user pick an existing precision for a code prefix, or type a new one, and
 * hands the choice back in a SelectionResult. On load it queries table c3 for rows whose c3 column
 * starts with the prefix and binds their c3precision values to the combo box, with a blank first
 * entry. The text box and the combo box are kept mutually exclusive by two lock flags. OK sets
 * result, and the caller reads it after the dialog closes with DialogResult.OK.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Management;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using MercatorApi;
using RennoRio;
using RennoRio._BaseClasses;

namespace Dialogs2
{
	/// <summary>
	/// Saisie ou choix d'une précision.
	/// </summary>
	internal class CodeEntryForm : BaseForm2007
	{
		#region Variables
		private string codePrefix ;

		private System.Data.DataTable precisionsTable ;
		/// <summary>
		/// Left null until OK succeeds, so it stays null if the dialog is cancelled.
		/// </summary>
		internal SelectionResult result ;

		// Lock pour modif cb
		private bool lockComboChange = false ;
		// Lock pour modif tb
		private bool lockTextChange = false ;

		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private DevComponents.DotNetBar.ButtonX cancelButton;
		private DevComponents.DotNetBar.ButtonX okButton;
		private DevComponents.DotNetBar.PanelEx PromptPanel;
		private System.Windows.Forms.PictureBox iconPictureBox;
		private RennoRio._BaseClasses.LabelX codeLabel;
		private RennoRio._BaseClasses.LabelX searchLabel;
		internal DevComponents.DotNetBar.Controls.TextBoxX codeTextBox;
		private DevComponents.DotNetBar.Controls.ComboBoxEx precisionComboBox;
		#endregion

		#region Constructeur / Destructeur
		/// <summary>
		/// The prefix is kept for the query in Load and also limits the length of the text the user
		/// can type.
		/// </summary>
		public CodeEntryForm(string prefix)
		{
			codePrefix = prefix ;

			//
			// Requis pour la prise en charge du Concepteur Windows Forms
			//
			InitializeComponent();

			cancelButton.Text = Api.Iif_langue(Globals.Langue, 1) ;
			iconPictureBox.Image = _Divers.GetSystemImage(MessageBoxIcon.Question) ;

			PromptPanel.Text = _Divers.Iif_langue(Globals.Langue, "Veuillez entrer le [N°INSEE]", "Enter the [INSEE N°]", "Por favor entre el [N°INSEE]") ;
			codeLabel.Text = "["+_Divers.Iif_langue(Globals.Langue, "N°INSEE", "INSEE N°", "N°INSEE") + "]" ;
			searchLabel.Text = "["+_Divers.Iif_langue(Globals.Langue, "Chercher", "Search", "Buscar") + "]" ;
			// Prefix plus typed text fits in 14 characters, e.g. a 7-character prefix leaves
			// MaxLength 7.
			codeTextBox.MaxLength = 14 - prefix.Length ;
		}
		#endregion

		#region Gestion des évènements
		private void CodeEntryForm_Load(object sender, System.EventArgs e)
		{
			// Single quotes in the prefix are doubled so the value stays inside the SQL string
			// literal.
			DataSet dataSet=Api.Zselect(Globals.RepDataValue, "select c3precision from c3 where left(c3,"+codePrefix.Length+")='"+codePrefix.Replace("'", "''")+"'") ;
			// With no data, OK is disabled and precisionsTable stays null, which okButton_Click
			// would otherwise iterate.
			if (dataSet == null)
			{
				okButton.Enabled = false ;
				return ;
			}
			precisionsTable = dataSet.Tables[0];
			Api.TrimEndDataTable(precisionsTable) ;

			// adresse vide
			DataRow emptyRow = precisionsTable.NewRow() ;
			emptyRow["c3precision"]="" ;
			if (precisionsTable.Rows.Count == 0)
				precisionsTable.Rows.Add(emptyRow) ;
			else
				precisionsTable.Rows.InsertAt(emptyRow, 0) ;
	
			precisionComboBox.DisplayMember="c3precision" ;
			precisionComboBox.ValueMember="c3precision" ;
			precisionComboBox.DataSource=precisionsTable ;
			precisionComboBox.SelectedValue="" ;
		}

		/// <summary>
		/// A non-blank combo choice wins and gives IsNew false. Otherwise any typed text is checked
		/// against the list and gives IsNew true. If both are empty, nothing happens and the dialog
		/// stays open.
		/// </summary>
		private void okButton_Click(object sender, System.EventArgs e)
		{
			codeTextBox.Text = codeTextBox.Text.Trim() ;
			result = null ;
			if (precisionComboBox.SelectedValue != null)
				if (precisionComboBox.SelectedValue.ToString() != "")
				{
					result = new SelectionResult(precisionComboBox.SelectedValue.ToString(), false) ;
					DialogResult = DialogResult.OK ;
					Close() ;
					return ;
				}
			if (codeTextBox.Text != "")
			{
				// A-t-on le droit de remplacer ?
				foreach (DataRow row in precisionsTable.Rows)
					if (codeTextBox.Text.ToUpper() == row["c3precision"].ToString().ToUpper())
					{
						Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Précision déjà existante", "Precision already exists", "Precisión ya existente")) ;
						return ;
					}
				result = new SelectionResult(codeTextBox.Text, true) ;
				DialogResult = DialogResult.OK ;
				Close() ;
			}
		}

		/// <summary>
		/// Typing resets the combo to the blank entry. The lock stops this reset from running the
		/// combo handler back.
		/// </summary>
		private void codeTextBox_TextChanged(object sender, System.EventArgs e)
		{
			// lock ?
			if (lockComboChange)
				return ;

			// pas mettre un texte non de la liste
			if (precisionComboBox.SelectedValue != null)
				if (precisionComboBox.SelectedValue.ToString() == "")
					return ;

			// vider cb
			lockTextChange = true ;
			precisionComboBox.SelectedValue = "" ;
			lockTextChange = false ;
		}

		/// <summary>
		/// Choosing a real precision clears the typed text. The lock keeps codeTextBox_TextChanged
		/// from resetting the combo in turn.
		/// </summary>
		private void precisionComboBox_SelectedValueChanged(object sender, System.EventArgs e)
		{
			// lock ?
			if (lockTextChange)
				return ;

			if (precisionComboBox.SelectedValue == null)
				return ;
			if (precisionComboBox.SelectedValue.ToString() == "")
				return ;

			// vider tb
			lockComboChange = true ;
			codeTextBox.Text = "" ;
			lockComboChange = false ;
		}

		private void codeTextBox_Leave(object sender, System.EventArgs e)
		{
			// The trimmed, stripped text is written back only when it differs from the current
			// text.
			string stripped = SequenceSelectDialog.StripNonAlphanumeric(codeTextBox.Text.Trim()) ;
			if (stripped != codeTextBox.Text)
				codeTextBox.Text = stripped ;
		}
		#endregion

		#region Code généré par le Concepteur Windows Form
		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		#region private void InitializeComponent()
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur.
		/// </summary>
		private void InitializeComponent()
		{
			this.cancelButton = new DevComponents.DotNetBar.ButtonX();
			this.okButton = new DevComponents.DotNetBar.ButtonX();
			this.PromptPanel = new DevComponents.DotNetBar.PanelEx();
			this.iconPictureBox = new System.Windows.Forms.PictureBox();
			this.codeLabel = new RennoRio._BaseClasses.LabelX();
			this.codeTextBox = new DevComponents.DotNetBar.Controls.TextBoxX();
			this.searchLabel = new RennoRio._BaseClasses.LabelX();
			this.precisionComboBox = new DevComponents.DotNetBar.Controls.ComboBoxEx();
			((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// cancelButton
			// 
			this.cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.cancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(178, 160);
			this.cancelButton.Name = "c128c175b6497d848d54bd17d6eb46179";
			this.cancelButton.Size = new System.Drawing.Size(77, 24);
			this.cancelButton.TabIndex = 5;
			this.cancelButton.Text = "Annuler";
			// 
			// okButton
			// 
			this.okButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.okButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.okButton.Location = new System.Drawing.Point(95, 160);
			this.okButton.Name = "c237847ae2dc7920af6e11f5e1e0ec991";
			this.okButton.Size = new System.Drawing.Size(77, 24);
			this.okButton.TabIndex = 4;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// PromptPanel
			// 
			this.PromptPanel.AntiAlias = false;
			this.PromptPanel.CanvasColor = System.Drawing.SystemColors.Control;
			this.PromptPanel.Location = new System.Drawing.Point(55, 19);
			this.PromptPanel.Name = "cb62ebfad9200b0bf97414b7d101775cf";
			this.PromptPanel.Size = new System.Drawing.Size(342, 32);
			this.PromptPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.PromptPanel.Style.BorderWidth = 0;
			this.PromptPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.PromptPanel.Style.GradientAngle = 90;
			this.PromptPanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
			this.PromptPanel.Style.WordWrap = true;
			this.PromptPanel.TabIndex = 6;
			// 
			// iconPictureBox
			// 
			this.iconPictureBox.BackColor = System.Drawing.Color.Transparent;
			this.iconPictureBox.Location = new System.Drawing.Point(12, 12);
			this.iconPictureBox.Name = "caee93c75044be2231a5fa0eb37095701";
			this.iconPictureBox.Size = new System.Drawing.Size(32, 32);
			this.iconPictureBox.TabIndex = 5;
			this.iconPictureBox.TabStop = false;
			// 
			// codeLabel
			// 
			this.codeLabel.BackgroundStyle.Class = "";
			this.codeLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.codeLabel.Location = new System.Drawing.Point(14, 65);
			this.codeLabel.Name = "cb88fdace5ac01696c8bed273146b28c7";
			this.codeLabel.Size = new System.Drawing.Size(106, 23);
			this.codeLabel.TabIndex = 0;
			this.codeLabel.Text = "labelX1";
			this.codeLabel.TextAlignment = System.Drawing.StringAlignment.Far;
			// 
			// codeTextBox
			// 
			this.codeTextBox.Border.Class = "TextBoxBorder";
			this.codeTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.codeTextBox.Location = new System.Drawing.Point(137, 68);
			this.codeTextBox.MaxLength = 7;
			this.codeTextBox.Name = "cd693c5f31b9b15111974200e9fa71610";
			this.codeTextBox.Size = new System.Drawing.Size(188, 20);
			this.codeTextBox.TabIndex = 1;
			this.codeTextBox.TextChanged += new System.EventHandler(this.codeTextBox_TextChanged);
			this.codeTextBox.Leave += new System.EventHandler(this.codeTextBox_Leave);
			// 
			// searchLabel
			// 
			this.searchLabel.BackgroundStyle.Class = "";
			this.searchLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.searchLabel.Location = new System.Drawing.Point(14, 91);
			this.searchLabel.Name = "c0226bb0ef1b94458c727156724e3a5b1";
			this.searchLabel.Size = new System.Drawing.Size(106, 23);
			this.searchLabel.TabIndex = 2;
			this.searchLabel.Text = "labelX1";
			this.searchLabel.TextAlignment = System.Drawing.StringAlignment.Far;
			// 
			// precisionComboBox
			// 
			this.precisionComboBox.DisplayMember = "Text";
			this.precisionComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.precisionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.precisionComboBox.FormattingEnabled = true;
			this.precisionComboBox.ItemHeight = 14;
			this.precisionComboBox.Location = new System.Drawing.Point(137, 94);
			this.precisionComboBox.Name = "cb10cf3a1f9d66eb8cba421ca2403ebf5";
			this.precisionComboBox.Size = new System.Drawing.Size(188, 20);
			this.precisionComboBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.precisionComboBox.TabIndex = 3;
			this.precisionComboBox.SelectedValueChanged += new System.EventHandler(this.precisionComboBox_SelectedValueChanged);
			// 
			// Pr_Precision_Ajouter
			// 
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(348, 199);
			this.Controls.Add(this.precisionComboBox);
			this.Controls.Add(this.searchLabel);
			this.Controls.Add(this.codeTextBox);
			this.Controls.Add(this.codeLabel);
			this.Controls.Add(this.PromptPanel);
			this.Controls.Add(this.iconPictureBox);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Pr_Precision_Ajouter";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Load += new System.EventHandler(this.CodeEntryForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
	#region class SelectionResult : valeur renvoyée par le formulaire
	/// <summary>
	/// Valeur renvoyée par le formulaire
	/// </summary>
	internal class SelectionResult
	{
		private string code ;
		private bool isNew ;
		/// <summary>
		/// Code is the chosen or typed precision. isNew is true only when the text was typed and is
		/// not in the list.
		/// </summary>
		public SelectionResult(string code, bool isNew)
		{
			this.code = code ;
			this.isNew = isNew ;
		}
		#region public string Code
		public string Code
		{
			get
			{
				return code ;
			}
		}
		#endregion
		#region public bool IsNew
		public bool IsNew
		{
			get
			{
				return isNew ;
			}
		}
		#endregion
	}
	#endregion
}

/*
 * Modal dialog that lists the files in a caller-supplied DataTable, lets the user tick which ones
 * to download, and stores a yes/no preference in Application_Database. The constructor keeps the
 * table and sets the localized texts. Load then binds the grid with hand-built columns, adds
 * select-all and deselect-all menu items, and restores the checkbox from the ConvertispolSetup
 * column. The save button writes the checkbox back and closes with OK only if at least one row is
 * ticked, otherwise with Cancel. The caller reads the choices from the same DataTable it passed
 * in.
 */
namespace RennoRio.Forms.Accounting.AccountingIsaGo {
	using System;
	using System.ComponentModel;
	using System.Data;
	using System.Data.SqlClient;
	using System.Drawing;
	using System.Windows.Forms;
	using RennoRio;
	using RennoRio._BaseClasses;
	using RennoRio.GridPro;
	using DevComponents.DotNetBar;
	using Dialogs2;

	/// <summary>
	/// Its result is read through DialogResult plus the ticks left in the caller's table; nothing
	/// else is returned.
	/// </summary>
	public class AccountingAskIsaGoDownloadFiles : BaseForm2007 {
		#region Variables d'instance
			/// <summary>
			/// The caller's table, held by reference: grid edits and the menu handler change its
			/// rows in place. It must have the Télécharger, Fichier, Taille, Date and Heure columns
			/// that Load binds to.
			/// </summary>
			DataTable dtable;
			private System.ComponentModel.IContainer components;
			private Panel P_Top;
			private Panel P_Bas;
			private DataGridViewXPro grid;
		internal PanelEx messagePanel;
			private PictureBox Picture1;
		internal ButtonX cancelButton;
			private ButtonX W_Supprimer;
		internal RennoRio._BaseClasses.CheckBoxX saveChoiceCheckBox;

		#endregion

		#region Constructeurs

		//===============================================================
		public AccountingAskIsaGoDownloadFiles(DataTable dt) {
			//---------------------------------------------------------------
			dtable = dt;

			// Requis pour la prise en charge du Concepteur Windows Forms
			InitializeComponent();

			// Titre
			Picture1.Image = _Divers.GetSystemImageQuestion();
			_Divers.ChangeForeColor(messagePanel);
			messagePanel.Text = _Divers.Iif_langue(Globals.Langue, "Le Préparateur de l'adaptateur Isa Go est désormais disponible sur le Web.\r\nVoulez-vous télécharger les fichiers suivants afin de les copier sur votre réseau et les installer ?", "Loser can show better software and I am a loser", "Le Préparateur de l'adaptateur Isa Go est désormais disponible sur le Web.\r\nVoulez-vous télécharger les fichiers suivants afin de les copier sur votre réseau et les installer ?");
			saveChoiceCheckBox.Text = _Divers.Iif_langue(Globals.Langue, "Toujours laisser ISA Go ouvert sur le bureau de l'Utilisateur Windows de session afin de pouvoir profiter du service Update ISA.", "Credo qui absurdum", "Toujours laisser ISA Go ouvert sur le bureau de l'Utilisateur Windows de session afin de pouvoir profiter du service Update ISA.");
			cancelButton.Text=MercatorApi.Api.Iif_langue(Globals.Langue, 1);
		}

		#endregion

		//--------------------------------------------------------------------
		private void AccountingAskIsaGoDownloadFiles_Load(object sender, System.EventArgs e) {
			//---------------------------------------------------------------
			P_Top.BackColor = Globals.FormBackColorValue;
			P_Bas.BackColor = Globals.FormBackColorValue;

			// Adapte la grid pour l'affichage
			grid.AutoGenerateColumns = false;
			grid.AllowRupture = false;
			grid.DataSource = dtable;
			// The designer sets the grid read-only; it is reopened here so the checkbox column can
			// be edited. Every other column is then locked one by one.
			grid.ReadOnly = false;
			grid.AllowFilter = false;
			grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			// The only editable column. It is bound to Télécharger and writes true or false into
			// the row.
			CheckBoxColumn col = new CheckBoxColumn();
			col.Name = "Télécharger";
			col.HeaderText = "";
			col.CheckValueChecked = true;
			col.CheckValueUnchecked = false;
			col.DataPropertyName = "Télécharger";
			col.Width = 40;
			col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			grid.Columns.Add(col);
			grid.Columns.Add("Fichier", _Divers.Iif_langue(Globals.Langue, "Fichier", "Filure", "Fichier"));
			grid.Columns["Fichier"].Width = 335;
			grid.Columns["Fichier"].DataPropertyName="Fichier";
			grid.Columns["Fichier"].ReadOnly=true;
			grid.Columns.Add("Taille", _Divers.Iif_langue(Globals.Langue, "Taille", "Size", "Taille"));
			grid.Columns["Taille"].Width = 68;
			grid.Columns["Taille"].DataPropertyName="Taille";
			// The size column's number format depends on DateMdyFlag rather than on the language.
			grid.Columns["Taille"].DefaultCellStyle.Format=MercatorApi.Api.Iif(Globals.DateMdyFlag, "#,##0", "#,##0.");
			grid.Columns["Taille"].ReadOnly=true;
			grid.Columns.Add("Date", _Divers.Iif_langue(Globals.Langue, "Date", "Date", "Date"));
			grid.Columns["Date"].Width = 68;
			grid.Columns["Date"].DataPropertyName="Date";
			grid.Columns["Date"].ReadOnly=true;
			grid.Columns.Add("Heure", _Divers.Iif_langue(Globals.Langue, "Heure", "Time", "Heure"));
			grid.Columns["Heure"].Width = 68;
			grid.Columns["Heure"].DataPropertyName="Heure";
			grid.Columns["Heure"].DefaultCellStyle.Alignment=DataGridViewContentAlignment.MiddleRight;
			grid.Columns["Heure"].ReadOnly=true;
			grid.OnStandardColumnsCreated();

			// Menu contextuel de la grille
			ToolStripMenuItem toolAll = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Tout sélectionner", "&Select all", "Tout sélectionner"));
			toolAll.Name = "Tout";
			toolAll.Click += new System.EventHandler(this.ToolSelectAll_Click);
			ToolStripMenuItem toolNone = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Ne rien sélectionner", "&Deselect all", "Ne rien sélectionner"));
			toolNone.Name = "Rien";
			toolNone.Click += new System.EventHandler(this.ToolSelectAll_Click);
			// The separator keeps the two new items apart from the entries the grid's menu already
			// holds.
			grid.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());
			grid.ContextMenuStripGrid.Items.AddRange(new ToolStripMenuItem[]{toolAll, toolNone});

			// Remet le choix enregistré
			saveChoiceCheckBox.Checked=true;
			DataSet ds=MercatorApi.Api.Zselect(Globals.RepDataValue, "select *  from Application_Database");
			if(ds!=null) {
				if(ds.Tables[0].Rows.Count>0) {
					// Only the first row is read, and only the exact value "O" counts as checked.
					saveChoiceCheckBox.Checked=(ds.Tables[0].Rows[0]["ConvertispolSetup"].ToString().Trim()=="O");
				}
			}
		}

		//-----------------------------------------------------------------
		private void W_OK_Click(object sender, System.EventArgs e) {
			// Sauvegarde le choix
			string sSql="update Application_Database set ConvertispolSetup=@W_Archive";
			// The update has no WHERE clause, so every row of Application_Database gets the value.
			using(SqlCommand cmd=new SqlCommand(sSql)) {
			// Checked stores "O", the value Load tests for; unchecked stores "0".
			cmd.Parameters.AddWithValue("@W_Archive", !saveChoiceCheckBox.Checked ? "0" : "O").SqlDbType=SqlDbType.Char;
			MercatorApi.Api.SqlExec(Globals.RepDataValue, cmd);
			}
			// Ferme la feuille
			if(dtable.Select("Télécharger=1").Length==0) {
				this.DialogResult=DialogResult.Cancel;
			}
			else {
				this.DialogResult=DialogResult.OK;
			}
		}

		//-----------------------------------------------------------------
		private void ToolSelectAll_Click(object sender, System.EventArgs e) {
		    ToolStripMenuItem toolItem = (ToolStripMenuItem)sender;
			// Both menu items share this handler: the one named "Rien" clears every row, and any
			// other item ticks them all.
			bool b=!toolItem.Name.Contains("Rien");
			foreach(DataRow dr in dtable.Rows) {
				dr["Télécharger"]=b;
			}
		}

		#region Code généré par le Concepteur Windows Form
		/// <summary>
		/// Disposes the designer container, which owns the grid, before the base form cleans up.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
				}
			base.Dispose(disposing);
			}

		//--------------------------------------------------------------------
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			this.P_Top = new System.Windows.Forms.Panel();
			this.messagePanel = new DevComponents.DotNetBar.PanelEx();
			this.Picture1 = new System.Windows.Forms.PictureBox();
			this.P_Bas = new System.Windows.Forms.Panel();
			this.saveChoiceCheckBox = new RennoRio._BaseClasses.CheckBoxX();
			this.cancelButton = new DevComponents.DotNetBar.ButtonX();
			this.W_Supprimer = new DevComponents.DotNetBar.ButtonX();
			this.grid = new RennoRio.GridPro.DataGridViewXPro(this.components);
			this.P_Top.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.Picture1)).BeginInit();
			this.P_Bas.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
			this.SuspendLayout();
			// 
			// P_Top
			// 
			this.P_Top.Controls.Add(this.messagePanel);
			this.P_Top.Controls.Add(this.Picture1);
			this.P_Top.Dock = System.Windows.Forms.DockStyle.Top;
			this.P_Top.Location = new System.Drawing.Point(0, 0);
			this.P_Top.Name = "P_Top";
			this.P_Top.Size = new System.Drawing.Size(664, 67);
			this.P_Top.TabIndex = 0;
			// 
			// messagePanel
			// 
			this.messagePanel.AntiAlias = false;
			this.messagePanel.CanvasColor = System.Drawing.SystemColors.Control;
			this.messagePanel.Location = new System.Drawing.Point(53, 17);
			this.messagePanel.Name = "T_Titre";
			this.messagePanel.Size = new System.Drawing.Size(574, 42);
			this.messagePanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.messagePanel.Style.BorderWidth = 0;
			this.messagePanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.messagePanel.Style.GradientAngle = 90;
			this.messagePanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
			this.messagePanel.Style.WordWrap = true;
			this.messagePanel.TabIndex = 10;
			// 
			// Picture1
			// 
			this.Picture1.BackColor = System.Drawing.Color.Transparent;
			this.Picture1.Location = new System.Drawing.Point(10, 10);
			this.Picture1.Name = "Picture1";
			this.Picture1.Size = new System.Drawing.Size(32, 32);
			this.Picture1.TabIndex = 9;
			this.Picture1.TabStop = false;
			// 
			// P_Bas
			// 
			this.P_Bas.Controls.Add(this.saveChoiceCheckBox);
			this.P_Bas.Controls.Add(this.cancelButton);
			this.P_Bas.Controls.Add(this.W_Supprimer);
			this.P_Bas.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.P_Bas.Location = new System.Drawing.Point(0, 395);
			this.P_Bas.Name = "P_Bas";
			this.P_Bas.Size = new System.Drawing.Size(664, 51);
			this.P_Bas.TabIndex = 1;
			// 
			// saveChoiceCheckBox
			// 
			this.saveChoiceCheckBox.BackgroundStyle.Class = "";
			this.saveChoiceCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.saveChoiceCheckBox.Location = new System.Drawing.Point(8, 13);
			this.saveChoiceCheckBox.Name = "Check_Archive";
			this.saveChoiceCheckBox.Size = new System.Drawing.Size(220, 23);
			this.saveChoiceCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.saveChoiceCheckBox.TabIndex = 10;
			this.saveChoiceCheckBox.Text = "Toujours laisser ISA Go ouvert sur le bureau de l'Utilisateur Windows de session afin de pouvoir profiter du service Update ISA.";
			// 
			// cancelButton
			// 
			this.cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.cancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(335, 13);
			this.cancelButton.Name = "W_OK";
			this.cancelButton.Size = new System.Drawing.Size(77, 24);
			this.cancelButton.TabIndex = 9;
			this.cancelButton.Text = "&Non";
			// 
			// W_Supprimer
			// 
			this.W_Supprimer.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.W_Supprimer.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.W_Supprimer.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.W_Supprimer.Location = new System.Drawing.Point(252, 13);
			this.W_Supprimer.Name = "W_Supprimer";
			this.W_Supprimer.Size = new System.Drawing.Size(77, 24);
			this.W_Supprimer.TabIndex = 8;
			this.W_Supprimer.Text = "&Enregistrer";
			this.W_Supprimer.Click += new System.EventHandler(this.W_OK_Click);
			// 
			// grid
			// 
			this.grid.AllowUserToAddRows = false;
			this.grid.AllowUserToDeleteRows = false;
			this.grid.AllowUserToOrderColumns = true;
			this.grid.AutoEnterPressedIgnoredColumns = null;
			this.grid.BackgroundColor = System.Drawing.Color.White;
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.grid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.grid.ColumnWhereEnterSimulatesClick = null;
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.grid.DefaultCellStyle = dataGridViewCellStyle2;
			this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grid.GridColor = System.Drawing.Color.FromArgb(208, 215, 229);
			this.grid.Location = new System.Drawing.Point(0, 67);
			this.grid.MultiSelect = false;
			this.grid.Name = "grid";
			this.grid.PrefUserName = null;
			this.grid.ReadOnly = true;
			this.grid.Size = new System.Drawing.Size(664, 328);
			this.grid.TabIndex = 2;
			// 
			// AccountingAskIsaGoDownloadFiles
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(664, 446);
			this.Controls.Add(this.grid);
			this.Controls.Add(this.P_Bas);
			this.Controls.Add(this.P_Top);
			this.DoubleBuffered = true;
			this.MinimumSize = new System.Drawing.Size(655, 484);
			this.Name = "AccountingAskIsaGoDownloadFiles";
			this.ShowIcon = false;
			this.Load += new System.EventHandler(this.AccountingAskIsaGoDownloadFiles_Load);
			this.P_Top.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.Picture1)).EndInit();
			this.P_Bas.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
			this.ResumeLayout(false);

			}
		#endregion
		}
	}

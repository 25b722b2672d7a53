/*
 * Shows a list of amounts loaded from the database for one element and lets the user change the
 * amount to pay on each line before confirming. The load handler fills the list and tags each
 * line's amount-to-pay cell with its source DataRow. A double-click opens an editor over that
 * cell, and Enter writes the value back into that same row. AllocationTable then rebuilds its
 * result from those tagged rows, so edits reach the caller only through them.
 */
using System;

using System.Windows.Forms;
using System.Data;
using System.Drawing;

using DevComponents.DotNetBar;

using MercatorController;
using Globals = RennoRio.Globals;
using MercatorApi;

using RennoRio;
using RennoRio._BaseClasses;
using RennoRio.Validators;

namespace Dialogs2 {

	internal class AllocationDialog : BaseForm2007 {

		/// <summary>
		/// Sent as the 10-character Char parameter of the load query.
		/// </summary>
		private string _denoElement;
		/// <summary>
		/// Format string used both for txtEdit's display and for every amount shown through
		/// Api.Transform.
		/// </summary>
		private string _montantElement;

		/// <summary>
		/// Row being edited; set on double-click and written to on Enter, so Enter is only expected
		/// after a double-click has opened the editor.
		/// </summary>
		private DataRow drSelectedBank;
		/// <summary>
		/// Cell under the editor; its text is refreshed on Enter.
		/// </summary>
		private ListViewItem.ListViewSubItem _itemToModify;

		private System.ComponentModel.IContainer components;

		//------------------------------------------------------------------------------------
		// constructeur du formulaire
		//------------------------------------------------------------------------------------
		//
		public AllocationDialog(string dataTable, string rowKey)
		{

			_denoElement = dataTable;
			_montantElement = rowKey;

			InitializeComponent();

			picture1.Image = _Divers.GetSystemImageQuestion();
			_Divers.ChangeForeColor(panelEx1);
			panelEx1.Text = _Divers.Iif_langue(Globals.Langue, "Validez pour chaque montant la dénomination à imprimer (saisie clavier possible)", "Check the denomination to print for each amount (keyboard edition allowed).", "Checkea por cada monto la denominación a imprimir (Teclado admitido)");
			cancelButton.Text = Api.Iif_langue(Globals.Langue, 1);

			c1record.Text = _Divers.Iif_langue(Globals.Langue, "N° client", "Account #", "N° Cliente");
			c2.Text = _Divers.Iif_langue(Globals.Langue, "Nom", "Last name", "Nombre");
			c3.Text = _Divers.Iif_langue(Globals.Langue, "Montant", "Amount", "Monto");
			c5.Text = _Divers.Iif_langue(Globals.Langue, "Montant à payer", "Montant à payer", "Montant à payer");
			c7.Text = _Divers.Iif_langue(Globals.Langue, "Montant net", "Net amount", "Monto neto");

			listView1.BeginUpdate();

			listView1.View = View.Details;
			listView1.UseCompatibleStateImageBehavior = false;
			listView1.MultiSelect = true;    //true = permet de sélectionner plusieurs enregistrements de la liste
			listView1.FullRowSelect = true;  //true = permet de sélectionner toute la ligne, false, juste l'enregistrement
			listView1.GridLines = true;     //true = permet de voir les lignes de séparation entre chaque enregistrement

			listView1.EndUpdate();

			txtEdit.DisplayFormat = rowKey;

		}

		internal DataTable AllocationTable
		{
			get
			{
				DataTable result = new DataTable();
				result.Columns.Add("record", typeof(string));
				result.Columns.Add("montant", typeof(double));

				result.Columns.Add("montantAPayer", typeof(double));

				foreach (ListViewItem item in listView1.Items)
				{
					// Only subitem 3 carries a Tag, so the source row is read from there,
					// including any montantAPayer changed by Enter. The record column comes from
					// the row, not from the displayed text that recordBanks may have reformatted.
					DataRow drCrb = (DataRow)(item.SubItems[3]).Tag;

					result.Rows.Add(new object[] {
						drCrb["record"],
						drCrb["montant"],
						drCrb["montantAPayer"]});
				}
				return result;
			}
		}



		//===========================================================================
		//  M E M B R E S  D E  C L A S S E
		//===========================================================================
		private void AllocationDialog_Load(object sender, EventArgs e)
		{
			string SQLSelect = "SELECT_QUERY_PLACEHOLDER";

			DataSet dsEcritures = Api.Zselect(
				Globals.RepDataValue,
				SQLSelect,
				new MercatorApi.MercatorSqlParam("@PARAM_PLACEHOLDER", _denoElement, System.Data.SqlDbType.Char, 10)
			);


			// With no result set, the list and OK are disabled and the dialog can only be
			// cancelled.
			if (dsEcritures == null)
			{
				listView1.Enabled = false;
				okButton.Enabled = false;

				return;
			}

			Api.TrimEndDataTable(dsEcritures.Tables[0]);

			listView1.BeginUpdate();

			listView1.Items.Clear();

			foreach (DataRow drecr in dsEcritures.Tables[0].Rows)
			{
				// In NUMBER mode the displayed record may be reformatted by recordBanks; otherwise
				// the raw record is shown.
				string record = Globals.ParamsMap["MODE_NOMBANKS"] == "NUMBER" ? recordBanks(drecr) : drecr["record"].ToString();

				// Five cells: record, label, amount, amount to pay, and amount again in the net
				// column.
				ListViewItem theItem = new ListViewItem(new string[] {
					record,
					drecr["libelle"].ToString(),
					Api.Transform((Convert.ToDouble(drecr["montant"])), _montantElement),
					Api.Transform((Convert.ToDouble(drecr["montantAPayer"])), _montantElement),
					Api.Transform((Convert.ToDouble(drecr["montant"])), _montantElement)});


				// Tagging only the amount-to-pay cell makes it the single editable cell, since the
				// double-click handler ignores cells without a Tag.
				theItem.SubItems[3].Tag = drecr;

				// Graying the other cells marks them as read-only.
				theItem.SubItems[0].ForeColor = Color.Gray;
				theItem.SubItems[1].ForeColor = Color.Gray;
				theItem.SubItems[2].ForeColor = Color.Gray;
				theItem.SubItems[4].ForeColor = Color.Gray;

				listView1.Items.Add(theItem);

			}

			listView1.EndUpdate();
		}

		private string recordBanks(DataRow drecr)
		{

			string record = drecr["record"].ToString();

			// Records flagged estCompte are returned unchanged.
			if (!Convert.ToBoolean(drecr["estCompte"]))
			{
				string S = "";
				// A '#' splits the record into a base kept in record and a suffix kept in S. The
				// extra '#' added on each side gives each part a delimiter on both sides for
				// StrExtract.
				if (record.Contains("#"))
				{
					S = Api.StrExtract(record + "#", "#", "#");
					record = Api.StrExtract("#" + record, "#", "#");
				}

				if (record != "")
				{
					if (ControlValidator.HasValidCheckDigit(record))
					{
						// Only a base with a valid check digit is converted to an IBAN, and the
						// suffix is put back after '#'.
						return xFunctions.xIbanFromBban(record, true) + (S != "" ? "#" + S : "");
					}
				}
			}
			return record;
		}

		//-------------------------------------------------------
		// Click dans la liste réponse pour faire apparaitre la textbox 
		//-------------------------------------------------------
		private void listView1_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			// Get the subitem for the location.
			ListViewHitTestInfo info = listView1.HitTest(e.X, e.Y);

			// A null Tag means a cell other than the amount-to-pay cell, so nothing happens.
			if (info.SubItem != null && info.SubItem.Tag != null)
			{
				drSelectedBank = (DataRow)(info.SubItem.Tag);

				txtEdit.Value = Convert.ToDouble(drSelectedBank["montantAPayer"]);

				listView1.Enabled = false;

				_itemToModify = info.SubItem;

				// The cell bounds are relative to the list, so the list's position is added to
				// place the editor over the cell on the form.
				txtEdit.Location = new Point(listView1.Left + _itemToModify.Bounds.Left, listView1.Top + _itemToModify.Bounds.Top);
				txtEdit.Size = new Size(_itemToModify.Bounds.Width, txtEdit.Height);
				txtEdit.Visible = true;

				txtEdit.Focus();

				// Clearing the default buttons stops Enter and Escape from closing the dialog
				// while the editor is open. OK stays disabled until RestoreDialogButtons runs.
				this.AcceptButton = null;
				this.CancelButton = null;

				okButton.Enabled = false;

			}
		}

		//-------------------------------------------------------
		// Click ESC or ENTER dans le textbox
		//-------------------------------------------------------
		private void txtEdit_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				// Writing into the tagged row is what makes the edit visible to AllocationTable.
				drSelectedBank["montantAPayer"] = txtEdit.Value;
				_itemToModify.Text = Api.Transform(txtEdit.Value, _montantElement);
				txtEdit.Visible = false;

				listView1.Enabled = true;
				listView1.Focus();

				// The buttons are restored through TimerOneShot rather than directly, so they are
				// not brought back while this key press is still being handled.
				new TimerOneShot(RestoreDialogButtons);

			}
			else if (e.KeyCode == Keys.Escape)
			{
				// Escape leaves the row and the cell text unchanged.
				txtEdit.Visible = false;
				listView1.Enabled = true;
				listView1.Focus();

				new RennoRio._BaseClasses.TimerOneShot(RestoreDialogButtons);
			}
		}

		/// <summary>
		/// Undoes what the double-click handler changed on OK, AcceptButton and CancelButton.
		/// </summary>
		private void RestoreDialogButtons(object sender, EventArgs e)
		{
			okButton.Enabled = true;
			this.AcceptButton = okButton;
			this.CancelButton = cancelButton;
		}


		#region Code généré par le Concepteur Windows Form

		///<summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		///</summary>
		private void InitializeComponent()
		{
			this.cancelButton = new DevComponents.DotNetBar.ButtonX();
			this.okButton = new DevComponents.DotNetBar.ButtonX();
			this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
			this.picture1 = new System.Windows.Forms.PictureBox();
			this.listView1 = new RennoRio._BaseClasses.DragAndDropListView();
			this.c1record = new System.Windows.Forms.ColumnHeader();
			this.c2 = new System.Windows.Forms.ColumnHeader();
			this.c3 = new System.Windows.Forms.ColumnHeader();
			this.c5 = new System.Windows.Forms.ColumnHeader();
			this.c7 = new System.Windows.Forms.ColumnHeader();
			this.txtEdit = new RennoRio._BaseClasses.DoubleInputReadOnlyPro();
			((System.ComponentModel.ISupportInitialize)(this.picture1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtEdit)).BeginInit();
			this.SuspendLayout();
			// 
			// cancelButton
			// 
			this.cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.cancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(362, 336);
			this.cancelButton.Name = "ButtonX1";
			this.cancelButton.Size = new System.Drawing.Size(77, 24);
			this.cancelButton.TabIndex = 4;
			this.cancelButton.Text = "Cancel";
			// 
			// okButton
			// 
			this.okButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.okButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(279, 336);
			this.okButton.Name = "ButtonX2";
			this.okButton.Size = new System.Drawing.Size(77, 24);
			this.okButton.TabIndex = 3;
			this.okButton.Text = "OK";
			// 
			// panelEx1
			// 
			this.panelEx1.AntiAlias = false;
			this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
			this.panelEx1.Location = new System.Drawing.Point(55, 19);
			this.panelEx1.Name = "panelEx1";
			this.panelEx1.Size = new System.Drawing.Size(433, 36);
			this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.panelEx1.Style.BorderWidth = 0;
			this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ButtonText;
			this.panelEx1.Style.GradientAngle = 90;
			this.panelEx1.Style.LineAlignment = System.Drawing.StringAlignment.Near;
			this.panelEx1.Style.WordWrap = true;
			this.panelEx1.TabIndex = 0;
			// 
			// picture1
			// 
			this.picture1.BackColor = System.Drawing.Color.Transparent;
			this.picture1.Location = new System.Drawing.Point(12, 12);
			this.picture1.Name = "picture1";
			this.picture1.Size = new System.Drawing.Size(32, 32);
			this.picture1.TabIndex = 31;
			this.picture1.TabStop = false;
			// 
			// listView1
			// 
			this.listView1.AllowDrop = true;
			this.listView1.AllowReorder = true;
			this.listView1.Border.Class = "ListViewBorder";
			this.listView1.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.c1record,
            this.c2,
            this.c3,
            this.c5,
            this.c7});
			this.listView1.FullRowSelect = true;
			this.listView1.LineColor = System.Drawing.Color.RoyalBlue;
			this.listView1.Location = new System.Drawing.Point(89, 61);
			this.listView1.Name = "listView1";
			this.listView1.Size = new System.Drawing.Size(607, 250);
			this.listView1.TabIndex = 1;
			this.listView1.UseCompatibleStateImageBehavior = false;
			this.listView1.View = System.Windows.Forms.View.Details;
			this.listView1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listView1_MouseDoubleClick);
			// 
			// c1record
			// 
			this.c1record.Text = "N° Cliente";
			this.c1record.Width = 140;
			// 
			// c2
			// 
			this.c2.Text = "Nombre";
			this.c2.Width = 160;
			// 
			// c3
			// 
			this.c3.Text = "Monto";
			this.c3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.c3.Width = 90;
			// 
			// c5
			// 
			this.c5.Text = "Montant à payer";
			this.c5.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.c5.Width = 90;
			// 
			// c7
			// 
			this.c7.Text = "Montant net";
			this.c7.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.c7.Width = 90;
			// 
			// txtEdit
			// 
			this.txtEdit.Border.Class = "TextBoxBorder";
			this.txtEdit.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.txtEdit.Location = new System.Drawing.Point(496, 336);
			this.txtEdit.Name = "txtEdit";
			this.txtEdit.Size = new System.Drawing.Size(100, 20);
			this.txtEdit.TabIndex = 2;
			this.txtEdit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtEdit.Visible = false;
			this.txtEdit.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.txtEdit_PreviewKeyDown);
			// 
			// AllocationDialog
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(717, 372);
			this.Controls.Add(this.txtEdit);
			this.Controls.Add(this.listView1);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.panelEx1);
			this.Controls.Add(this.picture1);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "FormValidationImpression";
			this.ShowIcon = false;
			this.Load += new System.EventHandler(this.AllocationDialog_Load);
			((System.ComponentModel.ISupportInitialize)(this.picture1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtEdit)).EndInit();
			this.ResumeLayout(false);

		}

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
		#endregion

		public ButtonX cancelButton;
		public ButtonX okButton;
		private PanelEx panelEx1;
		private PictureBox picture1;
		/// <summary>
		/// The list also allows drag and reorder, so the order of AllocationTable's rows follows
		/// the list order at the time it is read.
		/// </summary>
		private DragAndDropListView listView1;
		private ColumnHeader c1record;
		private ColumnHeader c2;
		private ColumnHeader c3;
		private ColumnHeader c5;
		private ColumnHeader c7;
		/// <summary>
		/// Hidden numeric editor, moved over a cell and shown only while an amount is being edited.
		/// </summary>
		private DoubleInputReadOnlyPro txtEdit;
	}

}

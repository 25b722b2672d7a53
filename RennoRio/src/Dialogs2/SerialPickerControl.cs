/*
 * Lists the serial numbers handed in by the owning GescomAskSerial dialog, lets the user jump to
 * one by typing its first characters, and records the chosen ones in the database. The dialog
 * calls Initialize to fill the list, then SelectFirstAndFocus; double-clicking a selection runs
 * the dialog's OK handler, and GetResult turns the selection into the returned value. GetResult
 * first stops if any selected serial already appears in BL_DETAIL, then inserts one
 * NUMS_SERIE_VENTE row per serial inside a single transaction. The identifiers stored by
 * Initialize are passed as SQL parameters in both steps.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using DevComponents.DotNetBar.Controls;
using MercatorApi;
using RennoRio;
using RennoRio.Engine.Gescom.Tools;
using RennoRio.Forms.Gescom.GescomDialogs;

namespace Dialogs2 {
	[ToolboxItem(false)]
	internal class SerialPickerControl:UserControl {
		/// <summary>
		/// Owning dialog, used for its back colour and for its OK handler on double-click.
		/// </summary>
		private GescomAskSerial askSerial;
		private string idArticle;
		private string cleArticle;
		private string idDepot;
		private IContainer components;
		internal TextBoxX searchTextBox;
		internal ListViewEx serialListView;

	    	public SerialPickerControl() {
	        	InitializeComponent();
	    	}

		/// <summary>
		/// Must run before the control is used, since GetResult reads the stored identifiers; every
		/// row of serials needs a serial_number column, and a DBNull value shows as an empty item.
		/// </summary>
		internal void Initialize(GescomAskSerial askSerial, DataTable serials, string idArticle, string cleArticle, string idDepot, bool multiSelect) {
			this.askSerial = askSerial;
			this.idArticle = idArticle;
			this.cleArticle = cleArticle;
			this.idDepot = idDepot;

		this.BackColor = askSerial.BackColor;
		// BeginUpdate and EndUpdate stop the list repainting once per added row.
		serialListView.BeginUpdate();
		serialListView.View = View.Details;
		serialListView.UseCompatibleStateImageBehavior = false;
		serialListView.CheckBoxes = false;
		serialListView.MultiSelect = multiSelect;
		serialListView.FullRowSelect = true;
		serialListView.GridLines = true;
		serialListView.HeaderStyle = ColumnHeaderStyle.None;
		// The single column is the control width less 25 pixels, the same rule AdjustColumnWidth
		// applies on resize.
		ColumnHeader columnHeader1 = serialListView.Columns.Add("Num. de série", serialListView.Width - 25, HorizontalAlignment.Left);
			foreach(DataRow dr in serials.Rows) {
				ListViewItem lvi = new ListViewItem(dr["serial_number"].ToString());
				ListViewItem lviRet = serialListView.Items.Add(lvi);
			} 
		serialListView.EndUpdate();
		} 
		//  On positionne l'envoie le focus sur la textbox

		internal void SelectFirstAndFocus() {
			// The guard matters because indexing item 0 of an empty list throws
			// ArgumentOutOfRangeException.
			if(serialListView.Items.Count > 0)
				serialListView.Items[0].Selected = true;
			searchTextBox.Focus();
		} 



		private void AdjustColumnWidth(object sender, EventArgs e) {
			if(serialListView.Columns.Count > 0)
				serialListView.Columns[0].Width = serialListView.Width - 25;
		}

		/// <summary>
		/// Selects only the first item whose text starts with the typed text, e.g. typing AB1 over
		/// AA9, AB12, AB13 selects AB12 alone; clearing the box leaves the current selection.
		/// </summary>
		private void SearchTextChanged(object sender, EventArgs e) {
		    	if(searchTextBox.Text != ""){
				foreach(ListViewItem lvi in  serialListView.Items)
					lvi.Selected = false;

				foreach(ListViewItem lvi in  serialListView.Items){
					// The match is case-sensitive and the box upper-cases input, so serials stored
					// in lower case never match.
					if(lvi.Text.StartsWith(searchTextBox.Text)){
						lvi.Selected = true;
						break;
					}
				}
			}
		}

	    	/// <summary>
	    	/// Warns when text was typed but nothing matched, then always empties the box so the
	    	/// prefix does not linger.
	    	/// </summary>
	    	internal void ValidateSearchOnLeave(object sender, EventArgs e) {
			if(searchTextBox.Text != ""){
	    			if(serialListView.SelectedItems == null || serialListView.SelectedItems.Count == 0){
	        			_Divers.ShowDocumentPreview(true);
	        			Dialogs.Stop(
					   _Divers.Iif_langue(
					   Globals.Langue,
					   "Pas de Num. de série Sélectionné.",
					   "Pas de série.",
					   "No serial.")
					);
				} 
				searchTextBox.Text = "";
			}
			
		}

		 /// <summary>
		 /// Returns null when nothing is selected, a result marked Cancelled when the query, the
		 /// duplicate check or the insert fails, and otherwise one descriptor per selected serial.
		 /// </summary>
		 internal GescomAskSerial.RetGescomAskSerial GetResult() {
			if(
				serialListView.SelectedItems == null
			|| 	serialListView.SelectedItems.Count == 0
			){
				return null;
			}
		GescomAskSerial.RetGescomAskSerial rga = new GescomAskSerial.RetGescomAskSerial();
			rga.SerialDescriptors = new List<SerialDescriptor>();
		StringBuilder sb = new StringBuilder();
			sb.AppendLine("SELECT DISTINCT num_serie FROM BL_DETAIL LDOC");
			sb.AppendLine("  JOIN LIVRBF ART ON ART.reference = LDOC.reference");
			sb.Append(" WHERE LDOC.num_serie IN (");
		List<MercatorApi.MercatorSqlParam> selectParams = new List<MercatorApi.MercatorSqlParam>();
			selectParams.Add(new MercatorApi.MercatorSqlParam("@id_article", idArticle, SqlDbType.Char));
			selectParams.Add(new MercatorApi.MercatorSqlParam("@cle_article", cleArticle, SqlDbType.Char));
		int n = 0;
			// Descriptors are added in SelectedItems order, which the insert loop relies on when
			// it reads SerialDescriptors[j].
			foreach(ListViewItem lvi in  serialListView.SelectedItems) {
				rga.SerialDescriptors.Add(new SerialDescriptor(lvi.Text,true));
				// With two selected serials the clause becomes IN (@serial0, @serial1).
				sb.AppendFormat("{0}@serial{1}", n == 0 ? "" : ", ", n);
				selectParams.Add(new MercatorApi.MercatorSqlParam("@serial" + n, lvi.Text, SqlDbType.VarChar));
				n++;
			}
			sb.Append(")");
		DataSet ds = Api.Zselect(Globals.RepDataValue, sb.ToString(), selectParams.ToArray());
			if(ds == null){
				rga.Cancelled = true;
				return rga;
			} 
			// Only the first matching serial is named in the message, even if several are already
			// present.
			if(ds.Tables[0].Rows.Count > 0 && ds.Tables[0].Rows[0]["num_serie"].ToString() != ""){
				Dialogs.Stop(
					   _Divers.Iif_langue(
					   Globals.Langue,
					   "Una referencia que utiliza número de serie ya existe !\n",
					   "Ce num. de série a déjà été fournit:\n",
					   "This serial number has already been confirmed: ")
					 + ds.Tables[0].Rows[0]["num_serie"].ToString()
					 );
				rga.Cancelled = true;
				return rga;
			}
			sb = new StringBuilder();
		int i = 0;
			foreach(ListViewItem lvi in  serialListView.SelectedItems) {
				// Each statement gets its own suffixed parameters, e.g. @num_serie0 and
				// @num_serie1 for two serials.
				sb.AppendFormat(@"INSERT INTO NUMS_SERIE_VENTE (num_serie, code_artcomp, id_codebarre, os_depot, os_date) VALUES (@num_serie{0}, @code_artcomp{0}, @id_codebarre{0}, NULL, NULL)", i);
				i++;
			} 
			using(MercatorApi.MercatorSqlConnection cc = new MercatorApi.MercatorSqlConnection(Globals.RepDataValue, true)) {
				// A missing connection cancels the result before any insert is attempted.
				if(cc.Connection == null){
					rga.Cancelled = true;
					return rga;
				}
				
				// All inserts share one transaction, so either every selected serial is recorded
				// or none.
				using(SqlTransaction sqlTransaction = cc.Connection.BeginTransaction()) {
					using(SqlCommand sqlCommand = new SqlCommand(sb.ToString(), cc.Connection, sqlTransaction)) {
						sqlCommand.Parameters.AddWithValue("@id_article", idArticle).SqlDbType = SqlDbType.Char;
						sqlCommand.Parameters.AddWithValue("@cle_article", idDepot).SqlDbType = SqlDbType.Char;
						SqlParameter sp = sqlCommand.Parameters.AddWithValue("@login_act", Globals.SpIdValue);
						int j = 0;
						foreach(ListViewItem lvi in  serialListView.SelectedItems) {
							sqlCommand.Parameters.AddWithValue("@num_serie" + j, lvi.Text).SqlDbType = SqlDbType.VarChar;
							sqlCommand.Parameters.AddWithValue("@code_artcomp" + j, _Divers.Iif_langue(Globals.Langue," ", "", "")).SqlDbType = SqlDbType.VarChar;
							sqlCommand.Parameters.AddWithValue("@id_codebarre" + j, rga.SerialDescriptors[j].Identifier).SqlDbType = SqlDbType.VarChar;
							j++;
						}
							// On failure the transaction is rolled back and the result cancelled;
							// Commit is reached only after a successful run.
							if(!Api.SqlExec(sqlCommand)){
								Api.SafeRollback(sqlTransaction);
								rga.Cancelled = true;
								return rga;
							}
					}
				sqlTransaction.Commit();
				}
			}
			return rga;
		} 
		/// <summary>
		/// Confirms through the dialog's OK handler only when at least one serial is selected.
		/// </summary>
		private void SerialListDoubleClick(object sender, EventArgs e) {
			if(serialListView.SelectedItems != null) {
				if(serialListView.SelectedItems.Count > 0) {
						askSerial.OnOkClick(null,null);
				}
			}
		} 

		protected override void Dispose(bool disposing) {
			if(disposing) {
				if(components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The list fills the upper area and the search box sits at the bottom, both anchored so
		/// they stretch with the control.
		/// </summary>
		private void InitializeComponent() {
			searchTextBox = new TextBoxX();
			serialListView = new ListViewEx();
			this.SuspendLayout();
			searchTextBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			searchTextBox.Border.Class = "TextBoxBorder";
			searchTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			searchTextBox.CharacterCasing = CharacterCasing.Upper;
			searchTextBox.Location = new Point(13, 256);
			searchTextBox.Name = "searchTextBox";
			searchTextBox.Size = new Size(413, 20);
			searchTextBox.TabIndex = 0;
			searchTextBox.TextChanged += new EventHandler(SearchTextChanged);
			searchTextBox.Leave += new EventHandler(ValidateSearchOnLeave);
			serialListView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			serialListView.Border.Class = "ListViewBorder";
			serialListView.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			serialListView.Location = new Point(13, 12);
			serialListView.Name = "serialListView";
			serialListView.Size = new Size(413, 227);
			serialListView.TabIndex = 1;
			serialListView.UseCompatibleStateImageBehavior = false;
			serialListView.DoubleClick += new EventHandler(SerialListDoubleClick);
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(serialListView);
			this.Controls.Add(searchTextBox);
			this.Name = "SerialPickerControl";
			this.Size = new Size(442, 288);
			this.Resize += new EventHandler(AdjustColumnWidth);
			this.ResumeLayout(false);
		}
	}
}

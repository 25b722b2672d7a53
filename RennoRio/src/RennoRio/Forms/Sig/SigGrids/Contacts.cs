/*
 * Read-only grid that lists the contacts linked to the record shown in the owning SigForm.
 * FillWithData takes the contact module's browse SQL, filters it by the current record's key and
 * module, and loads the result. It then rebuilds the columns while keeping the user's layout, and
 * adds an open-button column whose click shows the contact. A bottom panel and a hidden button bar
 * are created on the first fill only, and after each read the panel is enabled only when the
 * record has a key. Nothing is ever saved: IsModified is false and Write succeeds without using
 * the connection.
 */
namespace RennoRio.Forms.Sig.SigGrids
{
	[System.ComponentModel.ToolboxItem (false)]
	public class Contacts : RennoRio.MovableControls.MovableGrid, RennoRio.GridPro.IRefreshContent
	{
		private ContactsBottomPanel bottomPanel; 
		public Contacts ()
		{ 
		}
		internal static bool HasCustomField (RennoRio.Sig.SigBase sig)
		{
			// The custom field check applies only when the global options string contains the
			// given token; otherwise the result is false.
			if (Globals.MercatorOptions.IndexOf (Dialogs2.StringPool.GetString (753504)) > -1) { 
				return sig.FieldList.ContainsKey (sig.Letter1 + Dialogs2.StringPool.GetString (1693455));
			}
			return false; 
		} 
		public override void FillWithData ()
		{
			if (Form == null) {
				return; 
			}
			PreFillWithData (); 
			SigForm form = (SigForm)Form;
			// The layout is captured before the columns are rebuilt and reapplied afterwards, so
			// column widths and order survive a refresh.
			string layout = _grid.BuildColumnLayoutString (); 
			RennoRio.Sig.SigBase contactSig = RennoRio.Sig._SigsStatic.SigByModule (RennoRio.Sig._SigEnum.TACT);
			string sql = contactSig.ReqSqlBrowse; 
			// The record key is padded to 10 characters and passed through UnquoteSql before it is
			// placed in the filter.
			sql = sql.Replace (Dialogs2.StringPool.GetString (851369), string.Format (Dialogs2.StringPool.GetString (1693468), MercatorApi.Api.UnquoteSql(form.DataSourceRow[form.SigData.Letter1 + Dialogs2.StringPool.GetString (716470)].ToString().PadRight(10)), form.SigData.Module)) + string.Format (Dialogs2.StringPool.GetString (1693714), form.Sig.Module);
			if (form.Sig.customizer != null) {
				if (form.Sig.customizer is RennoRio.ICustomizers.IStringUpdater) {
					sql = ((RennoRio.ICustomizers.IStringUpdater)form.Sig.customizer).StringUpdate (sql);
				}
			}
			System.Data.DataSet data = MercatorApi.Api.Zselect (Globals.RepData, sql);
			// When the query returns nothing, the grid keeps its previous contents.
			if (data == null || data.Tables.Count < 1) {
				return; 
			}
			MercatorApi.Api.TrimEndDataTable (data.Tables[0], true);
			// This is read before DataSource is set, so the click handler is attached only once
			// across refreshes.
			bool firstFill = _grid.DataSource == null;
			_grid.BlockCtrlArrows = true;
			_grid.AllowRupture = false;
			_grid.AutoGenerateColumns = false;
			_grid.DataSource = data.Tables[0];
			_grid.ReadOnly = true;
			Dialogs2.ColumnBuilder.BuildColumns (_grid, contactSig);

			RennoRio.GridPro.DataGridViewHidableButtonXColumn openColumn = new RennoRio.GridPro.DataGridViewHidableButtonXColumn (); 
			openColumn.Name = Dialogs2.StringPool.GetString (573633);
			openColumn.HeaderText = Dialogs2.StringPool.GetString (615);
			openColumn.Image = (System.Drawing.Image)Dialogs2.Resources2._catch;
			openColumn.Width = 34;
			// The open button goes second when there are at least two columns; otherwise it goes
			// last.
			if (((System.Windows.Forms.DataGridView)_grid).Columns.Count >= 2) {
				((System.Windows.Forms.DataGridView)_grid).Columns.Insert (1, openColumn);
			} else {
				((System.Windows.Forms.DataGridView)_grid).Columns.Add(openColumn);
			}

			_grid.ApplyColumnLayout (layout); 
			OnAfterColumnsCreated ();
			if (firstFill) { 
				_grid.CellSuperClick += Grid_CellSuperClick;
			}
			if (bottomPanel == null) {
				bottomPanel = new ContactsBottomPanel (((SigForm)this.Form), this);
				bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
				this.Controls.Add (bottomPanel);
				this.userControlToDisableWhenReadOnly = bottomPanel;
				this.OnAssociatedPanelCreated(bottomPanel);
			}
			if (this.buttons == null) {
				_grid.PrefUserName = Dialogs2.StringPool.GetString (1693769) + 
					MercatorApi.Api.Proper (form.SigData.Module.ToString ());
				System.Collections.Generic.Dictionary<string, object> vars = new System.Collections.Generic.Dictionary<string, object>();
				this.buttons = new RennoRio.MovableControls.Tools.GridButtons(((SigForm)this.Form), this, "", vars);
				this.buttons.Dock = System.Windows.Forms.DockStyle.Bottom;
				this.buttons.HideInsert();
				this.buttons.Visible = false;
				this.Controls.Add(this.buttons);
				this.OnAssociatedPanelCreated(this.buttons);
			}
		}
		private void Grid_CellSuperClick (object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
		{
			if (e.ColumnIndex > -1) {
				if (e.RowIndex > -1) {
					// Only clicks on a data cell of the open-button column act, and only when the
					// grid has the column whose value is passed to Show.
					if (((System.Windows.Forms.DataGridView)_grid).Columns[e.ColumnIndex].Name == Dialogs2.StringPool.GetString (573633)) {
						if (((System.Windows.Forms.DataGridView)_grid).Columns.Contains (Dialogs2.StringPool.GetString (4610))) {
							RennoRio.Sig.SigBase connexion = RennoRio.Sig._SigsStatic.SigByModule (RennoRio.Sig._SigEnum.TACT);
							connexion.Show (((System.Windows.Forms.DataGridView)_grid).Rows[e.RowIndex].Cells[Dialogs2.StringPool.GetString (4610)].Value.ToString());
						}
					}
				}
			}
		}
		public void RefreshContent ()
		{
			FillWithData(); 
		}
		public override bool IsModified {
			get {
				return false; 
			}
		}
		public override bool Write (System.Data.SqlClient.SqlConnection connection, System.Data.SqlClient.SqlTransaction transaction)
		{
			return true;
		}
		public override bool Filtrable {
			get {
				return false; 
			}
		}
		public override void FilterPrepare ()
		{
		}
		public override string Filter ()
		{
			return "";
		}
		public override void OnAfterRead (System.EventArgs e)
		{
			if (bottomPanel != null) {
				SigForm f = ((SigForm)(this.Form));
				// An empty key on the current record disables the panel.
				bottomPanel.Enabled = f.DataSourceRow[f.SigData.Letter1 + Dialogs2.StringPool.GetString (716470)].ToString() != "";
			}
			base.OnAfterRead (e);
		}
	}
}

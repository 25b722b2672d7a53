/*
 * Shows and edits an article's supplier rows (ARTFOU) in a grid, together with a percentage table
 * that supplies the family-position choices. FillWithData loads both tables in one query, builds
 * the columns and wires the grid and add/delete-button events. Typing a supplier code sets a flag
 * in CellValueChanged, and CellValidated then looks the supplier up and fills the row. Keeping at
 * most one principal row raises PrincipalChanged. In filter mode (FilterPrepare, then Filter) the
 * same grid collects criteria and turns them into an SQL clause. Write deletes the article's rows
 * and reinserts every grid row inside the caller's transaction.
 */
namespace RennoRio.Forms.Sig.SigGrids
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Data;
	using System.Data.SqlClient;
	using System.Drawing;
	using System.Text;
	using System.Threading;
	using System.Windows.Forms;
	using DevComponents.DotNetBar.Controls;
	using Dialogs2;
	using GridPro;
	using ICustomizers;
	using MercatorApi;
	using RennoRio;
	using RennoRio.Sig;
	using MovableControls.Tools;
	using MovableControls.Interfaces;
	using MovableControls;

	[ToolboxItem(false)]
	public class ArtFou : MovableGrid, IMovableGridWithNewRecordSupport, IMovableControlReadOnlyReadOnlyOri
	{
		#region Private attributes
		/// <summary>
		/// Second table of the FillWithData query; looked up by its POZ column to get NUM_POZ (the
		/// decimal count stored in ARTFOUPOF) and ARTFOUPOSFOU.
		/// </summary>
		private DataTable _tableDpf;                 // Tableau des pourcentages autorisés
		/// <summary>
		/// Copy of _tableDpf with an extra all-reset row inserted at index 0; only FilterPrepare
		/// assigns it, to a combo column it creates there.
		/// </summary>
		private DataTable _tableFou;                 // Tableau des fournisseurs présents sur l'affaire
		/// <summary>
		/// True between FilterPrepare and Filter; while set, principal changes are not tracked and
		/// the net price paint uses a fixed decimal count.
		/// </summary>
		private bool _dontCheckGrilleArtFouPrincipal;// Flag du mode filtre
		/// <summary>
		/// Set before a delete when the row or rows being removed include a principal; read and
		/// cleared after the click to decide whether to raise PrincipalChanged.
		/// </summary>
		private bool _dontCheckCodeIsModified;       // Flag indiquant la suppression d'un principal
		/// <summary>
		/// Set by CellValueChanged when ARTFOUCODE changes, so that CellValidated runs the supplier
		/// lookup once for that edit and then clears it.
		/// </summary>
		private bool _dontCheckGrilleCodeModified;   // Flag indiquant une modification du code fournisseur
		/// <summary>
		/// Raised around programmatic writes to ARTFOUPRINCIPAL so that _grid_CellValueChanged
		/// ignores them and does not cascade.
		/// </summary>
		private bool _dontUseGridCellValueChanged;   // Flag pour ne pas lancer les 'CellValueChanged'
		/// <summary>
		/// Backing delegate for the PrincipalChanged event, updated with compare-exchange in its
		/// accessors.
		/// </summary>
		private PrincipalChangedHandler _handlerPrincipalChanged;     // Gestionnaire d'événements
		#endregion


		#region Methods

		public ArtFou()
		{
		}

		/// <summary>
		/// Returns true when the running application kind is MFACT or MFD.
		/// </summary>
		internal static bool IsFactoringModule()
		{
			return Globals.ApplicationKind == MercatorAppl.MFACT || Globals.ApplicationKind == MercatorAppl.MFD;
		}

		public override void FillWithData()
		{
			// Runs the base preparation first; the loaded article row on the SigForm supplies
			// ARTNO for the query.
			DataTable dtSig = this.PreFillWithData();
			SigForm sigForm = (SigForm)this.Form;

			// ARTNO is padded to 10 characters before quoting, so it matches the stored key width;
			// rows come back in pos order.
			string sqlSelect = string.Format("select * from [{0}]..[ARTFOU] WHERE ARTNO = '{1}'", Globals.DatabaseName, Api.UnquoteSql(sigForm.DataSourceRow["ARTNO"].ToString().PadRight(10))) + " order by pos";
			// A customizer that implements IStringUpdater may rewrite the whole select before it
			// runs.
			if (sigForm.Sig.customizer != null)
			{
				if (sigForm.Sig.customizer is IStringUpdater)
					sqlSelect = ((IStringUpdater)sigForm.Sig.customizer).StringUpdate(sqlSelect);
			}
			DataSet ds = Api.Zselect(Globals.RepData, sqlSelect, new List<MercatorSqlParam>(), true);

			// The query must return the supplier rows (table 0) and the percentage table (table
			// 1); with fewer tables the grid is left as it was.
			if (ds == null || ds.Tables.Count < 2)
				return;

			Api.TrimEndDataSet(ds);

			// A null DataSource means this is the first fill, so handlers guarded by this flag are
			// attached only once across refills.
			bool dataSourceNull = this._grid.DataSource == null;
			if (dataSourceNull)
			{
				_grid.DataError +=new DataGridViewDataErrorEventHandler(_grid_DataError);
			}

			this._grid.BlockCtrlArrows = true;
			this._grid.AllowRupture = false;
			this._grid.AutoGenerateColumns = false;
			// Columns are created by hand below (AutoGenerateColumns is off), each bound through
			// DataPropertyName to table 0.
			this._grid.DataSource = ds.Tables[0];
			this._grid.ReadOnly = this.ReadOnly;

			// Préparation des pourcentages autorisés
			_tableDpf = ds.Tables[1];

			// Préparation du tableau des fournisseurs avec une ligne vide en tête
			_tableFou = _tableDpf.Copy();
			// The reset row at index 0 gives the copied supplier table an empty first choice.
			DataRow newRow = _tableFou.NewRow();
			Api.DataRowResetContent(newRow);         // Création d'une nouvelle ligne
			_tableFou.Rows.InsertAt(newRow, 0);


			// Création des colonnes de la grille
			// Colonne 1 - Code fournisseur
			DataGridViewUpperCaseTextBoxColumn columnArtFouFouRef = new DataGridViewUpperCaseTextBoxColumn();
			columnArtFouFouRef.Name = "ARTFOUCODE";
			columnArtFouFouRef.HeaderText = _Divers.Iif_langue(Globals.Langue, "Réf.Fournisseur", "Supplier ref.", "");
			columnArtFouFouRef.Width = 90;
			columnArtFouFouRef.DataPropertyName = "ARTFOUCODE";
			this._grid.Columns.Add(columnArtFouFouRef);

			// Bouton d'accès à la fiche fournisseur
			DataGridViewHidableButtonXColumn columnArtFouFouRefButton = new DataGridViewHidableButtonXColumn();
			columnArtFouFouRefButton.Name = "ARTFOUFOUREFBUTTON";
			columnArtFouFouRefButton.HeaderText = "";
			columnArtFouFouRefButton.Image = Resources2._catch;
			columnArtFouFouRefButton.Width = 34;
			this._grid.Columns.Add(columnArtFouFouRefButton);
			// Removing before adding keeps a single paint handler even when the method runs again.
			columnArtFouFouRefButton.BeforeCellPaint -= this.columnArtFouFouRefButton_BeforeCellPaint;
			columnArtFouFouRefButton.BeforeCellPaint += this.columnArtFouFouRefButton_BeforeCellPaint;

			// Colonne 2 - Raison sociale
			this._grid.Columns.Add("ARTFOUFOUNOM", _Divers.Iif_langue(Globals.Langue, "Raison sociale", "Supplier", ""));
			this._grid.Columns["ARTFOUFOUNOM"].Width = 120;
			this._grid.Columns["ARTFOUFOUNOM"].DataPropertyName = "ARTFOUFOUNOM";
			this._grid.Columns["ARTFOUFOUNOM"].ReadOnly = true;
			this._grid.Columns["ARTFOUFOUNOM"].DefaultCellStyle.ForeColor = Color.Gray;

			// Colonne 3 - Code fournisseur
			this._grid.Columns.Add("ARTFOUPOS", _Divers.Iif_langue(Globals.Langue, "Code fournisseur", "Supplier code", ""));
			this._grid.Columns["ARTFOUPOS"].Width = 130;
			this._grid.Columns["ARTFOUPOS"].DataPropertyName = "ARTFOUPOS";
			// Family-position combo: the cell stores POZ and shows NUM_POZ from its own copy of
			// the percentage table.
			DataGridViewComboBoxExColumn columnArtFouPos = new DataGridViewComboBoxExColumn();
			columnArtFouPos.DropDownStyle = ComboBoxStyle.DropDownList;
			columnArtFouPos.Name = "ARTFOUFOUPOF";
			columnArtFouPos.HeaderText = _Divers.Iif_langue(Globals.Langue, "Pos. dans famille", "Pos. in family", "");
			columnArtFouPos.DataPropertyName = "ARTFOUFOUPOF";
			columnArtFouPos.DataSource = _tableDpf.Copy();
			columnArtFouPos.DisplayMember = "NUM_POZ";
			columnArtFouPos.ValueMember = "POZ";
			columnArtFouPos.Width = 70;
			this._grid.Columns.Add(columnArtFouPos);

			// Création de la colonne tarif, si il y a un tarif dans la table
			bool creerColonneTarif = false;
			// The tarif button appears only when all five pricing columns exist and NOCALCULA is
			// absent or "0"; example: NOCALCULA = "1" leaves creerColonneTarif false, so no
			// ARTFOUTARIFNB column and no editing or formatting handlers are added.
			if (ds.Tables[0].Columns.Contains("artfoutarif"))
			{
				if (ds.Tables[0].Columns.Contains("artfouremplace"))
				{
					if (ds.Tables[0].Columns.Contains("artfousauve"))
					{
						if (ds.Tables[0].Columns.Contains("artfoutarifnb"))
						{
							if (ds.Tables[0].Columns.Contains("artfoutarifunit"))
							{
								if (!Globals.ParamsMap.ContainsKey("NOCALCULA") || Globals.ParamsMap["NOCALCULA"] == "0")
								{
									DataGridViewHidableButtonXColumn columnArtFouTarif = new DataGridViewHidableButtonXColumn();
									columnArtFouTarif.Name = "ARTFOUTARIF";
									columnArtFouTarif.HeaderText = "";
									columnArtFouTarif.Width = 34;
									columnArtFouTarif.ToolTipText = _Divers.Iif_langue(Globals.Langue, "Tarification d'un PRIX Postulé connu", "Pricing a known PROPOSED PRICE", "Pricing a known PROPOSED PRICE");
									columnArtFouTarif.Image = Resources2.tarif_artfou;
									int i = this._grid.Columns.Add(columnArtFouTarif);
									// Both handlers read the hidden ARTFOUTARIFNB cell, which is
									// added only when creerColonneTarif is true.
									this._grid.EditingControlShowing +=new DataGridViewEditingControlShowingEventHandler(_grid_EditingControlShowing);
									this._grid.CellFormatting += this._grid_CellFormatting;
									creerColonneTarif = true;
								}
							}
						}
					}
				}
			}

			// Colonne 4 - Prix Brut postulé
			DataGridViewDoubleTextBoxColumn columnArtFouPuBrut = new DataGridViewDoubleTextBoxColumn();
			columnArtFouPuBrut.Name = "ARTFOUPUBRUT";
			columnArtFouPuBrut.HeaderText = _Divers.Iif_langue(Globals.Langue, "Tarif net postulé", "Net tarif idea", "");
			columnArtFouPuBrut.Width = 85;
			columnArtFouPuBrut.DisplayFormat = "n10";
			columnArtFouPuBrut.DataPropertyName = "ARTFOUPUBRUT";
			columnArtFouPuBrut.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
			columnArtFouPuBrut.Increment = 0;
			// The paint handler sets this column's display format per row from that row's
			// ARTFOUPOF decimal count.
			columnArtFouPuBrut.BeforeCellPaint -= this.columnArtFouPuBrut_BeforeCellPaint;
			columnArtFouPuBrut.BeforeCellPaint += this.columnArtFouPuBrut_BeforeCellPaint;
			int j = this._grid.Columns.Add(columnArtFouPuBrut);

			// Colonne dynamique 1, 2, 3 et 4 en fonction de l'existance des champs tarifs. Remises (... %)
			int n;
			string s;
			// Discount columns are named ARTFOUPUR, ARTFOUPUR2, ARTFOUPUR3 and ARTFOUPUR4; n = 1
			// maps to no suffix, and each is added only if the table has it, bounded to -100..100.
			for (n = 1; n <= 4; n++)
			{
				s = Api.Iif(n == 1, "", n.ToString());

				if (ds.Tables[0].Columns.Contains("ARTFOUPUR" + s))
				{
					DataGridViewDoubleTextBoxColumn columnArtFouPuR = new DataGridViewDoubleTextBoxColumn();
					columnArtFouPuR.Name = "ARTFOUPUR" + s;
					columnArtFouPuR.HeaderText = "PUR(%)" + s;
					columnArtFouPuR.Width = 55;
					columnArtFouPuR.DataPropertyName = "ARTFOUPUR" + s;
					columnArtFouPuR.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
					columnArtFouPuR.DisplayFormat = "n02";
					columnArtFouPuR.Increment = 0;
					columnArtFouPuR.MinValue = -100;
					columnArtFouPuR.MaxValue = 100;
					int i = this._grid.Columns.Add(columnArtFouPuR);
				}
			}

			// Colonne 18 - Principal
			CheckBoxColumn columnArtFouPrincipal = new CheckBoxColumn();
			columnArtFouPrincipal.Name = "ARTFOUPRINCIPAL";
			columnArtFouPrincipal.HeaderText = _Divers.Iif_langue(Globals.Langue, "Principal", "Principal", "Principal");
			columnArtFouPrincipal.CheckValueChecked = true;
			columnArtFouPrincipal.CheckValueUnchecked = false;
			columnArtFouPrincipal.DataPropertyName = "ARTFOUPRINCIPAL";
			columnArtFouPrincipal.Width = 40;
			columnArtFouPrincipal.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			int k = this._grid.Columns.Add(columnArtFouPrincipal);

			// Colonne 19 - Prix net fournisseur
			DataGridViewDoubleTextBoxColumn columnArtFouPuNetF = new DataGridViewDoubleTextBoxColumn();
			columnArtFouPuNetF.Name = "ARTFOUPUNETF";
			columnArtFouPuNetF.HeaderText = _Divers.Iif_langue(Globals.Langue, "Cout net", "Net cost", "Net cost");
			columnArtFouPuNetF.Width = 60;
			columnArtFouPuNetF.DisplayFormat = Globals.PictQ;
			columnArtFouPuNetF.DataPropertyName = "ARTFOUPUNETF";
			columnArtFouPuNetF.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
			columnArtFouPuNetF.Increment = 0;
			this._grid.Columns.Add(columnArtFouPuNetF);

			// Colonne 20 - Prix Eco-Part fournisseur
			DataGridViewDoubleTextBoxColumn columnArtFouPuEcoF = new DataGridViewDoubleTextBoxColumn();
			columnArtFouPuEcoF.Name = "ARTFOUPUECOF";
			columnArtFouPuEcoF.HeaderText = _Divers.Iif_langue(Globals.Langue, "PU Eco-p.", "PU Eco.p", "PU Eco.p");
			columnArtFouPuEcoF.Width = 60;
			columnArtFouPuEcoF.DisplayFormat = Globals.PictQ;
			columnArtFouPuEcoF.DataPropertyName = "ARTFOUPUECOF";
			columnArtFouPuEcoF.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
			columnArtFouPuEcoF.Increment = 0;
			int l = this._grid.Columns.Add(columnArtFouPuEcoF);

			// Les deux dernières colonnes sont masquées selon le paramétrage
			if (Globals.ParamsMap.ContainsKey("NOCALCULA"))
			{
				if (Globals.ParamsMap["NOCALCULA"] == "1")
				{
					columnArtFouPuNetF.Visible = false;
					columnArtFouPuEcoF.Visible = false;
				}
			}

			// Visualisation des champs calculés
			this._grid.Columns.Add(
				"ARTFOUDELAI", 
				_Divers.Iif_langue(Globals.Langue, "L.Transport + Pré.Livr.", "Delivery lead and : Trans.+Del.", "") + Globals.ParamsMap["LABLEMESU"]);
			this._grid.Columns["ARTFOUDELAI"].DataPropertyName = "ARTFOUDELAI";
			this._grid.Columns["ARTFOUDELAI"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
			this._grid.Columns["ARTFOUDELAI"].DefaultCellStyle.ForeColor = Color.Gray;
			this._grid.Columns["ARTFOUDELAI"].ReadOnly = true;
			this._grid.Columns["ARTFOUDELAI"].Width = 85;
			this._grid.Columns["ARTFOUDELAI"].DefaultCellStyle.Format = Globals.PictBase;
			int i5 = this._grid.Columns.Add("ARTFOUDELAINET", _Divers.Iif_langue(Globals.Langue, "Prix net f.", "Prix net f.", "Prix net f."));
			this._grid.Columns["ARTFOUDELAINET"].DataPropertyName = "ARTFOUDELAINET";
			this._grid.Columns["ARTFOUDELAINET"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
			this._grid.Columns["ARTFOUDELAINET"].DefaultCellStyle.ForeColor = Color.Gray;
			this._grid.Columns["ARTFOUDELAINET"].ReadOnly = true;
			this._grid.Columns["ARTFOUDELAINET"].Width = 60;
			this._grid.Columns["ARTFOUDELAINET"].DefaultCellStyle.Format = "n02";
			int i6 = this._grid.Columns.Add("ARTFOUDELAIECO", _Divers.Iif_langue(Globals.Langue, "PU Eco-p.", "PU Eco.p", "") + Globals.ParamsMap["LABLEMESU"]);
			this._grid.Columns["ARTFOUDELAIECO"].DataPropertyName = "ARTFOUDELAIECO";
			this._grid.Columns["ARTFOUDELAIECO"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
			this._grid.Columns["ARTFOUDELAIECO"].DefaultCellStyle.ForeColor = Color.Gray;
			this._grid.Columns["ARTFOUDELAIECO"].ReadOnly = true;
			this._grid.Columns["ARTFOUDELAIECO"].Width = 85;
			this._grid.Columns["ARTFOUDELAIECO"].DefaultCellStyle.Format = Globals.PictBase;

			// Colonnes supplémentaires de la table
			foreach (DataColumn dc in ds.Tables[0].Columns)
			{
				string dcUpper = dc.ColumnName.ToString().ToLower();
				if (dcUpper != "artfoucode" &&
					dcUpper != "artfoufounom" &&
					dcUpper != "artfoupubrut" &&
					dcUpper != "artfouprincipal" &&
					dcUpper != ("artfoupur") &&
					dcUpper != ("artfoupur2") &&
					dcUpper != ("artfoupur3") &&
					dcUpper != ("artfoupur4") &&
					dcUpper != "artno" &&
					dcUpper != "artfouid" &&
					dcUpper != "artfoufoupof" &&
					dcUpper != "artfoupos" &&
					dcUpper != "artfoupof" &&
					dcUpper != "artfoupuecof" &&
					dcUpper != "artfoupunetf" &&
					dcUpper != "artfoutarif" &&
					dcUpper != "artfoutarifnb" &&
					dcUpper != ("artfoupur1") &&
					dcUpper != "artfoumonref" &&
					dcUpper != "artfoudevtx" &&
					dcUpper != "artfoudeventree" &&
					dcUpper != "artfouprixrevient" &&
					dcUpper != "artfouremise" &&
					dcUpper != "artfouremplace" &&
					dcUpper != "artfousauve" &&
					dcUpper != "artfoupuincotar" &&
					dcUpper != "artfoutarifunit" &&
					dcUpper != "artfoucodemonnaie" &&
					dcUpper != "artfoupvente" &&
					dcUpper != "artfoucoef" &&
					dcUpper != "artfoudevinco" &&
					dcUpper != "artfoufacteurinco" &&
					dcUpper != "artfoucoefivent" &&
					dcUpper != "artfoucoefchiff" &&
					dcUpper != "artfoucodech" &&
					dcUpper != "artfoucodeolo" &&
					dcUpper != "artfoudelai" &&
					dcUpper != "artfoudelaieco" &&
					dcUpper != "artfoudelainet" &&
					dcUpper != "artfouposfou")
				{
					DataGridViewColumn cDico = UserDefined.CreateColumn(_grid, dc, "");
				}
			}

			// Ajout de la colonne cachée ARTFOUPOF
			int i8 = _grid.Columns.Add("ARTFOUPOF", "ARTFOUPOF");
			_grid.Columns["ARTFOUPOF"].Visible = false;
			_grid.Columns["ARTFOUPOF"].DataPropertyName = "ARTFOUPOF";

			// Ajout de la colonne "position fournisseur"
			int i9 = _grid.Columns.Add("ARTFOUPOSFOU", "ARTFOUPOSFOU");
			_grid.Columns["ARTFOUPOSFOU"].Visible = false;
			_grid.Columns["ARTFOUPOSFOU"].DataPropertyName = "ARTFOUPOSFOU";

			// Identifiant
			int i10 = _grid.Columns.Add("ARTFOUID", "ARTFOUID");
			_grid.Columns["ARTFOUID"].Visible = false;
			_grid.Columns["ARTFOUID"].DataPropertyName = "ARTFOUID";

			// Colonne de tarification
			if (creerColonneTarif)
			{
				int i7 = _grid.Columns.Add("ARTFOUTARIFNB", "ARTFOUTARIFNB");
				_grid.Columns["ARTFOUTARIFNB"].Visible = false;
				_grid.Columns["ARTFOUTARIFNB"].DataPropertyName = "ARTFOUTARIFNB";
			}

			// Notifies listeners after every column, including the hidden ones, exists.
			OnAfterColumnsCreated();

			// Mettre à jour les colonnes calculées de toutes les lignes
			UpdateAllColons(-1);
			ds.Tables[0].AcceptChanges();

			// The add/delete panel is created once; later fills reuse it.
			if (this.buttons == null)
			{
				// Création des boutons ajout / suppression
				var predefinedValues = new Dictionary<string, object>();
				predefinedValues.Add("ARTNO", sigForm.DataSourceRow["ARTNO"]);
				predefinedValues.Add("ARTFOUFOUPOF", Globals.ParamsMap["nouveaupof"]);
				predefinedValues.Add("ARTFOUPOF", Globals.DEC_DEV_B);

				this.buttons = new RennoRio.MovableControls.Tools.GridButtons((SigForm)this.Form, this, "ARTFOUID", predefinedValues);
				this.buttons.Dock = DockStyle.Bottom;
				this.buttons.HideInsert();
				this.buttons.Enabled = !ReadOnly;
				this.Controls.Add(this.buttons);

				this.buttons.BeforeClickInGridButtons += new GridButtons.BeforeClickInGridButtonsHandler(buttons_BeforeClickInGridButtons);
				this.buttons.AfterClickInGridButtons += new GridButtons.AfterClickInGridButtonsHandler(buttons_AfterClickInGridButtons);

				// Notifier la création du panneau associé
				OnAssociatedPanelCreated(this.buttons);

				// Ajout des cliques au niveau de la grille
				_grid.ButtonAddClickHandler = new EventHandler(this.buttons.buttonXAdd_Click);
				_grid.ButtonDeleteClickHandler = new EventHandler(this.buttons.buttonXDelete_Click);
				_grid.ButtonDeleteAllClickHandler = new EventHandler(this.buttons.buttonXDelete_Click);
			}

			// Editing handlers are attached only on the first fill, for the same reason as the
			// DataError handler.
			if (dataSourceNull)
			{
				_grid.CellSuperClick += new GridPro.CellSuperClickHandler(_grid_CellSuperClick);
				this._grid.CellValidated += new DataGridViewCellEventHandler(_grid_CellValidated);
				this._grid.CellValueChanged += new DataGridViewCellEventHandler(_grid_CellValueChanged);
			}
		}

		/// <summary>
		/// Méthode privée permettant de vérifier si avant d'effacer une ligne ou toutes les lignes il y avec un principal sur une
		/// grille
		/// </summary>
		private void buttons_BeforeClickInGridButtons(object sender, BeforeClickInGridButtonsEventArgs e)
		{
			// For a single delete, only the current row is checked; for delete-all, the bound
			// table is queried for any checked principal.
			if (e.ClickedButtonX == ButtonsForGrid.Delete)
			{
				if (_grid.CurrentCell != null)
				{
					if (Convert.ToBoolean(_grid.Rows[_grid.CurrentCell.RowIndex].Cells["ARTFOUPRINCIPAL"].Value))
					{
						_dontCheckCodeIsModified = true;
					}
				}
			}
			else if (e.ClickedButtonX == ButtonsForGrid.DeleteAll)
			{
				DataRow[] selected = ((DataTable)_grid.DataSource).Select("artfouprincipal = 1");
				_dontCheckCodeIsModified = selected.Length > 0;
			}
		}

		/// <summary>
		/// Méthode privée permettant de recalculer le principal si avant d'effacer une ligne ou toutes les lignes il y avec un 
		/// principal sur une grille
		/// </summary>
		private void buttons_AfterClickInGridButtons(object sender, AfterClickInGridButtonsEventArgs e)
		{
			// The flag is reset after every click, whatever button was pressed, so a stale value
			// cannot carry into the next delete.
			if (_dontCheckCodeIsModified)
			{
				if (e.ClickedButtonX == ButtonsForGrid.Delete || e.ClickedButtonX == ButtonsForGrid.DeleteAll)
				{
					OnPrincipalChanged();
				}
			}
			_dontCheckCodeIsModified = false;
		}

		/// <summary>
		/// Mettre à jour la ligne lors du changement de fournisseur
		/// </summary>
		private bool FillLineForChangingSupplier(DataRow ds, int rowIndex)
		{
			// Returns false without touching the row when the supplier row is null or when another
			// grid row already uses the same trimmed code; this keeps codes unique within the
			// grid.
			string artFou;
			if (ds != null)
			{
				artFou = ds["artfourefc"].ToString().TrimEnd();

				// Si il existe déjà une ligne avec le code fournisseur choisi
				foreach (DataGridViewRow row in _grid.Rows)
				{
					if (row.Cells["ARTFOUCODE"].Value.ToString().TrimEnd() == artFou)
					{
						// The current row itself is skipped, so choosing the same supplier again
						// for that row still succeeds.
						if (row != _grid.CurrentRow)
						{
							return false;
						}
					}
				}
			}
			else
			{
				return false;
			}

			// Supplier fields are copied from the lookup row; artfourefposfou becomes the family
			// position (POZ) of the line.
			this._grid.Rows[rowIndex].Cells["ARTFOUCODE"].Value = ds["artfourefc"];
			this._grid.Rows[rowIndex].Cells["ARTFOUFOUNOM"].Value = ds["ARTFOUFOUNOM"];
			this._grid.Rows[rowIndex].Cells["ARTFOUDELAINET"].Value = ds["ARTFOUDELAINET"];
			this._grid.Rows[rowIndex].Cells["ARTFOUFOUPOF"].Value = ds["artfourefposfou"];

			// Recherche d'une ligne dans la table des pourcentages autorisés
			DataRow[] rowsPF = _tableDpf.Select("poz=" + ds["artfourefposfou"].ToString() + "");
			if (rowsPF.Length == 1)
			{
				if (Convert.ToInt32(this._grid.Rows[rowIndex].Cells["ARTFOUPOF"].Value) != Convert.ToInt32(rowsPF[0]["NUM_POZ"]))
				{
					// On a un nouveau pozfou... Mise à jour pour provoquer un ValueMember
					this._grid.Rows[rowIndex].Cells["ARTFOUPOF"].Value = rowsPF[0]["NUM_POZ"];
					// Repainting the net price cell makes its BeforeCellPaint handler apply the
					// new decimal count.
					this._grid.InvalidateCell(this._grid.Rows[rowIndex].Cells["ARTFOUPUBRUT"]);
				}
			}

			if (rowsPF.Length == 1)
			{
				this._grid.Rows[rowIndex].Cells["ARTFOUPOSFOU"].Value = rowsPF[0]["ARTFOUPOSFOU"];
			}

			return true;
		}

		/// <summary>
		/// Méthode privée permettant de modifier la ligne en fonction du nouveau fournisseur
		/// </summary>
		private void _grid_CellValidated(object sender, DataGridViewCellEventArgs e)
		{
			if (e.ColumnIndex > -1)
			{
				if (e.RowIndex > -1)
				{
					/* si modifie colonne code fou */
					if (_grid.Columns[e.ColumnIndex].Name == "ARTFOUCODE")
					{
						// Runs only when CellValueChanged flagged a code change, so leaving the
						// cell without editing does not repeat the lookup.
						if (_dontCheckGrilleCodeModified)
						{
							string artFou = _grid.Rows[e.RowIndex].Cells["ARTFOUCODE"].Value.ToString().TrimEnd();
							// An empty code, an unknown supplier or a duplicate code all end in
							// setEmpty, which clears the line's supplier fields.
							bool setEmpty = true;
							if (artFou != "")
							{
								SigBase sig = _SigsStatic.SigByModule(_SigEnum.FOU);
								DataRow rowArtFou = sig.Search(artFou, "");
								setEmpty = !FillLineForChangingSupplier(rowArtFou, e.RowIndex);
							}

							if (setEmpty)
							{
								this._grid.Rows[e.RowIndex].Cells["ARTFOUCODE"].Value = "";
								this._grid.Rows[e.RowIndex].Cells["ARTFOUFOUNOM"].Value = "";
								this._grid.Rows[e.RowIndex].Cells["ARTFOUDELAINET"].Value = 0;
								// The principal is unchecked while CellValueChanged is told to
								// ignore it, so the principal logic and event do not fire for this
								// reset.
								_dontUseGridCellValueChanged = true;
								this._grid.Rows[e.RowIndex].Cells["ARTFOUPRINCIPAL"].Value = false;
								_dontUseGridCellValueChanged = false;
							}
							// Repaints the button so its image switches between search and open to
							// follow whether a code is present.
							this._grid.InvalidateCell(this._grid.Rows[e.RowIndex].Cells["ARTFOUFOUREFBUTTON"]);
							_dontCheckGrilleCodeModified = false;
						}
					}

					/* si modifie la position de la famille */
					else if (_grid.Columns[e.ColumnIndex].Name == "ARTFOUFOUPOF")
					{
						// Same POZ lookup as FillLineForChangingSupplier, run after the user picks
						// a family position from the combo.
						DataRow[] rows = _tableDpf.Select("poz=" + this._grid.Rows[e.RowIndex].Cells["ARTFOUFOUPOF"].Value.ToString() + "");
						if (rows.Length == 1)
						{
							if (Convert.ToInt32(this._grid.Rows[e.RowIndex].Cells["ARTFOUPOF"].Value) != Convert.ToInt32(rows[0]["NUM_POZ"]))
							{
								// On a un nouveau pozfou... Mise à jour pour provoquer un ValueMember
								this._grid.Rows[e.RowIndex].Cells["ARTFOUPOF"].Value = rows[0]["NUM_POZ"];
								this._grid.Rows[e.RowIndex].Cells["ARTFOUPOSFOU"].Value = rows[0]["ARTFOUPOSFOU"];

								// Redessiner le tarif net postulé
								this._grid.InvalidateCell(this._grid.Rows[e.RowIndex].Cells["ARTFOUPUBRUT"]);
							}
						}

						if (rows.Length == 1)
						{
							this._grid.Rows[e.RowIndex].Cells["ARTFOUPOSFOU"].Value = rows[0]["ARTFOUPOSFOU"];
						}
					}

					/* mettre à jour les colonnes calculées en fonction de la ligne */
					UpdateAllColons(Api.DataGridViewCurrentRowToDataTableRowIndex(_grid));
					_grid.InvalidateCell(_grid.Rows[e.RowIndex].Cells["ARTFOUDELAIECO"]);
					_grid.InvalidateCell(_grid.Rows[e.RowIndex].Cells["ARTFOUDELAI"]);
				}
			}
		}

		/// <summary>
		/// Méthode privée permettant de suivre les changements de code et de principal
		/// </summary>
		private void _grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			if (e.ColumnIndex > -1)
			{
				if (e.RowIndex > -1)
				{
					if (_grid.Columns[e.ColumnIndex].Name == "ARTFOUCODE")
					{
						_dontCheckGrilleCodeModified = true;
					}
					else if (_grid.Columns[e.ColumnIndex].Name == "ARTFOUPRINCIPAL")
					{
						// Writes made by this class and edits in filter mode are ignored here.
						if (_dontUseGridCellValueChanged || _dontCheckGrilleArtFouPrincipal)
						{
							return;
						}
						// A principal needs a supplier code; checking it on an empty-code line is
						// undone at once.
						if (_grid.Rows[e.RowIndex].Cells["ARTFOUCODE"].Value.ToString().Trim() == "")
						{
							_dontUseGridCellValueChanged = true;
							this._grid.Rows[e.RowIndex].Cells["ARTFOUPRINCIPAL"].Value = false;
							_dontUseGridCellValueChanged = false;
						}
						else
						{
							// Unchecks every other row so at most one principal remains; if the
							// box was cleared and no other row is checked, OnPrincipalChanged
							// reports a null row.
							foreach (DataGridViewRow row in _grid.Rows)
							{
								if (row.Index != e.RowIndex)
								{
									if (Convert.ToBoolean(row.Cells["ARTFOUPRINCIPAL"].Value))
									{
										_dontUseGridCellValueChanged = true;
										row.Cells["ARTFOUPRINCIPAL"].Value = false;
										_dontUseGridCellValueChanged = false;
									}
								}
							}

							OnPrincipalChanged();
						}
					}
				}
			}
		}

		// Image du bouton fournisseur
		private void columnArtFouFouRefButton_BeforeCellPaint(object sender, BeforeCellPaintEventArgs e)
		{
			DataGridViewButtonXColumn columnButton = sender as DataGridViewButtonXColumn;
			if (columnButton != null && columnButton.Name == "ARTFOUFOUREFBUTTON")
			{
				// An empty code shows the zoom image (the click searches); a filled code shows the
				// catch image (the click opens the supplier).
				if (_grid.Rows[e.RowIndex].Cells["ARTFOUCODE"].Value.ToString().Trim() == "")
				{
					columnButton.Image = Resources2.zoom;
				}
				else
				{
					columnButton.Image = Resources2._catch;
				}
			}
		}

		// Super click sur les boutons de la grille
		private void _grid_CellSuperClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.ColumnIndex > -1)
			{
				if (e.RowIndex > -1)
				{
					// Supplier button: on an empty code it runs a search whose result fills the
					// line, but only when the grid is editable; otherwise it shows the existing
					// supplier.
					if (_grid.Columns[e.ColumnIndex].Name == "ARTFOUFOUREFBUTTON")
					{
						/* modifie le code fournisseur */
						if (_grid.Columns.Contains("ARTFOUCODE"))
						{
							SigBase sig = _SigsStatic.SigByModule(_SigEnum.FOU);
							if (_grid.Rows[e.RowIndex].Cells["ARTFOUCODE"].Value.ToString().Trim() == "")
							{
								if (!_grid.ReadOnly)
									FillLineForChangingSupplier(sig.Search2(""), e.RowIndex);
							}
							else
							{
								sig.Show(_grid.Rows[e.RowIndex].Cells["ARTFOUCODE"].Value.ToString().Trim());
							}
						}
					}
					else if (_grid.Columns[e.ColumnIndex].Name == "ARTFOUTARIF")
					{
						string pozfourn = "";
						// The dialog receives the NUM_POZ of the line's family position, or an
						// empty string when POZ does not match exactly one percentage row.
						DataRow[] rows = _tableDpf.Select("poz=" + _grid.Rows[e.RowIndex].Cells["ARTFOUFOUPOF"].Value.ToString() + "");
						if (rows.Length == 1)
						{
							pozfourn = rows[0]["NUM_POZ"].ToString();
						}
						DataTable t = (DataTable)_grid.DataSource;
						// Locates the table row by ARTFOUID so the dialog edits the bound DataRow
						// directly, whatever the grid's row order.
						int indexFind = Api.FindRowInDataTable(t, "ARTFOUID", _grid.Rows[e.RowIndex].Cells["ARTFOUID"].Value.ToString());
						int nbdec = Convert.ToInt32(_grid.Rows[e.RowIndex].Cells["ARTFOUPOF"].Value);
						// Format built from the line's decimal count; example: ARTFOUPOF = 3 gives
						// "n10,000", and 0 gives "n10" with no comma.
						using (RowSetDialog tarif = new RowSetDialog(t.Rows[indexFind], "n10" + Api.Iif(nbdec > 0, ",", "") + Api.Replicate("0", nbdec), pozfourn, ReadOnly))
						{
							tarif.ShowDialog(Globals.ScreenWindow);
							if (tarif.DialogResult == DialogResult.OK)
							{
								// After OK, a line with a nonzero ARTFOUTARIFNB has its manual net
								// price and first discount reset to 0; rounding to 5 decimals
								// treats tiny leftovers as already zero, so no write happens then.
								if (Convert.ToInt32(_grid.Rows[e.RowIndex].Cells["ARTFOUTARIFNB"].Value) != 0)
								{
									if (Math.Round(Convert.ToDouble(_grid.Rows[e.RowIndex].Cells["ARTFOUPUBRUT"].Value), 5) != 0)
									{
										_grid.Rows[e.RowIndex].Cells["ARTFOUPUBRUT"].Value = 0;
									}
									if (Math.Round(Convert.ToDouble(_grid.Rows[e.RowIndex].Cells["ARTFOUPUR"].Value), 5) != 0)
									{
										_grid.Rows[e.RowIndex].Cells["ARTFOUPUR"].Value = 0;
									}
								}
							}
						}
					}
				}
			}
		}

		// Format d'affichage du tarif net postulé
		private void columnArtFouPuBrut_BeforeCellPaint(object sender, BeforeCellPaintEventArgs e)
		{
			DataGridViewDoubleTextBoxColumn dg = sender as DataGridViewDoubleTextBoxColumn;
			if (dg != null)
			{
				if (dg.Name == "ARTFOUPUBRUT")
				{
					/* nombre de décimales */
					int dnarApf = Convert.ToInt32(_grid.Rows[e.RowIndex].Cells["ARTFOUPOF"].Value);
					// In filter mode the count is set to 2 when the string form of the
					// ARTFOUFOUPOF cell is not empty.
					if (_dontCheckGrilleArtFouPrincipal)
					{
						if (_grid.Rows[e.RowIndex].Cells["ARTFOUFOUPOF"].ToString() != "")
						{
							dnarApf = 2;
						}
					}
					// The format is set on the column just before each cell paints, so each row
					// shows its own precision.
					dg.DisplayFormat = "n10" + Api.Iif(dnarApf > 0, ",", "") + Api.Replicate("0", dnarApf);
				}
			}
		}

		// Autoriser la saisie ou non des cellules
		private void _grid_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			if (_grid.CurrentRow != null)
			{
				if (_grid.CurrentCell != null)
				{
					if (_grid.CurrentCell.OwningColumn != null)
					{
						// Only text-box editors are adjusted; the combo and check box columns keep
						// their default behaviour.
						if (e.Control is DataGridViewTextBoxEditingControl)
						{
							// modif. prix fournisseur
							if (_grid.CurrentCell.OwningColumn.DataPropertyName.ToLower() == "artfoupubrut" ||
								_grid.CurrentCell.OwningColumn.DataPropertyName.ToLower() == "artfoupur")
							{
								((DataGridViewTextBoxEditingControl)e.Control).ReadOnly = !(Convert.ToInt32(_grid.CurrentRow.Cells["ARTFOUTARIFNB"].Value) == 0);
							}
							else
							{
								((DataGridViewTextBoxEditingControl)e.Control).ReadOnly = _grid.CurrentCell.OwningColumn.ReadOnly;
							}
						}
					}
				}
			}
		}

		// Griser les prix issus d'une tarification
		private void _grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			if (e.RowIndex > -1)
			{
				if (e.ColumnIndex > -1)
				{
					// Grays the same two columns that EditingControlShowing locks, so prices
					// coming from a tarif look read-only.
					if (_grid.Columns[e.ColumnIndex].DataPropertyName.ToLower() == "artfoupubrut" ||
						_grid.Columns[e.ColumnIndex].DataPropertyName.ToLower() == "artfoupur")
					{
						if (Convert.ToInt32(_grid.Rows[e.RowIndex].Cells["ARTFOUTARIFNB"].Value) != 0)
						{
							e.CellStyle.ForeColor = Color.Gray;
						}
					}
				}
			}
		}

		// Ignorer les erreurs de données
		private void _grid_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
		}

		/// <summary>
		/// Mise à jour des champs calculés pour une ligne ou toutes les lignes (-1).
		/// </summary>
		private void UpdateAllColons(int selectedDataTableRowIndex)
		{
			// DEC_DEV_B fixes the rounding of both computed columns.
			int decimalBase = Globals.DEC_DEV_B;

			DataTable t = (DataTable)_grid.DataSource;

			int i = -1;
			foreach (DataRow r in t.Rows)
			{
				i++;
				// The counter follows the order of t.Rows, so the argument must be a data-table
				// index, not a grid row index.
				if (selectedDataTableRowIndex != -1)
				{
					if (i != selectedDataTableRowIndex)
					{
						continue;
					}
				}

				// Example: PUBRUT 10, POSFOU 2, PUR 10 and PUR2 5 give 10 × 2 = 20, then 20 × 0.90
				// = 18, then 18 × 0.95 = 17.1; missing discount columns are skipped.
				double colonne_pub = Api.ConvertToDouble(r["ARTFOUPUBRUT"]) * Api.ConvertToDouble(r["ARTFOUPOSFOU"]);
				for (int k = 1; k <= 4; k++)
				{
					string kstr = Api.Iif(k == 1, "", k.ToString());
					if (t.Columns.Contains("ARTFOUPUR" + kstr))
					{
						colonne_pub *= (100 - Api.ConvertToDouble(r["ARTFOUPUR" + kstr])) / 100;
					}
				}
				// ARTFOUDELAI gets the rounded result, and ARTFOUDELAIECO gets that result times
				// ARTFOUDELAINET, also rounded; with DELAINET 3 the example gives 51.3.
				Api.SmartReplace(r, "ARTFOUDELAI", Math.Round(colonne_pub, decimalBase), decimalBase);
				Api.SmartReplace(r, "ARTFOUDELAIECO", Math.Round(colonne_pub * Api.ConvertToDouble(r["ARTFOUDELAINET"]), decimalBase), decimalBase);
			}
		}

		/// <summary>
		/// Pour savoir si la grille est modifié.
		/// </summary>
		public override bool IsModified
		{ 
			get
			{
				// Reports no changes unless the grid was last filled for the record now loaded;
				// the key column is the first character of Smodule followed by "ARTNO".
				if (this._lastIdFilled == null || this._lastIdFilled != this.Form.DataSource.Rows[0][this.Form.Smodule.Substring(0, 1) + "ARTNO"].ToString())
				{
					return false;
				}
				return GetIsModified();
			}
		}

		/// <summary>
		/// Sauvegarder les fournisseurs en cours en utilisant la meme connexion que la fiche.
		/// </summary>
		public override bool Write(SqlConnection connection, SqlTransaction transaction)
		{
			// Unmodified grids skip the database entirely and count as a successful write.
			if (!this.IsModified)
			{
				return true;
			}

			DataTable t1 = (DataTable)this._grid.DataSource;

			// 1) Suppression
			using (SqlCommand d = new SqlCommand("delete from artfou where artno=@artno collate database_default"))
			{
				d.Connection = connection;
				d.Transaction = transaction;
				SqlParameter p1 = d.Parameters.AddWithValue("@artno", this.Form.DataSource.Rows[0]["ARTNO"]);
				if (!Api.SqlExec(d))
				{
					return false;
				}
			}

			// 2) Generate sql insert statement
			string s1 = "";
			// The insert names every writable table column except ARTFOUID and the computed or
			// display-only columns; "@" columns are also skipped, and each kept name doubles as
			// its parameter name.
			foreach (DataColumn col in t1.Columns)
			{
				string u = col.ColumnName.ToUpper();
				if (!col.ReadOnly)
				{
					if (!u.StartsWith("@") && u != "ARTFOUID" && u != "ARTFOUPOSFOU" && u != "ARTFOUDELAI" && u != "ARTFOUDELAINET" && u != "ARTFOUDELAIECO" && u != "ARTFOUFOUNOM")
					{
						s1 = s1 + ",@" + col.ColumnName;
					}
				}
			}
			// Drops the leading comma; example: ",@ARTNO,@ARTFOUCODE" becomes
			// "@ARTNO,@ARTFOUCODE", and the column list is the same text without "@".
			s1 = s1.Substring(1, s1.Length - 1);
			string sqlInsertMove = "insert into artfou (" + s1.Replace("@", "") + ") values (" + s1 + ")";

			// 3) Execute insert statement
			string fou = sqlInsertMove;
			Api.DataTableForSql(t1);
			foreach (DataRow r in t1.Rows)
			{
				// Each row is stamped with the form's current ARTNO before insert, so lines follow
				// the record even if its key changed.
				r["ARTNO"] = Form.DataSource.Rows[0]["ARTNO"];

				using (SqlCommand s = new SqlCommand(fou))
				{
					s.Connection = connection;
					s.Transaction = transaction;
					foreach (DataColumn col in t1.Columns)
					{
						string u = col.ColumnName.ToUpper();
						if (u == "ARTFOUCODE")
						{
							// A blank supplier code is stored as NULL rather than as an empty
							// string.
							SqlParameter p1 = s.Parameters.AddWithValue("@" + col.ColumnName, r[col].ToString().Trim() == "" ? DBNull.Value : r[col]);
						}
						else if (
							!u.StartsWith("@") &&
							u != "ARTFOUPOSFOU" &&
							u != "ARTFOUDELAI" &&
							u != "ARTFOUDELAINET" &&
							u != "ARTFOUDELAIECO" &&
							u != "ARTFOUFOUNOM")
						{
							SqlParameter p1 = s.Parameters.AddWithValue("@" + col.ColumnName, r[col]);
						}
					}
					// Any failed statement stops the loop and returns false; rows already sent
					// stay in the caller's transaction for it to commit or roll back.
					if (!Api.SqlExec(s))
					{
						return false;
					}
				}
			}

			return true;
		}
		#endregion

		#region IFilter

		public override bool Filtrable
		{
			get
			{
				return true;
			}
		}

		public override void FilterPrepare()
		{
			// Filtering may start before the grid was ever shown, so the data is loaded first; if
			// loading still gives no source, nothing is prepared.
			if (this._grid.DataSource == null)
			{
				FillWithData();
			}

			if (this._grid.DataSource == null)
			{
				return;
			}

			DataTable t = (DataTable)this._grid.DataSource;

			// The bound table is emptied and accepted so the user enters criteria rows from a
			// blank, unmodified state.
			if (t.Rows.Count > 0)
			{
				t.Clear();
			}
			t.AcceptChanges();

			this._grid.ReadOnly = false;

			// Passer les colonnes en modifiables ssi elle n'est pas readonly dans la datatable
			foreach (DataGridViewColumn c in _grid.Columns)
			{
				// In filter mode every column becomes editable except the supplier name and
				// columns that are read-only in the table.
				c.ReadOnly =
					c.Name == "ARTFOUFOUNOM" ||
					(!string.IsNullOrEmpty(c.DataPropertyName) && t.Columns.Contains(c.DataPropertyName) && t.Columns[c.DataPropertyName].ReadOnly);
			}

			DataGridViewComboBoxExColumn columnArtFouPos = new DataGridViewComboBoxExColumn();
			columnArtFouPos.DropDownStyle = ComboBoxStyle.DropDownList;
			columnArtFouPos.DataSource = _tableFou;
			// An empty defaults dictionary keeps new criteria rows from being pre-filled with the
			// article, position and decimal values.
			buttons.DicoForNewRow = new Dictionary<string, object>();

			// Passage en mode filtre
			_dontCheckGrilleArtFouPrincipal = true;
		}

		public override string Filter()
		{
			if (this._grid.DataSource == null)
			{
				return "";
			}

			// Filter restores the read-only state saved before FilterPrepare opened the grid for
			// input.
			_grid.ReadOnly = this.ReadOnlyOri;
			string result = "";
			DataTable t = (DataTable)_grid.DataSource;

			// Boucler la table
			foreach (DataRow r in t.Rows)
			{
				// Réinitialiser le sql
				StringBuilder sb = new StringBuilder();

				// Boucler les colonnes
				foreach (DataColumn col in t.Columns)
				{
					// En majuscule
					string u = col.ColumnName.ToUpper();

					// Ajouter le filtre de la colonne, hors colonnes techniques et calculées
					if (
						    !u.StartsWith("@") &&
							u != "ARTFOUID" &&
							u != "ARTNO" &&
							u != "ARTFOUTARIFNB" &&
							u != "ARTFOUPOSFOU" &&
							u != "ARTFOUTARIFUNIT" &&
							u != "ARTFOUDELAI" &&
							u != "ARTFOUDELAINET" &&
							u != "ARTFOUDELAIECO" &&
							u != "ARTFOUFOUNOM")
					{
						sb.Append(UserDefined.BuildFilterClause(r, col, u == "ARTFOUCODE"));
					}
				}

				// Générer la requête
				if (sb.Length != 0)
				{
					// The first five characters of the row's combined clauses are dropped before
					// the row is wrapped in parentheses.
					sb.Remove(0, 5);
					// Rows are combined with "or"; example: two criteria rows A and B give "(A) or
					// (B)", and the final result becomes "and ((A) or (B))".
					result = result + (result == "" ? "" : " or ") + "(" + sb.ToString() + ")";
				}
			}

			// Générer le filtre final
			if (result != "")
			{
				result = result.Replace("artfouprincipal=1", "artfouprincipal=0");
				result = "and (" + result + ")";
			}

			DataGridViewComboBoxExColumn columnArtFouPos = new DataGridViewComboBoxExColumn();
			columnArtFouPos.DropDownStyle = ComboBoxStyle.DropDownList;
			columnArtFouPos.DataSource = _tableDpf;
			// Restores the same new-row defaults that FillWithData set, since FilterPrepare
			// cleared them.
			buttons.DicoForNewRow = new Dictionary<string, object>();
			buttons.DicoForNewRow.Add("ARTNO", ((SigForm)Form).DataSource.Rows[0]["ARTNO"]);
			buttons.DicoForNewRow.Add("ARTFOUFOUPOF", Globals.ParamsMap["nouveaupof"]);
			buttons.DicoForNewRow.Add("ARTFOUPOF", Globals.DEC_DEV_B);

			// Fin du mode filtre
			_dontCheckGrilleArtFouPrincipal = false;

			return result;
		}

		#endregion

		#region INewRecordSupport Members

		public void NewRecordSupport(string newId)
		{
			if (this._grid.DataSource == null)
			{
				return;
			}

			DataTable t = (DataTable)this._grid.DataSource;

			foreach (DataRow r in t.Rows)
			{
				// Rebinds every line to the newly created record key so Write inserts them under
				// it.
				r["ARTNO"] = newId;
			}

			// Updating _lastIdFilled keeps IsModified comparing against the new key, and later
			// added rows default to it.
			this._lastIdFilled = newId;
			if (this.buttons != null)
			{
				this.buttons.DicoForNewRow["ARTNO"] = newId;
			}
		}

		#endregion

		#region IPrincipalChanged Membres

		/// <summary>
		/// Évènement lors du changement d'un principal
		/// </summary>
		private void OnPrincipalChanged()
		{
			if (_handlerPrincipalChanged != null)
			{
				// Reports the first checked row in grid order, mapped to its data-table row; when
				// no row is checked the event carries null.
				DataTable tableData = (DataTable)_grid.DataSource;

				// Chercher la ligne datatable du principal
				DataRow rowPrincipal = null;
				foreach (DataGridViewRow row in _grid.Rows)
				{
					if (Convert.ToBoolean(row.Cells["ARTFOUPRINCIPAL"].Value))
					{
						rowPrincipal = tableData.Rows[Api.DataGridViewRowToDataTableRowIndex(row)];
						break;
					}
				}

				_handlerPrincipalChanged(this, new PrincipalChangedEventArgs(rowPrincipal));
			}
		}

		/// <summary>
		/// Évènement émit lors du changement d'un principal
		/// </summary>
		public event PrincipalChangedHandler PrincipalChanged
		{
			add
			{
				// Lock-free update: the combined delegate is stored only if the field still holds
				// the value read, otherwise the loop retries with the newer value.
				PrincipalChangedHandler handlerPrevValue = _handlerPrincipalChanged;
				PrincipalChangedHandler handlerCurValue;
				do
				{
					handlerCurValue = handlerPrevValue;
					PrincipalChangedHandler handlerValFromArg = (PrincipalChangedHandler)Delegate.Combine(handlerCurValue, value);
					handlerPrevValue = Interlocked.CompareExchange(ref _handlerPrincipalChanged, handlerValFromArg, handlerCurValue);
				}
				while ((object)handlerPrevValue != (object)handlerCurValue);
			}
			remove
			{
				// Same compare-exchange loop as add, removing the handler instead of combining it.
				PrincipalChangedHandler handlerPrevValue = _handlerPrincipalChanged;
				PrincipalChangedHandler handlerCurValue;
				do
				{
					handlerCurValue = handlerPrevValue;
					PrincipalChangedHandler handlerValFromArg = (PrincipalChangedHandler)Delegate.Remove(handlerCurValue, value);
					handlerPrevValue = Interlocked.CompareExchange(ref _handlerPrincipalChanged, handlerValFromArg, handlerCurValue);
				}
				while ((object)handlerPrevValue != (object)handlerCurValue);
			}
		}

		/// <summary>
		/// Délégué pour évènement
		/// </summary>
		public delegate void PrincipalChangedHandler(object sender, PrincipalChangedEventArgs e);

		/// <summary>
		/// Paramètres pour le délégué d'évènement
		/// </summary>
		public class PrincipalChangedEventArgs : EventArgs
		{
			/// <summary>
			/// Principal row sent to subscribers; null when no line is checked.
			/// </summary>
			private DataRow _rowPrincipal;
			public PrincipalChangedEventArgs(DataRow dataRowPrincipal)
			{
                _rowPrincipal = dataRowPrincipal;
			}

			/// <summary>
			/// Ligne du nouveau principal
			/// </summary>
			/// <value>A DataRow representing the new principal</value>
			public DataRow DataRowPrincipal
			{
				get
				{
					return _rowPrincipal;
				}
			}
		}
		#endregion
	}
}

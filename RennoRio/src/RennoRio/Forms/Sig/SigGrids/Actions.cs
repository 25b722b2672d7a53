/*
 * Shows, in a read-only grid, the actions linked to the record open in a SigForm, loaded by an SQL
 * query that FillWithData builds and binds on every refresh. The context-menu entries add or
 * remove SQL fragments in the filter field, which is pasted into the query's WHERE clause, and
 * then call FillWithData again. The FilterPrivate setter keeps the menu check marks in step with
 * whatever fragments the filter holds. Clicking the link button of a row either opens the action
 * form or sends a tunnel command. The grid never writes anything back: IsModified is false and
 * Write does nothing.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using RennoRio.MovableControls;
using RennoRio._Dialogs;
using RennoRio.GridPro;
using MercatorApi;

namespace RennoRio.Forms.Sig.SigGrids
{
	/// <summary>
	/// Grille des actions d'une fiche.
	/// </summary>
    [ToolboxItem(false)]
	public class Actions : MovableGrid, IRefreshContent, IActionsGrid
	{
        /// <summary>
        /// Bottom panel created on the first fill and reused afterwards; OnAfterRead enables it
        /// only when the record has a code.
        /// </summary>
        private ActionsBottomPanel associatedPanel;
        private ToolStripMenuItem menuAll;
        private ToolStripMenuItem menuOnlyUnfinished;
        private ToolStripMenuItem menuOnlyMine;
        private ToolStripMenuItem menuDate;
        private ToolStripMenuItem menuUsers;
        private ToolStripMenuItem menuToday;
        /// <summary>
        /// Read once, by the field initializer when the grid is built, and used only by the cell
        /// formatting.
        /// </summary>
        private bool isSelnora = _Divers.IsModuleSelnora("ACTIONS");	

        #region Filtre personnalisé
        /// <summary>
        /// Its raw text is concatenated into the WHERE clause, so every fragment must start with
        /// "AND". Each menu wraps its condition between fixed marker strings so the segment can be
        /// found and cut out again.
        /// </summary>
        private string filter = "";		// Filtre personnalisé
        /// <summary>
        /// The setter dereferences the menu items, which exist only after the first FillWithData.
        /// It must therefore not be assigned before that first fill.
        /// </summary>
        private string FilterPrivate
        {
            get
            {
                return filter;
            }
            set
            {
                filter = value;
                // Each check mark is derived from the presence of that menu's marker text, not
                // from stored state. Any string that changes the filter goes through here to keep
                // the marks accurate.
                menuOnlyUnfinished.Checked = filter.IndexOf("AND Etat = 0") > -1;
                menuOnlyMine.Checked = filter.IndexOf("AND ActAvec = ") > -1;
                menuDate.Checked = filter.IndexOf("AND ActDate >= ") > -1 && filter.IndexOf("AND ActDate < ") > -1;
                menuUsers.Checked = filter.IndexOf("AND ResUser = ") > -1 && filter.IndexOf(" AND ResUser = ") > -1;
                menuToday.Checked = filter.IndexOf("AND ActDate >= 0 AND ActDate < 1") > -1 &&
                    filter.IndexOf("AND ResUser = ") > -1;
                menuDate.Checked = filter.IndexOf("AND ActDate >= ") > -1 && filter.IndexOf("AND ActDate < ") > -1;
                // "Show all" is enabled only while some non-blank filter is active.
                menuAll.Enabled = filter.Trim() != "";
            }
        }
        #endregion

        // Vérifie sur une fiche si on a le droit de voir les actions
        internal static bool HasSigAccess(RennoRio.Sig.SigBase sigForm)
        {
            // Si le module des actions est activé
            if (Globals.MercatorOptions.IndexOf("ACTIONS") > -1)
            {
                // The grid is allowed only when the form has a field named Letter1 + "Accueil", on
                // top of the options check above. Every other case falls through to false.
                if (sigForm.FieldList.ContainsKey(sigForm.Letter1 + "Accueil"))
                {
                    // Si l'utilisateur est autorisé à lire les actions depuis son compte
                    if (!Convert.ToBoolean(Globals.CurrentUser["LibreAction" + MercatorApi.Api.Left(sigForm.Module.ToString(), 5) + "Lecture"]))
                    {
                        // Without the read right, the admin right alone decides. Both keys are
                        // built from "LibreAction", the first five characters of the module name
                        // taken by Api.Left, and "Lecture" or "Admin".
                        return Convert.ToBoolean(Globals.CurrentUser["LibreAction" + MercatorApi.Api.Left(sigForm.Module.ToString(), 5) + "Admin"]);
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Rebuilds the whole grid: it queries the actions, binds them, recreates the columns and
        /// restores the cursor. Menus, event handlers and the bottom panel are added only on the
        /// first call, so repeated refreshes do not duplicate them.
        /// </summary>
        public override void FillWithData()
		{
            PreFillWithData();

            SigForm realForm = (SigForm)Form;

            // The current control value is saved before the DataSource is replaced, so
            // SetCurrentCtrlValue can put the cursor back after the reload.
            string posCtrl = _grid.GetCurrentCtrlValue();

			// Placeholders {0} to {4} are filled by string.Format below, and the filter text is
			// pasted in before that. A brace inside a filter fragment would therefore be read as a
			// format item. IdFicheStr joins {0}{1}{2}{3} with ActIdFiche only when ActIdFiche is
			// not negative.
			string requette = @"
SELECT
	ActDate, UserIni, Name as ProType, CatPro.RefInterne AS CatProRefInterne, CatPro.ErpCode AS CatProErpCode, CatPro.Lib_" + Globals.Langue.ToString().ToLower() + @" AS CatProLib, ActRes, TRIM(ActSujet) as ActSujet,
	Case When 0 = (
		Select Count(*)
		from pj
		Where Fiche = ActRow AND FrmNum = 903000
	) Then 0 Else 1 End as HasLinks, Etat, ActRow, Actions.Module as ActModule, ActDateFin,
	CASE WHEN NOT ActIdFiche<0 THEN '{0}{1}{2}{3}' ELSE '' END + REPLACE(ActIdFiche,-1,'') as IdFicheStr {4}
FROM

	Actions
	Left Join Source On Source.Refinterne = ActSource
	Left Join Entry On Entry.RefInterne = Actions.ActResInt
	Left Join Catpro on CatPro.CT_code = entry.CTActivity__

WHERE
	ActModule = '{3}' AND ActCode = '{0}'
	" + filter + @"
order by
	ActRow desc
";

            // {0} is the record code padded to 10 characters and unquoted, {1} is the SigData
            // module, {2} is the user id and {3} is the Sig module. {4} adds the two maintenance
            // columns only when the action field list has "Maintenance".
            requette = string.Format(requette,
                Api.UnquoteSql(realForm.DataSourceRow[realForm.SigData.Letter1 + "Code"].ToString().PadRight(10)),
                realForm.SigData.Module,
                Api.UnquoteSql(Globals.UserId),
                realForm.Sig.Module,
                Globals.EngineCrmInstance.FieldListActions.ContainsKey("Maintenance") ? ", YOP.YOP_PROBLEM as ActMainPbm, YOP.YOP_SOLUTION as ActMainSol" : "");

            // A customizer that implements IStringUpdater gets the finished query and may rewrite
            // it completely before it runs.
            if (realForm.Sig.customizer != null)
            {
                if (realForm.Sig.customizer is RennoRio.ICustomizers.IStringUpdater)
                {
                    requette = ((RennoRio.ICustomizers.IStringUpdater)realForm.Sig.customizer).StringUpdate(requette);
                }
            }
            
            var myData = Api.Zselect(Globals.RepData, requette);
			// On a failed or empty query the grid keeps its previous content and no menu or panel
			// is set up.
			if (myData == null || myData.Tables.Count < 1) return;

            Api.TrimEndDataTable(myData.Tables[0], true);

            int newcol;

            // A null DataSource marks the first fill. This flag gates the one-time wiring further
            // down.
            bool preMustSetHide = _grid.DataSource == null;

			_grid.BlockCtrlArrows = true;
            _grid.AllowRupture = true;
			_grid.AutoGenerateColumns = false;
			_grid.DataSource = myData.Tables[0];
			_grid.ReadOnly = true;
            _grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			
			newcol = _grid.Columns.Add("ActDate", _Divers.Iif_langue(Globals.Langue,"Date","Date","Date"));
			_grid.Columns["ActDate"].Width = 68;
            _grid.Columns["ActDate"].DataPropertyName = "ActDate";
            // Dates are shown as day and month only, in the order set by Globals.DateMdyFlag.
            _grid.Columns["ActDate"].DefaultCellStyle.Format = Api.Iif(Globals.DateMdyFlag, "MM.dd", "dd.MM");

            newcol = _grid.Columns.Add(new RupturableDataGridViewTextBoxColumn("UserIni", _Divers.Iif_langue(Globals.Langue, "Utilisateur", "Utilisateur", "Usuario")));
			_grid.Columns["UserIni"].Width = 90;
            _grid.Columns["UserIni"].DataPropertyName = "UserIni";

            newcol = _grid.Columns.Add(new RupturableDataGridViewTextBoxColumn("ProType", _Divers.Iif_langue(Globals.Langue, "Type (établissement)", "Company type", "Tipo de empresa")));
			_grid.Columns["ProType"].Width = 120;
            _grid.Columns["ProType"].DataPropertyName = "ProType";

            _grid.Columns.Add(new RupturableDataGridViewTextBoxColumn("ActSujet", _Divers.Iif_langue(Globals.Langue, "Sujet", "Subject", "Sujet")));
            _grid.Columns["ActSujet"].Width = 200;
            _grid.Columns["ActSujet"].DataPropertyName = "ActSujet";
            // Colonne pour les liens pour ouvrir la grille des fiches
            DataGridViewHidableButtonXColumn column = new DataGridViewHidableButtonXColumn();
            column.Name = "ActHasLinks";
            column.Image = Dialogs2.Resources2._catch;
            newcol = _grid.Columns.Add(column);
            // The button column has no DataPropertyName. Clicks on it are handled in
            // sigActions_CellSuperClick.
            _grid.Columns["ActHasLinks"].Width = 34;
            _grid.Columns["ActHasLinks"].HeaderText = "";

            newcol = _grid.Columns.Add(new RupturableDataGridViewTextBoxColumn("ActRes", _Divers.Iif_langue(Globals.Langue, "Ressource", "Resource", "Recurso")));
            _grid.Columns["ActRes"].Width = 200;
            _grid.Columns["ActRes"].DataPropertyName = "ActRes";

            newcol = _grid.Columns.Add("ActDateFin", _Divers.Iif_langue(Globals.Langue, "RDV Fin", "Fin", "RDV Fin"));
            _grid.Columns["ActDateFin"].Width = 100;
            _grid.Columns["ActDateFin"].DataPropertyName = "ActDateFin";
            _grid.Columns["ActDateFin"].DefaultCellStyle.Format = Api.Iif(Globals.DateMdyFlag, "MM.dd, HH:mm", "dd.MM, HH:mm");

            // The hidden columns carry row data needed by the formatting, the click handler and
            // RefreshKeepingSnapshot. Removing or renaming one breaks those lookups by name.
            newcol = _grid.Columns.Add("IdFicheStr", "");
            _grid.Columns["IdFicheStr"].DataPropertyName = "IdFicheStr";
            _grid.Columns["IdFicheStr"].Visible = false;

            newcol = _grid.Columns.Add("HasLinks", "");
            _grid.Columns["HasLinks"].DataPropertyName = "HasLinks";
            _grid.Columns["HasLinks"].Visible = false;

            newcol = _grid.Columns.Add("ActRow", "");
            _grid.Columns["ActRow"].DataPropertyName = "ActRow";
            _grid.Columns["ActRow"].Visible = false;

            newcol = _grid.Columns.Add("ActModule", "");
            _grid.Columns["ActModule"].DataPropertyName = "ActModule";
            _grid.Columns["ActModule"].Visible = false;

            newcol = _grid.Columns.Add("Etat", "");
            _grid.Columns["Etat"].DataPropertyName = "Etat";
            _grid.Columns["Etat"].Visible = false;

            // Added only when the query returned the column, which depends on the maintenance
            // field or on the customizer.
            if (myData.Tables[0].Columns.Contains("ActMainPbm"))
            {
                newcol = _grid.Columns.Add("ActMainPbm", "");
                _grid.Columns["ActMainPbm"].DataPropertyName = "ActMainPbm";
                _grid.Columns["ActMainPbm"].Visible = false;
            }

			_grid.SetCurrentCtrlValue(posCtrl);      // Repositionne le curseur sur la ressource précédente

            OnAfterColumnsCreated();

			// Handlers and menu items are attached once. Doing this on every refresh would stack
			// duplicate handlers and menu entries.
			if (preMustSetHide)
			{
                _grid.PrefUserName = "Grille" + Api.Proper(realForm.SigData.Module.ToString());

				_grid.CellSuperClick += new CellSuperClickHandler(sigActions_CellSuperClick);

				_grid.CellFormatting += new DataGridViewCellFormattingEventHandler(grid_CellFormatting);

                // Menu contextualisé pour filtrer
                _grid.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());

                // Starts disabled because no filter exists yet. From then on the FilterPrivate
                // setter drives it.
                menuAll = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Tout afficher", "Show all", "Mostrar todo"));
                menuAll.Enabled = false;
                menuAll.Click +=new EventHandler(menuAll_Click);
                _grid.ContextMenuStripGrid.Items.Add(menuAll);

                _grid.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());

                menuOnlyUnfinished = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue,"Afficher seulement les prévues", "Show only planned", "Mostrar sólo planificado"));
                menuOnlyUnfinished.Click +=new EventHandler(menuOnlyUnfinished_Click);
                
                menuOnlyMine = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue,"Afficher seulement les miennes", "Show only mine", "Mostrar sólo lo mío"));
                menuOnlyMine.Click +=new EventHandler(menuOnlyMine_Click);
                
                _grid.ContextMenuStripGrid.Items.AddRange(new ToolStripMenuItem[] { menuOnlyUnfinished, menuOnlyMine });

                _grid.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());

                menuDate = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue,"Afficher les dates...", "Show dates...", "Mostrar fechas..."));
                menuDate.Click +=new EventHandler(menuDate_Click);
               
                menuUsers = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue,"Afficher par utilisateurs...", "Show by user...", "Mostrar por usuario..."));
                menuUsers.Click +=new EventHandler(menuUsers_Click);

                menuToday = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue,"Afficher aujourd'hui", "Show today", "Mostrar hoy"));
                menuToday.Click +=new EventHandler(menuToday_Click);

                _grid.ContextMenuStripGrid.Items.AddRange(new ToolStripMenuItem[] { menuDate, menuUsers, menuToday });
            }

            // Created once and also registered as the control to disable when the form is
            // read-only. OnAssociatedPanelCreated lets subclasses adjust it.
            if (associatedPanel == null)
            {
                associatedPanel = new ActionsBottomPanel(realForm, this);
                
                associatedPanel.Dock = DockStyle.Bottom;
                Controls.Add(associatedPanel);
                userControlToDisableWhenReadOnly = associatedPanel;

                OnAssociatedPanelCreated(associatedPanel);
            }
		}

        void grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // A row whose Etat is null keeps the default style, including the Selnora italics.
            if (_grid.Rows[e.RowIndex].Cells["Etat"].Value == DBNull.Value)
            {
                return;
            }

            System.Drawing.FontStyle myFontStyle = System.Drawing.FontStyle.Regular;

            // A row is struck through when Etat holds a date after 1 January 1900.
            if (Convert.ToDateTime(_grid.Rows[e.RowIndex].Cells["Etat"].Value) > new DateTime(1900, 1, 1))
            {
                myFontStyle |= System.Drawing.FontStyle.Strikeout;
            }

            // In Selnora mode the subject is shown in italics for actions whose module does not
            // start with "GLA".
            if (isSelnora)
            {
                if (_grid.Columns[e.ColumnIndex].Name == "ActSujet")
                {
                    if (!_grid.Rows[e.RowIndex].Cells["ActModule"].Value.ToString().StartsWith("GLA"))
                    {
                        myFontStyle |= System.Drawing.FontStyle.Italic;
                    }
                }
            }

            // A new Font is built only when a style flag was added, so plain cells keep the font
            // they already have.
            if (myFontStyle != System.Drawing.FontStyle.Regular)
            {
                e.CellStyle.Font = new System.Drawing.Font(e.CellStyle.Font, myFontStyle);
            }
        }

        void sigActions_CellSuperClick(object sender, DataGridViewCellEventArgs e)
        {
            // The index checks skip header cells, where an index is -1. The column checks stop the
            // handler when the hidden columns are missing.
            if (e.ColumnIndex > -1)
			{
                if (e.RowIndex > -1)
                {
                    if (_grid.Columns[e.ColumnIndex].Name == "ActHasLinks")
                    {
                        if (_grid.Columns.Contains("IdFicheStr"))
                        {
                            if (_grid.Columns.Contains("ActModule"))
                            {
                                // la fiche sur laquelle on est en train de voir les actions
                                SigForm frm = (SigForm)Form;

                                // ActModule of the clicked row decides the path: starting with
                                // "GLA" or not.
                                string idFicheTorlevikActionStr = _grid.Rows[e.RowIndex].Cells["ActModule"].Value.ToString();

                                // Selnora mode with a GLA action opens the action form directly. The
                                // pj key is "VAR" + module padded to 10 + code padded to 10 +
                                // IdFicheStr.
                                if (_Divers.IsModuleSelnora("ACTIONS"))     // mode Selnora
                                {
                                    if (idFicheTorlevikActionStr.StartsWith("GLA"))
                                    {
                                        string pj = "VAR" + frm.SigData.Module.ToString().PadRight(10) + frm.DataSourceRow[frm.SigData.Letter1 + "Code"].ToString().PadRight(10) + _grid.Rows[e.RowIndex].Cells["IdFicheStr"].Value.ToString();

                                        Globals.MainInstance.OpenActionForm(_grid.Rows[e.RowIndex].Cells["IdFicheStr"].Value.ToString(), frm.SigData.Module, frm.DataSourceRow[frm.SigData.Letter1 + "Code"].ToString(), "A." + Form.Name + "." + Name + ".", false, pj);

                                        return;
                                    }
                                }

                                // Non-GLA actions are sent as a tunnel command. Nothing happens
                                // when no tunnel instance exists. A GLA action outside Selnora mode
                                // does nothing.
                                if (idFicheTorlevikActionStr.StartsWith("GLA") == false)
                                {
                                    // The command has the form IdFicheStr + ".Soft," followed by
                                    // the module, the code padded to 10 and unquoted with
                                    // UnquoteFox, the row's ActModule and "A." + form name + "." +
                                    // grid name + ".". For example, IdFicheStr "X1" gives
                                    // "X1.Soft,...".
                                    if (Globals.TunnelInstance != null)
                                    {
                                        string reachStr = string.Format("{0}.Soft,{1},{2},{3},{4}", _grid.Rows[e.RowIndex].Cells["IdFicheStr"].Value.ToString(), frm.SigData.Module, Api.UnquoteFox(frm.DataSourceRow[frm.SigData.Letter1 + "Code"].ToString().PadRight(10)), idFicheTorlevikActionStr, "A." + Form.Name + "." + Name + ".");
                                        string reachStrBis = reachStr;

                                        Globals.TunnelInstance.DoCmd(reachStrBis, true, true);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

		#region Rafraîchissement
		/// <summary>
		/// Recharge le contenu de la grille
		/// </summary>
		public void RefreshContent()
		{
			// Reloads the grid with the current filter, which stays in place.
			FillWithData();
		}

		#endregion

		#region Obligatoire
		/// <summary>
		/// Indique si l'utilisateur de ce contrôle a modifié des données
		/// </summary>
		public override bool IsModified
		{
			get
			{
				// The grid is display-only, so the form never sees unsaved changes here.
				return false; // changement non géré pour le moment
			}
		}
	
		/// <summary>
		/// Ecrit les modifications dans une base
		/// </summary>
		/// <param name="connection">Connexion ouverte a utiliser</param>
		/// <returns>true si ok, false sinon</returns>
		public override bool Write(System.Data.SqlClient.SqlConnection connection, System.Data.SqlClient.SqlTransaction transaction)
		{
			// Nothing is written, and success is always reported, so the form's save is never
			// blocked by this grid.
			return true;
		}

		#endregion

		#region Optionnel (c'est pour la fonctionnalité filtre)


		/// <summary>
		/// Indique si le contrôle sait filtrer
		/// </summary>
		public override bool Filtrable
		{
			get
			{
				// The grid's own context-menu filter is separate from the main window filter;
				// Filter below contributes no SQL.
				return false;
			}
		}

		/// <summary>
		/// Méthode appelée avant l'ouverte de la FAF
		/// </summary>
		public override void FilterPrepare()
		{
		}

		/// <summary>
		/// Renvoie les instructions à ajouter à la requête de sélection de la fen. principale
		/// </summary>
		/// <returns>instructions SQL</returns>
		public override string Filter()
		{
			return "";
		}
		#endregion

        public override void OnAfterRead(EventArgs e)
        {
            if (associatedPanel != null)
            {
                SigForm realForm = (SigForm)Form;
                // The panel is usable only when the loaded record has a non-empty code.
                associatedPanel.Enabled = (realForm.DataSourceRow[realForm.SigData.Letter1 + "Code"].ToString() != "");
            }

            base.OnAfterRead(e);
        }

        void menuAll_Click(object sender, EventArgs e)
        {
            // Clearing the filter removes every segment at once, and the reload shows all actions
            // of the record.
            FilterPrivate = "";
            FillWithData();
        }

        void menuOnlyUnfinished_Click(object sender, EventArgs e)
        {
            if (menuOnlyUnfinished.Checked)
            {
                // Unchecking removes the fragment. Checking first strips the "only mine" marker
                // directly from the field, because the two are exclusive, and then appends.
                FilterPrivate = filter.Replace("AND Etat = 0", "");
            }
            else
            {
                // Je retire le choix de l'autre filtre, s'ils sont exclusifs
                filter = filter.Replace("AND ActAvec = ", "");

                FilterPrivate = filter + "AND Etat = 0";
            }

            FillWithData();
        }

        void menuOnlyMine_Click(object sender, EventArgs e)
        {
            if (menuOnlyMine.Checked)
            {
                // Mirror of the "only planned" handler, with the roles of the two markers swapped.
                FilterPrivate = filter.Replace("AND ActAvec = ", "");
            }
            else
            {
                // Je retire le choix de l'autre filtre, s'ils sont exclusifs
                filter = filter.Replace("AND Etat = 0", "");

                FilterPrivate = filter + "AND ActAvec = ";
            }

            FillWithData();
        }

        void menuDate_Click(object sender, EventArgs e)
        {
            if (menuDate.Checked)
            {
                // The text between the two markers is extracted, so that marker + text + marker
                // rebuilds the exact appended segment and Replace can remove it whole.
                string p = Api.StrExtract(FilterPrivate, "AND ActDate >= ", "AND ActDate < ");
                FilterPrivate = filter.Replace("AND ActDate >= " + p + "AND ActDate < ", "");
            }
            else
            {
                DateTime[] result = Dialogs.AskDates(_Divers.Iif_langue(Globals.Langue, "Afficher les actions entre", "Show actions beetween", "Ver Gestion entre"));
                if (result == null) return;

                // One day is added to the end date and compared with "<", which makes the last
                // chosen day inclusive. Choosing the 3rd to the 5th gives ActDate >= the 3rd and
                // ActDate < the 6th. Cancelling the dialog returns null and the grid is not
                // reloaded.
                string and = string.Format(" ActDate >= {0} AND ActDate < {1} ", Api.DateTimeSqlString(result[0]), Api.DateTimeSqlString(result[1].AddDays(1)));
                FilterPrivate = FilterPrivate + "AND ActDate >= " + and + "AND ActDate < ";
            }

            FillWithData();
        }

        void menuUsers_Click(object sender, EventArgs e)
        {
            if (menuUsers.Checked)
            {
                string p = Api.StrExtract(FilterPrivate, "AND ResUser = ", " AND ResUser = ");
                FilterPrivate = filter.Replace("AND ResUser = " + p + " AND ResUser = ", "");
            }
            else
            {
                DialogAskComboRet[] result = Dialogs.AskUsers(_Divers.Iif_langue(Globals.Langue, "Afficher les actions des/la ressource(s)...", "Show actions beetween", "Ver Gestion entre a los recursos..."));
                if (result == null) return;

                // This is an inclusive range on ActIdUser, from the first chosen id to the
                // second.
                string and = string.Format(" ActIdUser >= '{0}' AND ActIdUser <= '{1}' ", Api.UnquoteSql(result[0].Id), Api.UnquoteSql(result[1].Id));
                // The condition is wrapped between "AND ResUser = " and " AND ResUser = ".
                // Unchecking uses those same two markers to find and remove the segment.
                FilterPrivate = FilterPrivate + "AND ResUser = " + and + " AND ResUser = ";
            }

            FillWithData();
        }

        void menuToday_Click(object sender, EventArgs e)
        {
            if (menuToday.Checked)
            {
                // The segment runs from the fixed date marker to "AND ResUser = ". Removing it
                // restores the filter as it was before.
                string p = Api.StrExtract(FilterPrivate, "AND ActDate >= 0 AND ActDate < 1", "AND ResUser = ");
                FilterPrivate = filter.Replace("AND ActDate >= 0 AND ActDate < 1" + p + "AND ResUser = ", "");
            }
            else
            {
                DialogAskComboRet result = Dialogs.AskUser(_Divers.Iif_langue(Globals.Langue, "Afficher les actions de l'utilisateur...", "Show actions of user...", "Ver Gestion del usuario..."));
                if (result == null) return;

                // A single user id, unquoted for SQL, between the date marker and the user marker.
                string and = string.Format(" ActIdUser = '{0}' ", Api.UnquoteSql(result.Id));
                FilterPrivate = FilterPrivate + "AND ActDate >= 0 AND ActDate < 1" + and + "AND ResUser = ";
            }

            FillWithData();
        }

		public string NextPrev(NextPrevDir dir, string[] columnNames)
		{
			// Navigation is delegated to the inner grid; an empty string is returned when there is
			// no grid.
			if (_grid != null)
				return _grid.NextPrev(dir, columnNames);
			return "";
		}

		internal void RefreshKeepingSnapshot()
		{
			// The snapshot is keyed on the three hidden columns and taken before the reload
			// replaces the DataSource, then applied to the new rows afterwards. Swapping the order
			// would lose the state.
			_grid.SnapshotTake(new string[] { "IdFicheStr", "HasLinks", "ActRow" });
			FillWithData();
			_grid.SnapshotApply();
		}
	}
}

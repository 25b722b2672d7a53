/*
 * Loads the delivery-mode table zt2_iop1 into a grid with one code column per ApiLangues value,
 * lets the user add, insert and delete rows, and on apply rewrites the whole table inside one SQL
 * transaction. The constructor builds and runs a two-statement query: the first result set is
 * bound to the grid, and the first row of the second sets each column's maximum input length.
 * ModelModified reads the row states together with the ms_bRowDeleted and ms_bIgnoreFormClosing
 * flags, and both the apply button and the FormClosing prompt rely on it. An optional customizer
 * object, if it implements the matching interface, can rewrite the query, adjust each insert
 * command and react to load and close.
 */
namespace RennoRio.Forms.Param
{
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Text;

using DevComponents.DotNetBar;

using MercatorApi;

using RennoRio._BaseClasses;
using RennoRio.BoutonsPro;
using RennoRio.GridPro;
using RennoRio.ICustomizers;
using RennoRio.Interfaces;

/// <summary>
/// Description résumée de ParamDeliveriesForm.
/// </summary>
public class ParamDeliveriesForm : BaseForm, IExternalForm
	{
		/// <summary>
		/// Set only after a successful save, so that the form's own Close call makes ModelModified
		/// return false and the closing prompt is skipped.
		/// </summary>
		private bool ms_bIgnoreFormClosing;
		/// <summary>
		/// Rows.Remove takes the row out of the table, so no Deleted row state is left for
		/// ModelModified to find; this flag records the deletion instead.
		/// </summary>
		private bool ms_bRowDeleted;

		/// <summary>
		/// May be null, and each hook checks for null and for its own interface before use, so any
		/// hook can be absent.
		/// </summary>
		private object m_itfCustomizer = _Divers.InstanciateObjectWithReflection("", "");

		public ParamDeliveriesForm()
			{
			InitializeComponent();

			if (!Globals.DesignModeFlag)
				{
				this.MinimumSize = new Size(433,410);
				}

			this.Text = _Divers.Iif_langue(Globals.Langue, "Mode de livraison", "Delivery mode", "");

			// Construction dynamique de la requête de sélection:
			StringBuilder sbSelect = new StringBuilder(@"


SELECT '' as zscan");
			// For each language value L, this appends ",ziop_cle_L as codeL", so the result
			// columns match the "code"+L DataPropertyName of the grid columns built below; zscan
			// is an empty placeholder column.
			foreach (ApiLangues l in System.Enum.GetValues(typeof(ApiLangues)))
				{
				sbSelect.AppendFormat(",ziop_cle_{0} as code{0}", l);
				}


			sbSelect.Append(@"
FROM zt2_iop1;
");
			// The first row of this second result set is read below as the maximum input length of
			// each code column.
			sbSelect.Append("SELECT ");

			foreach (ApiLangues l in System.Enum.GetValues(typeof(ApiLangues)))
				{
				sbSelect.AppendFormat(@"
ziop1_cle_{0}, ziop1_lib_{0},", l);
				}

			// Drops the trailing comma left by the last AppendFormat.
			sbSelect.Remove(sbSelect.Length - 1, 1);

			// Filtre personnalisé:
			string sSelect = sbSelect.ToString();
			// The customizer may replace the whole SQL text before it runs.
			if (m_itfCustomizer != null && m_itfCustomizer is IStringUpdater)
				{
				//-------------------------------------
				IStringUpdater itfCustomizer = (IStringUpdater)m_itfCustomizer;
				sSelect = itfCustomizer.StringUpdate(sSelect);
				//-------------------------------------
				}

			// Selection:
			DataSet dsSelect = Api.Zselect(Globals.RepData, sSelect);
			// Returns before binding, so DataSource stays null and ModelModified reports no change
			// on close.
			if (dsSelect == null)
				{
				this.ms_btmAccept.Enabled = false;
				this.m_dgvXpGrid.Enabled = false;
				return;
				}

			Api.TrimEndDataSet(dsSelect);

			// Resets row states after trimming, so that only user edits leave rows Added or
			// Modified for ModelModified.
			dsSelect.Tables[0].AcceptChanges();

			this.m_dgvXpGrid.AutoGenerateColumns = false;
			// Overrides the designer's false setting; the grid's extra new-row line has no
			// DataTable row, which is why insert and delete compare RowIndex with Rows.Count.
			this.m_dgvXpGrid.AllowUserToAddRows = true;

			this.m_dgvXpGrid.AllowFilter = false;

			// Liaison des données:
			this.m_dgvXpGrid.DataSource = dsSelect.Tables[0];


			// Colonnes:
			foreach (ApiLangues l in System.Enum.GetValues(typeof(ApiLangues)))
				{
				DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
				col.Name = "code" + l;
				col.HeaderText = _Divers.Iif_langue(Globals.Langue, "Code", "Code", "") + " " + l;
				col.Width = 150;
				col.DataPropertyName = "code" + l;
				// Reads the limit for "code"+L from the first row of the second result set.
				col.MaxInputLength = Convert.ToInt32(dsSelect.Tables[1].Rows[0]["code" + l]);
				// Without header sorting, grid row indexes stay equal to DataTable row indexes,
				// which insert and delete rely on.
				col.SortMode = DataGridViewColumnSortMode.NotSortable; // - Stop tri à partir d'en-tête...
				int iIndex = this.m_dgvXpGrid.Columns.Add(col);
				}

			// Hidden column bound to zscan; apply does not read it but writes its own running
			// index instead.
			int iIndex2 = this.m_dgvXpGrid.Columns.Add("zscan", "zscan");
			this.m_dgvXpGrid.Columns["zscan"].DataPropertyName = "zscan";
			this.m_dgvXpGrid.Columns["zscan"].Visible = false;
			}


		#region Gestion des événements:


		#region Click boutons d'action:
		/// <summary>
		/// Keeps both buttons at a fixed distance from the right edge; for example, Width 700 puts
		/// Fermer at 415 and the save button at 547.
		/// </summary>
		private void OnResize(object sender, EventArgs e)
			{
			// Bouton Fermer:
			this.m_bxpFermer.Left = this.Width - 285;

			// Bouton Appliquer/Sauver:
			this.m_bxpAppliquerSauver.Left = this.Width - 153;
			}

		/// <summary>
		/// Ajout d'une ligne.
		/// </summary>
		private void OnCmdAppendNew(object sender, EventArgs e)
			{
			// Sélection courante dans la grille:
			DataTable dtSource =  (DataTable)this.m_dgvXpGrid.DataSource;

			//Nouvelle ligne:
			dtSource.Rows.Add(dtSource.NewRow());
			}

		/// <summary>
		/// Insertion d'une ligne.
		/// </summary>
		private void OnCmdInsert(object sender, EventArgs e)
			{
			// Sélection courante dans la grille:
			DataTable dtSource =  (DataTable)this.m_dgvXpGrid.DataSource;

			// S'il n'y a pas de ligne dans la source de données, ajout en fin et on sort:
			if (dtSource.Rows.Count == 0)
				{
				// An empty table has no cursor row to insert before.
				this.OnCmdAppendNew(null,null);
				return;
				}

			// Insertion selon selon lignes sélectionnées:
			if (this.m_dgvXpGrid.SelectedCells != null)
				{
				if (this.m_dgvXpGrid.SelectedCells.Count > 0)
					{
					// Insertion d'une ligne à la position du curseur:
					if (this.m_dgvXpGrid.SelectedCells[0].RowIndex < dtSource.Rows.Count)
						{
						// Inserts before the cursor row; the check above skips the grid's new-row
						// line, whose index equals the table's row count.
						dtSource.Rows.InsertAt(dtSource.NewRow(),
							this.m_dgvXpGrid.SelectedCells[0].RowIndex);
						}
					}
				}
			}

		/// <summary>
		/// Supprimer courante.
		/// </summary>
		private void OnCmdDelete(object sender, EventArgs e)
			{
			// Sélection courante dans la grille:
			DataTable dtSource =  (DataTable)this.m_dgvXpGrid.DataSource;

			// Supression selon lignes sélectionnées:
			if (this.m_dgvXpGrid.SelectedCells != null)
				{
				if (this.m_dgvXpGrid.SelectedCells.Count > 0)
					{
					// Suppression:
					if (this.m_dgvXpGrid.SelectedCells[0].RowIndex < dtSource.Rows.Count)
						{
						// Marquage pour enregistrement systématique:
						this.ms_bRowDeleted = true;

						// The flag is set first, so the deletion counts as a change even though
						// the row disappears.
						dtSource.Rows.Remove(dtSource.Rows[this.m_dgvXpGrid.SelectedCells[0].RowIndex]);
						}
					}
				}
			}

		/// <summary>
		/// Returns false when saving is suppressed, the apply button is disabled or nothing is
		/// bound; otherwise it returns true after any deletion, or when any row is Added or
		/// Modified.
		/// </summary>
		private bool ModelModified()
			{
			// Si sauvegarde inhibée ou bouton "Appliquer" inhibé:
			if (this.ms_bIgnoreFormClosing
				|| !this.m_bxpAppliquerSauver.Enabled)
				{
				return false;
				}

			// Si pas de source de données:
			if (this.m_dgvXpGrid.DataSource == null)
				{
				return false;
				}

			// Si suppression effectuée:
			if (this.ms_bRowDeleted)
				{
				return true;
				}

			// Parcourir la source de données pour modifications:
			DataTable dt = (DataTable)this.m_dgvXpGrid.DataSource;
			foreach (DataRow r in dt.Rows)
				{
				if ((r.RowState == DataRowState.Added
					|| r.RowState == DataRowState.Modified))
					{
					return true;
					}
				}

			// OK...
			return false;
			}
		#endregion


		private void OnCmdClose(object sender, EventArgs e)
			{
			this.Close();
			}


		#region Appliquer:
		/// <summary>
		/// With no change the form just closes; otherwise the table is emptied and refilled from
		/// the grid rows, and the form closes only on success.
		/// </summary>
		private void OnCmdApply(object sender, EventArgs e)
			{
			// Si pas de sauvegarde éventuelle:
			if (!this.ModelModified())
				{
				this.Close();
				return;
				}

			// Source de données:
			DataTable dt = (DataTable)this.m_dgvXpGrid.DataSource;

			// Connexion à la base de données:
			MercatorSqlConnection sx =
				new MercatorSqlConnection(Globals.RepDataValue, true);
			// Without a connection the form stays open and nothing is written.
			if (sx.Connection == null) return;

			// Démarrage d'une transaction SQL:
			using (SqlTransaction trn = sx.Connection.BeginTransaction())
				{
				// En premier, effacement de tout le contenu de la table:
				using (SqlCommand cmd = new SqlCommand("DELETE FROM zt2_iop1", sx.Connection, trn))
					{
					// On failure the transaction is rolled back and the form stays open with its
					// edits.
					if(!Api.SqlExec(cmd))
						{
						Api.SafeRollback(trn);
						sx.Connection.Close();
						sx.Connection.Dispose();

						return;
						}
					}

				// One parameterised insert holding zscan plus one code column per language;
				// DATEFORMAT DMY applies to the batch.
				StringBuilder sbInsert = new StringBuilder(@"
SET DATEFORMAT DMY
INSERT INTO  zt2_iop1 (
ziop_zscan
");
				foreach (ApiLangues l in System.Enum.GetValues(typeof(ApiLangues)))
					{
					sbInsert.AppendFormat(",ziop_cle_{0}",l);
					}
				sbInsert.Append(@"
) VALUES (
@zscan
");
				foreach (ApiLangues l in System.Enum.GetValues(typeof(ApiLangues)))
					{
					sbInsert.AppendFormat(",@cle{0}", l);
					}
				sbInsert.Append(@"
)");

				// Boucle sur les enregistrements du DataSet:
				using (SqlCommand cmd = new SqlCommand(sbInsert.ToString(),
					sx.Connection, trn))
					{
					// Rows are renumbered 1..n in grid order and this number is written to
					// ziop_zscan; for example, the third row gets 3.
					int iIndex = 1;
					foreach (DataRow r in dt.Rows)
						{
						cmd.Parameters.Add("@zscan", SqlDbType.Char).Value = iIndex;
						foreach (ApiLangues l in System.Enum.GetValues(typeof(ApiLangues)))
							{
							// A null cell is written as an empty string.
							cmd.Parameters.Add("@cle" + l, SqlDbType.Char).Value = r["code" + l] == DBNull.Value ? "" : r["code" + l];
							}

							//--------------------------------------
							if (m_itfCustomizer != null && m_itfCustomizer is ISqlCommandUpdater)
								{
								// Runs after the standard parameters are set and before execution,
								// so the customizer sees and can change the final command.
								ISqlCommandUpdater itfCustomizer = (ISqlCommandUpdater)m_itfCustomizer;
								itfCustomizer.SqlCommandUpdate(cmd, this);
								}
							//--------------------------------------

						Api.ZstoperrorString2 = _Divers.Iif_langue(Globals.Langue, "Identifiant non unique pour le mot clé : ",
							"Non unique ID for option "
							, "") + r["code" + Globals.Langue].ToString();

						// Envoyer la commande d'insertion:
						if(!Api.SqlExec(cmd))
							{
							// A failed insert rolls back the earlier DELETE as well, so the table
							// keeps its previous contents.
							Api.SafeRollback(trn);
							sx.Connection.Close();
							sx.Connection.Dispose();
							return;
							}

						// Ne pas oublier le vidage sinon accumulation de tous les paramètres:
						cmd.Parameters.Clear();
						// Parameters are cleared above before the next row, so each execution
						// carries only this row's values.
						iIndex += 1;
						}
					}
				// Valider la transaction SQL (c.a.d. effectuer les changements):
				trn.Commit();
				}

			// Libérer la connexion à la base de données:
			sx.Connection.Close();
			sx.Connection.Dispose();

			// Pas de question de fermeture de formulaire:
			this.ms_bIgnoreFormClosing = true;

			// Fermeture du formulaire:
			this.Close();
			}
		#endregion


		/// <summary>
		/// Pour gestionnaire d'erreurs, force une question préalable à l'éventuelle
		/// sauvegarde des changements dans la table auxiliaire
		/// en cas de fermeture accidentelle de la fenêtre de travail par la croix
		/// en haut de fenêtre.
		/// </summary>
		private void OnSaveContent(object sender, FormClosingEventArgs e)
			{
			// Runs on every close, including the apply path when nothing changed; answering No
			// cancels the close, while Yes closes without saving.
			if (this.ModelModified())
				{
				if (!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8)))
					{
					e.Cancel = true;
					}
				}
			}
		#endregion


		private void OnFormLoad(object sender, EventArgs e)
			{
			// Lets the customizer adjust the form once it is loaded.
			if (m_itfCustomizer != null)
				{
				if (m_itfCustomizer is IFormLoadCustomizer)
					{
					IFormLoadCustomizer itfCustomizer = (IFormLoadCustomizer)m_itfCustomizer;
					itfCustomizer.FormLoadCustomize(this);
					}
				}
			}

		private void OnFormClosed(object sender, FormClosedEventArgs e)
			{
			if (m_itfCustomizer != null && m_itfCustomizer is IFormClosedCustomizer)
				{
				IFormClosedCustomizer itfCustomizer = (IFormClosedCustomizer)m_itfCustomizer;
				itfCustomizer.FormClosedCustomize(this);
				}

			// Si on est en mode menu arborescent:
			if (Globals.TunnelInstance != null)
				{
				// When Globals.TunnelInstance is set, it is sent this command on every close.
				Globals.TunnelInstance.DoCmd("MwinCfg", true);
				}
			}


		#region Code généré par le Concepteur Windows Form:
		private System.ComponentModel.IContainer components;
		private RennoRio.BoutonsPro.BleuPro ms_btmAccept;
		private RennoRio.BoutonsPro.ButtonXPro m_bipAjouterEdition;
		private RennoRio.BoutonsPro.ButtonItemPro m_citWinsOne;
		private RennoRio.BoutonsPro.ButtonItemPro m_citWremOne;
		private RennoRio.BoutonsPro.ButtonXPro m_bxpAppliquerSauver;
		private RennoRio.BoutonsPro.ButtonXPro m_bxpFermer;
		private RennoRio.GridPro.DataGridViewXPro m_dgvXpGrid;
		private RennoRio.BoutonsPro.ButtonItemPro m_citSubAjouter;

		protected override void Dispose(bool disposing)
			{
			if (disposing && (components != null))
				{
				components.Dispose();
				}
			base.Dispose(disposing);
			}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParamDeliveriesForm));
			this.ms_btmAccept = new RennoRio.BoutonsPro.BleuPro();
			this.m_bxpAppliquerSauver = new RennoRio.BoutonsPro.ButtonXPro();
			this.m_bxpFermer = new RennoRio.BoutonsPro.ButtonXPro();
			this.m_bipAjouterEdition = new RennoRio.BoutonsPro.ButtonXPro();
			this.m_citWremOne = new RennoRio.BoutonsPro.ButtonItemPro();
			this.m_citSubAjouter = new RennoRio.BoutonsPro.ButtonItemPro();
			this.m_citWinsOne = new RennoRio.BoutonsPro.ButtonItemPro();
			this.m_dgvXpGrid = new RennoRio.GridPro.DataGridViewXPro(this.components);
			this.ms_btmAccept.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_dgvXpGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// ms_btmAccept
			// 
			this.ms_btmAccept.Controls.Add(this.m_bxpAppliquerSauver);
			this.ms_btmAccept.Controls.Add(this.m_bxpFermer);
			this.ms_btmAccept.Controls.Add(this.m_bipAjouterEdition);
			this.ms_btmAccept.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.ms_btmAccept.Location = new System.Drawing.Point(0, 316);
			this.ms_btmAccept.MaximumSize = new System.Drawing.Size(0, 0);
			this.ms_btmAccept.MinimumSize = new System.Drawing.Size(0, 0);
			this.ms_btmAccept.Name = "ms_btmAccept";
			this.ms_btmAccept.PrefUserName = null;
			this.ms_btmAccept.Size = new System.Drawing.Size(682, 58);
			this.ms_btmAccept.TabIndex = 1;
			// 
			// m_bxpAppliquerSauver
			// 
			this.m_bxpAppliquerSauver.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_bxpAppliquerSauver.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_bxpAppliquerSauver.Image = Dialogs2.Resources2.saveclose32;
			this.m_bxpAppliquerSauver.Location = new System.Drawing.Point(549, 5);
			this.m_bxpAppliquerSauver.Name = "m_bxpAppliquerSauver";
			this.m_bxpAppliquerSauver.Size = new System.Drawing.Size(120, 48);
			this.m_bxpAppliquerSauver.SubItemsExpandWidth = 16;
			this.m_bxpAppliquerSauver.TabIndex = 4;
			this.m_bxpAppliquerSauver.Text = "Appliquer / Sauver";
			this.m_bxpAppliquerSauver.TextE = "Apply / Save";
			this.m_bxpAppliquerSauver.TextN = "Herstellen / Speichern";
			this.m_bxpAppliquerSauver.Click += new System.EventHandler(this.OnCmdApply);
			// 
			// m_bxpFermer
			// 
			this.m_bxpFermer.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_bxpFermer.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_bxpFermer.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_bxpFermer.Image = Dialogs2.Resources2.cancelclose32;
			this.m_bxpFermer.Location = new System.Drawing.Point(415, 5);
			this.m_bxpFermer.Name = "m_bxpFermer";
			this.m_bxpFermer.Size = new System.Drawing.Size(120, 48);
			this.m_bxpFermer.SubItemsExpandWidth = 16;
			this.m_bxpFermer.TabIndex = 3;
			this.m_bxpFermer.Text = "Fermer";
			this.m_bxpFermer.TextE = "Close";
			this.m_bxpFermer.TextN = "Aus";
			this.m_bxpFermer.Click += new System.EventHandler(this.OnCmdClose);
			// 
			// m_bipAjouterEdition
			// 
			this.m_bipAjouterEdition.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_bipAjouterEdition.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_bipAjouterEdition.Image = Dialogs2.Resources2.wrem32;
			this.m_bipAjouterEdition.Location = new System.Drawing.Point(12, 5);
			this.m_bipAjouterEdition.Name = "m_bipAjouterEdition";
			this.m_bipAjouterEdition.Size = new System.Drawing.Size(120, 48);
			this.m_bipAjouterEdition.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_citWremOne,
            this.m_citSubAjouter,
            this.m_citWinsOne});
			this.m_bipAjouterEdition.SubItemsExpandWidth = 16;
			this.m_bipAjouterEdition.TabIndex = 1;
			this.m_bipAjouterEdition.Text = "Edition";
			this.m_bipAjouterEdition.TextE = "Edition";
			this.m_bipAjouterEdition.TextN = "Löschen";
			// 
			// m_citWremOne
			// 
			this.m_citWremOne.GlobalItem = false;
			this.m_citWremOne.Image = Dialogs2.Resources2.wrem16;
			this.m_citWremOne.Image32 = Dialogs2.Resources2.wrem32;
			this.m_citWremOne.Name = "m_citWremOne";
			this.m_citWremOne.Text = "Edition";
			this.m_citWremOne.TextE = "Edition";
			this.m_citWremOne.TextN = "Löschen";
			this.m_citWremOne.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnCmdDelete);
			// 
			// m_citSubAjouter
			// 
			this.m_citSubAjouter.GlobalItem = false;
			this.m_citSubAjouter.Image = Dialogs2.Resources2.wins16;
			this.m_citSubAjouter.Image32 = Dialogs2.Resources2.wins32;
			this.m_citSubAjouter.Name = "m_citSubAjouter";
			this.m_citSubAjouter.Text = "Ajouter une ligne en fin";
			this.m_citSubAjouter.TextE = "Insert new line at end";
			this.m_citSubAjouter.TextN = "Hinzufügen eine Zeile am Ende";
			this.m_citSubAjouter.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnCmdInsert);
			// 
			// m_citWinsOne
			// 
			this.m_citWinsOne.GlobalItem = false;
			this.m_citWinsOne.Image = Dialogs2.Resources2.wadd16;
			this.m_citWinsOne.Image32 = Dialogs2.Resources2.wadd32;
			this.m_citWinsOne.Name = "m_citWinsOne";
			this.m_citWinsOne.Text = "Ajouter une ligne en 1ère position";
			this.m_citWinsOne.TextE = "Insert new line at top";
			this.m_citWinsOne.TextN = "Voraussetzung für ein neues Item (Anfangs)";
			this.m_citWinsOne.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnCmdAppendNew);
			// 
			// m_dgvXpGrid
			// 
			this.m_dgvXpGrid.AllowFilter = false;
			this.m_dgvXpGrid.AllowUserToAddRows = false;
			this.m_dgvXpGrid.AllowUserToDeleteRows = false;
			this.m_dgvXpGrid.AllowUserToOrderColumns = true;
			this.m_dgvXpGrid.AutoEnterPressedIgnoredColumns = null;
			this.m_dgvXpGrid.BackgroundColor = System.Drawing.Color.White;
			dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.m_dgvXpGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle5;
			this.m_dgvXpGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.m_dgvXpGrid.ColumnWhereEnterSimulatesClick = null;
			dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.m_dgvXpGrid.DefaultCellStyle = dataGridViewCellStyle6;
			this.m_dgvXpGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_dgvXpGrid.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
			this.m_dgvXpGrid.Location = new System.Drawing.Point(0, 0);
			this.m_dgvXpGrid.MultiSelect = false;
			this.m_dgvXpGrid.Name = "m_dgvXpGrid";
			this.m_dgvXpGrid.PrefUserName = null;
			this.m_dgvXpGrid.Size = new System.Drawing.Size(682, 316);
			this.m_dgvXpGrid.TabIndex = 0;
			// 
			// ParamDeliveriesForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(682, 374);
			this.Controls.Add(this.m_dgvXpGrid);
			this.Controls.Add(this.ms_btmAccept);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "ParamDeliveriesForm";
			this.Text = "Mode de livraison";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnSaveContent);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnFormClosed);
			this.Load += new System.EventHandler(this.OnFormLoad);
			this.Resize += new System.EventHandler(this.OnResize);
			this.ms_btmAccept.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_dgvXpGrid)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Propriétés (interface):
		/// <summary>
		/// Propriété Name.
		/// </summary>
		string IExternalForm.Name
			{
			get
				{
				// Forwards to the form's own Name.
				return this.Name;
				}

			set
				{
				this.Name = value;
				}
			}

		/// <summary>
		/// Fermeture du formulaire.
		/// </summary>
		void IExternalForm.Close()
			{
			this.Close();
			}


		/// <summary>
		/// Exportation de la grille.
		/// </summary>
		public DataGridViewXPro Grid
			{
			get
				{
				// Gives callers direct access to the bound grid, including its DataSource table.
				return this.m_dgvXpGrid;
				}
			}

		#endregion


	}
}

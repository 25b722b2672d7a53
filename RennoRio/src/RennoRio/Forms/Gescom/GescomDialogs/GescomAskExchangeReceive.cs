/*
 * Shows a modal dialog for entering exchange items against one counterparty, which is a supplier
 * for purchases and a client otherwise. The grid is bound to the "PREFS" table of the caller's
 * DataSet, so every edit lands directly in that table, which the caller keeps. A code typed in the
 * grid is resolved on CellValidated through GammesSubEngine or a SigArticle search, and the row is
 * then filled by updateRow or emptied by ClearItemDatas. CellValueChanged records the edited
 * column in LastColumnChanged, so validation runs only after a real edit. OK requires a
 * counterparty, and when rows hold an article it also requires the user's permission flag and a
 * confirmation.
 */
using System;
using System.Data;
using RennoRio._BaseClasses;
using System.Drawing;
using System.Windows.Forms;
using MercatorApi;
using MercatorTunnel;
using DevComponents.DotNetBar;
using static RennoRio.Engine.Gescom.Billing;

namespace RennoRio.Forms.Gescom.GescomDialogs
{
    public class GescomAskExchangeReceive : BaseForm2007
    {
        private readonly TypeVAEnum _typeVA;

        /// <summary>
        /// Caller's DataSet; its "PREFS" table must provide CodeArticle, DesignationArticle and
        /// PREF_ARTICLE_ALL, which every fill and clear writes.
        /// </summary>
        private readonly DataSet _dsPrefs;
        /// <summary>
        /// Stock module used for item searches and for the localized designation in updateRow.
        /// </summary>
        private readonly RennoRio.Sig.SigStock SigArticle = (RennoRio.Sig.SigStock)RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.STOCK);
        /// <summary>
        /// Value of the cell when the user entered it, refreshed on every CellEnter.
        /// </summary>
        private object PreviousCellValue = DBNull.Value;
        /// <summary>
        /// Receives InsertItem and ClearItemDatas as callbacks so it can fill or empty a row
        /// itself.
        /// </summary>
        private RennoRio.Engine.Gescom.GammesSubEngine subEngine;

        /// <summary>
        /// Acts as an "edited" marker: set on CellValueChanged and reset to null by validation, so
        /// a cell only left unchanged is not looked up again.
        /// </summary>
        private DataGridViewColumn LastColumnChanged;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel cPanel1;
        private System.Windows.Forms.Panel cPanel2;
        private DevComponents.DotNetBar.ButtonX buttonCancel;
        private DevComponents.DotNetBar.ButtonX buttonOK;
        private RennoRio.GridPro.DataGridViewXPro dataGridViewXPro1;
        private RennoRio._BaseClasses.LabelX labelX1;
        internal RennoRio._BaseClasses.BindableTextBoxTargetSig targetBox;

        public GescomAskExchangeReceive(TypeVAEnum typeVA, DataSet ds, string id_tiers, string nom_tiers) :
            base("Cde de Ventes : Saisie des / reprise d'échange")
        {
            _typeVA = typeVA;
            _dsPrefs = ds;
            // Must run before the lines below, because they touch targetBox and labelX1, which it
            // creates.
            this.InitializeComponent();
            DrawLineBelowCaption = true;

            // Only Purchase switches the lookup to suppliers; any other TypeVAEnum value uses
            // clients.
            if (typeVA == TypeVAEnum.Purchase)
            {
                targetBox.TargetSig = RennoRio.Sig._SigEnum.FOU;
                labelX1.Text = _Divers.Iif_langue(Globals.Langue, "Fournisseur", "", "Supplier");
            }
            else
            {
                targetBox.TargetSig = RennoRio.Sig._SigEnum.CLI;
                labelX1.Text = _Divers.Iif_langue(Globals.Langue, "Client", "", "Client");
            }
            // An empty id leaves the box blank, and OK then refuses to close until one is entered.
            if (!string.IsNullOrEmpty(id_tiers))
            {
                targetBox.Text = id_tiers;
                targetBox.ApplyLookup(nom_tiers);
            }

            subEngine = new RennoRio.Engine.Gescom.GammesSubEngine(InsertItem, null, ClearItemDatas);
        }

        /// <summary>
        /// Row indexes of this table are used as grid row indexes, which holds because sorting,
        /// filtering and user-added rows are all turned off in Load.
        /// </summary>
        public DataTable Dt
        {
            get
            {
                return _dsPrefs.Tables["PREFS"];
            }
        }


        #region Methodes privées

        #region Formulaire


        private void Form_SigGammeConfigNew_Load(object sender, EventArgs e)
        {
            // Fixe les bonnes couleurs
            this.cPanel1.BackColor = Globals.FormBackColorValue;
            this.cPanel2.BackColor = Globals.FormBackColorValue;

            #region DataGrids

            // Allowed events
            dataGridViewXPro1.AllowRupture = false;


            // Affecte les propriétés des colonnes de la grille
            dataGridViewXPro1.AutoGenerateColumns = false;
            // With AutoGenerateColumns off, the grid shows only the columns added below, though it
            // is bound to the whole table.
            dataGridViewXPro1.DataSource = _dsPrefs.Tables["PREFS"];

            dataGridViewXPro1.AllowFilter = false;
            dataGridViewXPro1.AutoGenerateColumns = false;
            dataGridViewXPro1.AllowUserToAddRows = false;
            dataGridViewXPro1.ColumnsSortable = false;
            dataGridViewXPro1.IgnoreAutoDim = true;
            dataGridViewXPro1.AutoGrayReadOnlyColumns = true;
            dataGridViewXPro1.DelKeyClearCell = true;
            dataGridViewXPro1.RemoveDbNullBeforeValidated = true;

            // Colonnes locales

            RennoRio.GridPro.DataGridViewUpperCaseTextBoxColumn col = new RennoRio.GridPro.DataGridViewUpperCaseTextBoxColumn
            {
                Name = "CodeArticle",
                HeaderText = MercatorApi.Api.Iif_langue(Globals.Langue, "Réf Article", "", "Item No."),
                Width = 80
            };

            col.DataPropertyName = "CodeArticle";
            dataGridViewXPro1.Columns.Add(col);

            // Unbound column; its image and enabled state are set per row in
            // buttonColumn_BeforeCellPaint.
            RennoRio.GridPro.DataGridViewHidableButtonXColumn buttonColumn = new RennoRio.GridPro.DataGridViewHidableButtonXColumn();
            buttonColumn.Name = "buttonColumnA";
            buttonColumn.HeaderText = "";            
            buttonColumn.Image = Dialogs2.Resources2._catch;
            buttonColumn.Width = 34;
            dataGridViewXPro1.Columns.Add(buttonColumn);
            buttonColumn.BeforeCellPaint += new EventHandler<DevComponents.DotNetBar.Controls.BeforeCellPaintEventArgs>(buttonColumn_BeforeCellPaint);

            dataGridViewXPro1.Columns.Add("DesignationArticle", _Divers.Iif_langue(Globals.Langue, "Designation", "", "Description"));
            dataGridViewXPro1.Columns["DesignationArticle"].Width = 200;
            dataGridViewXPro1.Columns["DesignationArticle"].DataPropertyName = "DesignationArticle";
            dataGridViewXPro1.Columns["DesignationArticle"].ReadOnly = true;

            // Colonnes internes
            foreach (DataColumn c in Dt.Columns)
            {
                // Columns with a PREF prefix, such as PREF_ARTICLE_ALL, which holds a whole
                // DataRow, are never shown.
                string nom = c.ColumnName.ToString().ToUpper();
                if (!nom.StartsWith("PREF"))
                {
                    switch (nom)
                    {
                        case "IDPREF":
                        case "IDART":
                        case "IDSPEC":
                        case "IDSPECLIGN":
                        case "TXT":
                        case "DATE":
                            continue;
                    }

                    if (nom.Contains("MONTANT"))
                    {
                        // Le montant total est caché
                        continue;
                    }


                    // Names starting with any of the four pooled prefixes are skipped too; each
                    // remaining column comes from CreateColumn, which may return null, in which
                    // case nothing is set.
                    if (!nom.StartsWith(Dialogs2.StringPool.GetString(903037)) && !nom.StartsWith(Dialogs2.StringPool.GetString(903056)) && !nom.StartsWith(Dialogs2.StringPool.GetString(903073)) && !nom.StartsWith(Dialogs2.StringPool.GetString(903084)))
                    {
                        DataGridViewColumn dgv = RennoRio.Forms.Sig.SigGrids.UserDefined.CreateColumn(dataGridViewXPro1, c, "");
                        if (dgv != null)
                            dgv.ReadOnly = true; // les colonnes additionnelles sont en lecture seule pour l'instant
                    }
                }
            }

            // Handlers are attached only after all columns exist, so building the columns raises
            // none of them.
            dataGridViewXPro1.CellSuperClick += new RennoRio.GridPro.CellSuperClickHandler(dataGridViewXPro1_CellSuperClick);

            dataGridViewXPro1.CellValidated += new DataGridViewCellEventHandler(dataGridViewXPro1_CellValidated);
            dataGridViewXPro1.CellValueChanged += new DataGridViewCellEventHandler(dataGridViewXPro1_CellValueChanged);
            dataGridViewXPro1.CellEnter += new DataGridViewCellEventHandler(dataGridViewXPro1_CellEnter);
            dataGridViewXPro1.OnStandardColumnsCreated();

            #endregion

        }


        void dataGridViewXPro1_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            PreviousCellValue = dataGridViewXPro1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
        }

        void dataGridViewXPro1_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // On archive momentanément la colonne modifiée
            if (e.ColumnIndex > -1 && e.RowIndex > -1)
            {
                LastColumnChanged = dataGridViewXPro1.Columns[e.ColumnIndex];
            }
        }

        void dataGridViewXPro1_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            // Wraps the standard arguments so Tab and Enter validation share one handler and can
            // report BlockEnterStop.
            dataGridViewXPro1_CellValidated(sender, new RennoRio.GridPro.DataGridViewCellEventArgsForEnterPressed(e.ColumnIndex, e.RowIndex));
        }

        private void dataGridViewXPro1_CellValidated(object sender, RennoRio.GridPro.DataGridViewCellEventArgsForEnterPressed e)
        {
            // Changement d'Article
            if (e.ColumnIndex > -1 && e.RowIndex > -1)
            {
                // Only the code column triggers a lookup; edits to any other column just fall
                // through to the reset at the end.
                if (dataGridViewXPro1.Columns[e.ColumnIndex].Name == "CodeArticle")
                {
                    // Must check if validation is required, cad if the cell value has just changed
                    // If not, it's useless to update datas
                    if (LastColumnChanged==dataGridViewXPro1.Columns[e.ColumnIndex])
                    {
                        // D'abord on récupère la valeur saisie dans la grille
                        string codeArt = dataGridViewXPro1.Rows[e.RowIndex].Cells["CodeArticle"].Value.ToString().TrimEnd();

                        LastColumnChanged = null; // set to null before updating referential, otherwise recursive loop

                        // Starting value passed by reference to ProcessEnteredCode, which may
                        // change it.
                        double exchangeSpecialQte = Double.MinValue;

                        DataRow row = Dt.Rows[e.RowIndex];
                        if (codeArt != "")
                        {
                            DataRow q = null;
                            bool alreadyFound;
                            // A true result means the engine has dealt with the code itself, so
                            // this handler stops without resetting LastColumnChanged; otherwise q
                            // may carry the row it already found.
                            if (subEngine.ProcessEnteredCode(codeArt, out q, out alreadyFound, ref exchangeSpecialQte, SigArticle,
                                this, e, this.Dt, dataGridViewXPro1, false, OnArticleSearchDone, null))
                            {
                                return;
                            }

                            // Falls back to an interactive search when the engine returned no row.
                            DataRow article = q != null ? q : this.SigArticle.Search(codeArt, "", this);

                            if (article == null)
                            {
                                // An unknown code is reported through the event args and the row
                                // is emptied, so no stale article stays in PREF_ARTICLE_ALL.
                                e.BlockEnterStop = true;
                                ClearItemDatas(row); // On remet la designation a vide
                            }
                            else
                            {
                                // Cohérence INTRA ART: 
                                // Cad ne saisir que la bonne référence d'article
                                if (subEngine.TryFillCellFromRow("CodeArticle", alreadyFound, article, dataGridViewXPro1.Rows[e.RowIndex], LastColumnChanged, dataGridViewXPro1_CellValidated, e))
                                {
                                    // L'utilisateur ne confirme pas : renvoie sur la colonne saisie
                                    return;
                                }

                                // On met à jour la cellule dans le référentiel interne
                                updateRow(row, article);
                            }
                        }
                        else
                        {
                            ClearItemDatas(row);
                        }

                        // Repainting lets the button column switch between its zoom and catch
                        // images for the new code.
                        dataGridViewXPro1.InvalidateRow(e.RowIndex);
                    }
                }
            }

            // Reached on every path except the early returns, so the next validation needs a fresh
            // edit.
            LastColumnChanged = null;
        }

        /// <summary>
        /// The search button works only on an empty code; once a code is set, the button is drawn
        /// disabled.
        /// </summary>
        void dataGridViewXPro1_CellSuperClick(object sender, DataGridViewCellEventArgs e)
        {
            // Recherche code article
            if (e.ColumnIndex > -1 && e.RowIndex > -1)
            {
                if (dataGridViewXPro1.Columns[e.ColumnIndex].Name == "buttonColumnA")
                {
                    if (dataGridViewXPro1.Rows[e.RowIndex].Cells["CodeArticle"].Value.ToString().Trim() == "")
                    {
                        // Cancelling the search returns null, which empties the row.
                        DataRow article = this.SigArticle.Search2("", this);

                        if (article != null)
                        {
                            // On met à jour la cellule dans le référentiel interne
                            updateRow(Dt.Rows[e.RowIndex], article);
                        }
                        else
                        {
                            // On met à jour la cellule dans le référentiel interne
                            ClearItemDatas(Dt.Rows[e.RowIndex]);
                        }

                        dataGridViewXPro1.InvalidateRow(e.RowIndex);
                    }
                }
            }
        }

        /// <summary>
        /// The column's Image and Enabled are column-wide, so they are reset before each cell is
        /// drawn. Example: a row with code "X1" draws the catch image disabled, and an empty row
        /// draws zoom, enabled unless the grid is read-only.
        /// </summary>
        void buttonColumn_BeforeCellPaint(object sender, DevComponents.DotNetBar.Controls.BeforeCellPaintEventArgs e)
        {
            RennoRio.GridPro.DataGridViewHidableButtonXColumn column24 = sender as RennoRio.GridPro.DataGridViewHidableButtonXColumn;
            if (column24 != null)
            {
                if (column24.Name == "buttonColumnA" )
                {
                    if (dataGridViewXPro1.Rows[e.RowIndex].Cells["CodeArticle"].Value == null || dataGridViewXPro1.Rows[e.RowIndex].Cells["CodeArticle"].Value.ToString().Trim() == "")
                    {
                        column24.Image = Dialogs2.Resources2.zoom;
                        column24.Enabled = !dataGridViewXPro1.ReadOnly;
                    }
                    else
                    {
                        column24.Image = Dialogs2.Resources2._catch;
                        column24.Enabled = false;
                    }
                }
            }
        }


        #endregion



        /// <summary>
        /// Empty callback passed to ProcessEnteredCode.
        /// </summary>
        void OnArticleSearchDone()
        {
        }

        /// <summary>
        /// Keeps the three fields in step: the code comes from a pooled column name, the text is
        /// localized for Globals.Langue, and the full article row is stored for the check in
        /// buttonOK_Click.
        /// </summary>
        private void updateRow(DataRow dr, DataRow article)
        {
            //-- Met à jour la ligne dans le référentiel interne
            dr["CodeArticle"] = article[Dialogs2.StringPool.GetString(4670)];
            dr["DesignationArticle"] = SigArticle.ResolveLocalizedText(article, Globals.Langue.ToString());
            dr["PREF_ARTICLE_ALL"] = article;
        }

        #region internal Kits
        /// <summary>
        /// Called back by subEngine with a code to load. A null result or no rows empties the row
        /// and returns false; otherwise trailing spaces are trimmed and only the first returned row
        /// fills it, so with two hits the second is ignored.
        /// </summary>
        private bool InsertItem(string code, DataRow drDefUserToSearch, double exchangeSpecialQte, bool showCatchButton)
        {
            DataSet q = Api.Zselect(
                Globals.RepDataValue,
                Dialogs2.StringPool.GetString(863247),
                new MercatorApi.MercatorSqlParam("_CODEART", code, SqlDbType.Char)
            );

            if (q == null || q.Tables[0].Rows.Count == 0)
            {
                ClearItemDatas(drDefUserToSearch);
                return false;
            }

            Api.TrimEndDataTable(q.Tables[0]);
            updateRow(drDefUserToSearch, q.Tables[0].Rows[0]);
            return true;
        }

        /// <summary>
        /// Uses empty strings for the shown columns but DBNull for the article, so the IS NOT NULL
        /// filter in buttonOK_Click no longer counts this row.
        /// </summary>
        private void ClearItemDatas(DataRow detailsOrPrefs)
        {
            detailsOrPrefs["CodeArticle"] = "";
            detailsOrPrefs["DesignationArticle"] = "";
            detailsOrPrefs["PREF_ARTICLE_ALL"] = System.DBNull.Value;
        }
        #endregion


        #region Valider
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // An empty counterparty puts focus on the box and keeps the dialog open.
            if (targetBox.Text == "")
            {
                _Divers.FocusError(targetBox);
                return;
            }
            // Counts rows still linked to an article. Example: with three rows and one filled,
            // Length is 1 and the checks below apply; with none filled, OK closes at once.
            var overrideable = Dt.Select("PREF_ARTICLE_ALL IS NOT NULL");
            if (overrideable.Length > 0)
            {
                // Without the _AUTORTFACTMODIF right, a filled row blocks closing, and the user
                // must cancel or empty the rows.
                if (!Convert.ToBoolean(Globals.CurrentUser["_AUTORTFACTMODIF"]))
                {
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Aucune ligne tarifaire sélectionnée", "", "No row selected"));
                    dataGridViewXPro1.Focus();
                    return;
                }

                // Answering No returns to the grid without closing.
                if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Vous avez sélectionné des articles avec des prix pré-affectés.\r\n\r\nVoulez-vous vraiment conserver ces prix ?", "", "One or several items in the list are linked to specific prices.\r\n\r\nDo you really want to keep these prices ?")))
                {
                    dataGridViewXPro1.Focus();
                    return;
                }
            }

            // Setting DialogResult closes the modal dialog with OK.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The lookup button is enabled only while the box is empty.
        /// </summary>
        private void m_txtChampCompte_TextChanged(object sender, EventArgs e)
        {
            targetBox.ButtonCustom.Enabled = targetBox.Text == "";
        }
        #endregion


        private void Form_SigGammeConfigNew_KeyDown(object sender, KeyEventArgs e)
        {
            // End works as a shortcut for OK only while the button is enabled, and runs the same
            // checks as a click.
            if (e.KeyCode == Keys.End && this.buttonOK.Enabled)
            {
                buttonOK.Focus();
                buttonOK.PerformClick();
            }
        }
        #endregion

        /// <summary>
        /// Frees the designer container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: the counterparty panel on top, the buttons at the bottom and the grid
        /// filling the rest. Cancel carries DialogResult.Cancel and is the form's CancelButton, so
        /// Escape also closes. The TargetSig set here is replaced in the constructor, and Load and
        /// KeyDown are wired at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GescomAskExchangeReceive));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.cPanel1 = new System.Windows.Forms.Panel();
            this.labelX1 = new RennoRio._BaseClasses.LabelX();
            this.targetBox = new RennoRio._BaseClasses.BindableTextBoxTargetSig();
            this.cPanel2 = new System.Windows.Forms.Panel();
            this.buttonCancel = new DevComponents.DotNetBar.ButtonX();
            this.buttonOK = new DevComponents.DotNetBar.ButtonX();
            this.dataGridViewXPro1 = new RennoRio.GridPro.DataGridViewXPro(this.components);
            this.cPanel1.SuspendLayout();
            this.cPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewXPro1)).BeginInit();
            this.SuspendLayout();
            // 
            // cPanel1
            // 
            this.cPanel1.Controls.Add(this.labelX1);
            this.cPanel1.Controls.Add(this.targetBox);
            this.cPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.cPanel1.Location = new System.Drawing.Point(0, 0);
            this.cPanel1.Name = "cPanel1";
            this.cPanel1.Size = new System.Drawing.Size(633, 46);
            this.cPanel1.TabIndex = 0;
            // 
            // labelX1
            // 
            this.labelX1.BackgroundStyle.Class = "";
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX1.Location = new System.Drawing.Point(23, 11);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(79, 23);
            this.labelX1.TabIndex = 0;
            this.labelX1.Text = "Client";
            this.labelX1.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // targetBox
            // 
            this.targetBox.Border.Class = Dialogs2.StringPool.GetString(9106);
            this.targetBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.targetBox.ButtonCustom.Image = ((System.Drawing.Image)(resources.GetObject(Dialogs2.StringPool.GetString(903647))));
            this.targetBox.ButtonCustom.Shortcut = (DevComponents.DotNetBar.eShortcut)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Enter);
            this.targetBox.ButtonCustom.Visible = true;
            this.targetBox.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.targetBox.FormContext = null;
            this.targetBox.Location = new System.Drawing.Point(108, 12);
            this.targetBox.Name = "targetBox";
            this.targetBox.Size = new System.Drawing.Size(100, 20);
            this.targetBox.TabIndex = 1;
            this.targetBox.TargetSig = RennoRio.Sig._SigEnum._none;
            this.targetBox.TextChanged += new System.EventHandler(this.m_txtChampCompte_TextChanged);
            // 
            // cPanel2
            // 
            this.cPanel2.Controls.Add(this.buttonCancel);
            this.cPanel2.Controls.Add(this.buttonOK);
            this.cPanel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.cPanel2.Location = new System.Drawing.Point(0, 402);
            this.cPanel2.Name = "cPanel2";
            this.cPanel2.Size = new System.Drawing.Size(633, 44);
            this.cPanel2.TabIndex = 2;
            // 
            // buttonCancel
            // 
            this.buttonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(319, 10);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(77, 24);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = Dialogs2.StringPool.GetString(8831);
            // 
            // buttonOK
            // 
            this.buttonOK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonOK.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.buttonOK.Location = new System.Drawing.Point(236, 10);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(77, 24);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = Dialogs2.StringPool.GetString(8863);
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // dataGridViewXPro1
            // 
            this.dataGridViewXPro1.AutoEnterPressedIgnoredColumns = null;
            this.dataGridViewXPro1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewXPro1.ColumnWhereEnterSimulatesClick = null;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font(Dialogs2.StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewXPro1.DefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewXPro1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewXPro1.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.dataGridViewXPro1.Location = new System.Drawing.Point(0, 46);
            this.dataGridViewXPro1.Name = "dataGridViewXPro1";
            this.dataGridViewXPro1.PrefUserName = null;
            this.dataGridViewXPro1.Size = new System.Drawing.Size(633, 356);
            this.dataGridViewXPro1.TabIndex = 1;
            // 
            // GescomAskExchangeReceive
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(633, 446);
            this.Controls.Add(this.dataGridViewXPro1);
            this.Controls.Add(this.cPanel2);
            this.Controls.Add(this.cPanel1);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GescomAskExchangeReceive";
            this.ShowIcon = false;
            this.Load += new System.EventHandler(this.Form_SigGammeConfigNew_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form_SigGammeConfigNew_KeyDown);
            this.cPanel1.ResumeLayout(false);
            this.cPanel1.PerformLayout();
            this.cPanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewXPro1)).EndInit();
            this.ResumeLayout(false);
        }

    }
}

/*
 * Lets the user tick string columns of a DataTable, one tree row per column, and turns the ticks
 * into a DELETE statement for a target table. On Load it builds one batched query of distinct
 * non-empty DOSSIER values for each recognized column found in the source table. It runs the batch
 * once and records in columnIndexes which result table belongs to which column. Each tree node
 * hosts a LinkedLookupControl given that table, or null when the column has none. On OK every
 * control appends its clause to selectionText, which is then wrapped in a DELETE limited to
 * BASETABLENAME='DOSSIER' and, when relatId is set, to that RELATID; the caller reads
 * selectionText after an OK result.
 */
namespace Dialogs2
{
    internal class ColumnPickerDialog : RennoRio._BaseClasses.BaseForm2007
    {

        /// <summary>
        /// Its columns become the tree rows; only columns of type string are shown.
        /// </summary>
        private System.Data.DataTable sourceTable;
        /// <summary>
        /// Upper-cased in the constructor; only the value "PATH" changes anything, by keeping the
        /// PATH column in the tree.
        /// </summary>
        private string columnMode;
        private string targetTable;
        /// <summary>
        /// When null, the DELETE has no RELATID condition; otherwise it is placed into the SQL text
        /// unchanged.
        /// </summary>
        private string relatId;

        /// <summary>
        /// Built by OkButton_Click and null until then; after an OK result it holds the complete
        /// DELETE statement.
        /// </summary>
        internal System.Text.StringBuilder selectionText;
        /// <summary>
        /// Maps a column name to the position of its SELECT in the batch, which is also the index
        /// of its result table in lookupData; e.g. with only DIRECTSERVICE and DOSSIER2 present
        /// they map to 0 and 1.
        /// </summary>
        internal System.Collections.Generic.Dictionary<string, int> columnIndexes;
        /// <summary>
        /// Stays null when no recognized column is present, because the batch is then never run.
        /// </summary>
        internal System.Data.DataSet lookupData;

        public ColumnPickerDialog(System.Data.DataTable table, string mode, string targetTableName, string relatIdValue)
        {
            sourceTable = table;
            // ToUpper is called on mode directly, so a null mode throws here.
            columnMode = mode.ToUpper();
            targetTable = targetTableName;
            relatId = relatIdValue;
            InitializeComponent();
            // Set after InitializeComponent so these localized labels replace the designer text.
            onlyRadioButton.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue,
                "Seules les colonnes que j'ai cochées",
                "Just the flags that i checked",
                "Sólo las columnas que he verificado");
            excludeRadioButton.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue,
                "Tout sauf les colonnes que j'ai cochées",
                "All but the flags that i checked",
                "Todas excepto las columnas que he verificado");
        }

        #region Evenements Form ...............................................................


        private void ColumnPickerDialog_Load(object sender, System.EventArgs e)
        {
            // Chargement de la feuille
            questionPictureBox.Image = RennoRio._Divers.GetSystemImageQuestion();
            closeButton.Text = MercatorApi.Api.Iif_langue(RennoRio.Globals.Langue, 1);
            RennoRio._Divers.ChangeForeColor(infoPanel);
            infoPanel.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue,
                "Pour n'utiliser qu'une seule colonne à la fin du chemin, cochez-la et ne cochez aucune des colonnes de ce chemin",
                "To use only a single column at the end of the path, check it and cross none of the columns of this path",
                "Para utilizar una sola columna al final del camino, comprobarlo y no comprobar ninguna de las columnas de esa ruta");
            // The panels take the form's colour, as the tree does at the end of Load.
            headerPanel.BackColor = this.BackColor;
            bottomPanel.BackColor = this.BackColor;
            //
            // Construction de la requête
            columnIndexes = new System.Collections.Generic.Dictionary<string, int>();
            System.Text.StringBuilder queryBuilder = new System.Text.StringBuilder();
            //
            if (sourceTable.Columns.Contains("DIRECTDIVISION"))
            {
                // Each SELECT goes on its own line of a single batch; it must be appended in the
                // same step as its Count-based index, or the result tables and indexes fall out of
                // step.
                queryBuilder.AppendLine("SELECT DISTINCT DIRECTDIVISION FROM DOSSIER WHERE DIRECTDIVISION IS NOT NULL AND DIRECTDIVISION != '' ORDER BY DIRECTDIVISION");
                columnIndexes.Add("DIRECTDIVISION", columnIndexes.Count);
            }
            //
            if (sourceTable.Columns.Contains("DIRECTSERVICE"))
            {
                queryBuilder.AppendLine("SELECT DISTINCT DIRECTSERVICE FROM DOSSIER WHERE DIRECTSERVICE  IS NOT NULL AND DIRECTSERVICE != '' ORDER BY DIRECTSERVICE");
                columnIndexes.Add("DIRECTSERVICE", columnIndexes.Count);
            }
            //
            if (sourceTable.Columns.Contains("DOSDIVISION"))
            {
                queryBuilder.AppendLine("SELECT DISTINCT DOSDIVISION FROM DOSSIER WHERE DOSDIVISION IS NOT NULL AND DOSDIVISION != '' ORDER BY DOSDIVISION");
                columnIndexes.Add("DOSDIVISION", columnIndexes.Count);
            }
            //
            if (sourceTable.Columns.Contains("DOSSERVICE"))
            {
                queryBuilder.AppendLine("SELECT DISTINCT DOSSERVICE FROM DOSSIER WHERE DOSSERVICE  IS NOT NULL AND DOSSERVICE != '' ORDER BY DOSSERVICE");
                columnIndexes.Add("DOSSERVICE", columnIndexes.Count);
            }
            //
            for (int index = 1; index <= 9; index++)
            {
                string suffix = index.ToString();
                //
                if (sourceTable.Columns.Contains("DIRECTORY" + suffix))
                {
                    queryBuilder.AppendLine("SELECT DISTINCT DIRECTORY" + suffix + " FROM DOSSIER WHERE DIRECTORY" + suffix + "  IS NOT NULL AND DIRECTORY" + suffix + " != '' ORDER BY DIRECTORY" + suffix);
                    columnIndexes.Add("DIRECTORY" + suffix, columnIndexes.Count);
                }
                //
                if (sourceTable.Columns.Contains("DOSSIER" + suffix))
                {
                    queryBuilder.AppendLine("SELECT DISTINCT DOSSIER" + suffix + " FROM DOSSIER WHERE DOSSIER" + suffix + " IS NOT NULL AND DOSSIER" + suffix + " != '' ORDER BY DOSSIER" + suffix);
                    columnIndexes.Add("DOSSIER" + suffix, columnIndexes.Count);
                }
            }
            //
            // Exécution de la requête
            if (queryBuilder.Length != 0)
            {
                //
                lookupData = MercatorApi.Api.Zselect(RennoRio.Globals.RepDataValue, queryBuilder.ToString());
                // If the query fails the tree is left empty and OK stays disabled; Shown checks
                // that flag before it touches the first node.
                if (lookupData == null)
                {
                    okButton.Enabled = false;
                    return;
                }
                else
                {
                    MercatorApi.Api.TrimEndDataSet(lookupData);
                }
                //
            }
            //
            // Remplissage
            columnTree.BeginUpdate();
            columnTree.AllowDrop = false;
            //
            foreach (System.Data.DataColumn column in sourceTable.Columns)
            {
                //
                if (column.DataType != typeof(string))
                {
                    continue;
                }
                //
                if (columnMode != "PATH")
                {
                    // PATH appears only when the dialog was opened in PATH mode.
                    if (column.ColumnName == "PATH")
                    {
                        continue;
                    }
                }
                //
                // Colonnes initiales peu utiles
                if (column.ColumnName == "FILEID")
                {
                    continue;
                }
                //
                if (column.ColumnName == "ENTETE_TEXTE")
                {
                    continue;
                }
                //
                // Initialisation du node
                DevComponents.AdvTree.Node node = new DevComponents.AdvTree.Node();
                //
                // Initialisation de l'hosted control
                System.Data.DataTable lookupTable = null;
                if (columnIndexes.ContainsKey(column.ColumnName))
                {
                    // lookupData cannot be null here: columnIndexes has entries only when the
                    // batch was run, and a null result returns before this loop.
                    lookupTable = lookupData.Tables[columnIndexes[column.ColumnName]];
                }
                // A column with no batch entry gets a null lookup table.
                node.HostedControl = new LinkedLookupControl(columnTree, column.ColumnName, lookupTable);
                //
                // Ajout du node
                columnTree.Nodes.Add(node);
            }
            //
            columnTree.BackColor = this.BackColor;
            columnTree.BackgroundStyle.BorderColor = this.BackColor;
            columnTree.EndUpdate();
        }


        private void ColumnPickerDialog_Shown(object sender, System.EventArgs e)
        {
            // S'affiche
            if (okButton.Enabled)
            {
                // Relies on the tree holding at least one node, each hosting a
                // LinkedLookupControl.
                LinkedLookupControl firstControl = (LinkedLookupControl)columnTree.Nodes[0].HostedControl;
                firstControl.FocusSearch();
            }
        }


        private void OkButton_Click(object sender, System.EventArgs e)
        {
            // A new builder on every click, so a second OK after declining the confirmation starts
            // from empty.
            selectionText = new System.Text.StringBuilder();
            //
            foreach (DevComponents.AdvTree.Node node in columnTree.Nodes)
            {
                LinkedLookupControl lookupControl = (LinkedLookupControl)node.HostedControl;
                // The prefix is "" when "only" is chosen and "NOT " when excluding; how clauses
                // are joined is left to each control.
                lookupControl.AppendFilterClause(selectionText, onlyRadioButton.Checked ? "" : "NOT ");
            }
            //
            if (selectionText.Length == 0)
            {
                //
                if (!RennoRio.Dialogs.AnswerYesNo(
                    RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue,
                            "Aucune colonne ne semble avoir été choisie, voulez-vous vraiment fermer ?",
                            "No column seems to have been chosen, do you really want to close ?",
                            "Ninguna columna no parece haber sido elegido, que realmente quieren cerrar?") + "\r" +
                    RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue,
                            "(Les données saisies précédemment seront perdues)",
                            "(The previous data entered will be lost)",
                            "(Nueva datos que se introdujeron anteriormente se pierden)"))
                         )
                {
                    // Answering no keeps the dialog open with no result set.
                    return;
                }
                //
                if (relatId == null)
                {
                    // Nothing was ticked and the user confirmed, so the statement removes every
                    // DOSSIER row of the target table, limited to the RELATID when one was given.
                    selectionText.Insert(0, "DELETE FROM " + targetTable + " WHERE (BASETABLENAME='DOSSIER')");
                }
                else
                {
                    selectionText.Insert(0, string.Format("DELETE FROM {0} WHERE (BASETABLENAME='DOSSIER' AND RELATID={1})", targetTable, relatId));
                }
            }
            else
            {
                //
                if (relatId == null)
                {
                    // The two open parentheses are closed by the "))" appended below, e.g. "DELETE
                    // FROM T WHERE (BASETABLENAME='DOSSIER' AND (" + clauses + "))".
                    selectionText.Insert(0, "DELETE FROM " + targetTable + " WHERE (BASETABLENAME='DOSSIER' AND (");
                }
                else
                {
                    selectionText.Insert(0, string.Format("DELETE FROM {0} WHERE (BASETABLENAME='DOSSIER' AND RELATID={1} AND (", targetTable, relatId));
                }
                // After this the form's DialogResult is set to OK, which closes the dialog for the
                // caller.
                selectionText.Append("))");
            }
            //
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        #endregion


        #region Clear components

        /// <summary>
        /// Disposes the designer container when disposing is true, then lets the base form release
        /// its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion


        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout: closeButton carries DialogResult.Cancel and is the CancelButton, so
        /// Escape closes without a result, while okButton has no DialogResult and relies on
        /// OkButton_Click to set one.
        /// </summary>
        private void InitializeComponent()
        {
            this.headerPanel = new System.Windows.Forms.Panel();
            this.infoPanel = new DevComponents.DotNetBar.PanelEx();
            this.questionPictureBox = new System.Windows.Forms.PictureBox();
            this.bottomPanel = new System.Windows.Forms.Panel();
            this.excludeRadioButton = new System.Windows.Forms.RadioButton();
            this.onlyRadioButton = new System.Windows.Forms.RadioButton();
            this.closeButton = new DevComponents.DotNetBar.ButtonX();
            this.okButton = new DevComponents.DotNetBar.ButtonX();
            this.columnTree = new DevComponents.AdvTree.AdvTree();
            this.nodeConnector = new DevComponents.AdvTree.NodeConnector();
            this.nodeStyle = new DevComponents.DotNetBar.ElementStyle();
            this.headerPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.questionPictureBox)).BeginInit();
            this.bottomPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.columnTree)).BeginInit();
            this.SuspendLayout();
            //
            // headerPanel
            //
            this.headerPanel.Controls.Add(this.infoPanel);
            this.headerPanel.Controls.Add(this.questionPictureBox);
            this.headerPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.headerPanel.Location = new System.Drawing.Point(0, 0);
            this.headerPanel.Name = "headerPanel";
            this.headerPanel.Size = new System.Drawing.Size(483, 62);
            this.headerPanel.TabIndex = 0;
            //
            // infoPanel
            //
            this.infoPanel.AntiAlias = false;
            this.infoPanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.infoPanel.Location = new System.Drawing.Point(55, 19);
            this.infoPanel.Name = "infoPanel";
            this.infoPanel.Size = new System.Drawing.Size(404, 36);
            this.infoPanel.Style.Border = DevComponents.DotNetBar.eBorderType.None;
            this.infoPanel.Style.BorderWidth = 0;
            this.infoPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.infoPanel.Style.GradientAngle = 90;
            this.infoPanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
            this.infoPanel.Style.WordWrap = true;
            this.infoPanel.TabIndex = 0;
            //
            // questionPictureBox
            //
            this.questionPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.questionPictureBox.Location = new System.Drawing.Point(12, 12);
            this.questionPictureBox.Name = "questionPictureBox";
            this.questionPictureBox.Size = new System.Drawing.Size(32, 32);
            this.questionPictureBox.TabIndex = 7;
            this.questionPictureBox.TabStop = false;
            //
            // bottomPanel
            //
            this.bottomPanel.Controls.Add(this.excludeRadioButton);
            this.bottomPanel.Controls.Add(this.onlyRadioButton);
            this.bottomPanel.Controls.Add(this.closeButton);
            this.bottomPanel.Controls.Add(this.okButton);
            this.bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bottomPanel.Location = new System.Drawing.Point(0, 332);
            this.bottomPanel.Name = "bottomPanel";
            this.bottomPanel.Size = new System.Drawing.Size(483, 48);
            this.bottomPanel.TabIndex = 2;
            //
            // excludeRadioButton
            //
            this.excludeRadioButton.AutoSize = true;
            this.excludeRadioButton.Location = new System.Drawing.Point(64, 15);
            this.excludeRadioButton.Name = "excludeRadioButton";
            this.excludeRadioButton.Size = new System.Drawing.Size(41, 17);
            this.excludeRadioButton.TabIndex = 1;
            this.excludeRadioButton.Text = "Todas excepto las columnas que he verificado";
            this.excludeRadioButton.UseVisualStyleBackColor = true;
            //
            // onlyRadioButton
            //
            this.onlyRadioButton.AutoSize = true;
            this.onlyRadioButton.Checked = true;
            this.onlyRadioButton.Location = new System.Drawing.Point(13, 15);
            this.onlyRadioButton.Name = "onlyRadioButton";
            this.onlyRadioButton.Size = new System.Drawing.Size(39, 17);
            this.onlyRadioButton.TabIndex = 0;
            this.onlyRadioButton.TabStop = true;
            this.onlyRadioButton.Text = "Sólo las columnas que he verificado";
            this.onlyRadioButton.UseVisualStyleBackColor = true;
            //
            // closeButton
            //
            this.closeButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.closeButton.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.closeButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.closeButton.Location = new System.Drawing.Point(247, 12);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(77, 24);
            this.closeButton.TabIndex = 3;
            this.closeButton.Text = "&Fermer";
            //
            // okButton
            //
            this.okButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.okButton.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.okButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.okButton.Location = new System.Drawing.Point(164, 12);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(77, 24);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "&Apercu";
            this.okButton.Click += new System.EventHandler(this.OkButton_Click);
            //
            // columnTree
            //
            this.columnTree.AccessibleRole = System.Windows.Forms.AccessibleRole.Outline;
            this.columnTree.AllowDrop = true;
            this.columnTree.BackColor = System.Drawing.SystemColors.Window;
            this.columnTree.BackgroundStyle.Class = "TreeBorderKey";
            this.columnTree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.columnTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.columnTree.LicenseKey = "YOUR-LICENSE-KEY";
            this.columnTree.Location = new System.Drawing.Point(0, 62);
            this.columnTree.Name = "columnTree";
            this.columnTree.NodesConnector = this.nodeConnector;
            this.columnTree.NodeStyle = this.nodeStyle;
            this.columnTree.PathSeparator = ";";
            this.columnTree.Size = new System.Drawing.Size(483, 270);
            this.columnTree.Styles.Add(this.nodeStyle);
            this.columnTree.TabIndex = 1;
            this.columnTree.Text = "columnTree";
            //
            // nodeConnector
            //
            this.nodeConnector.LineColor = System.Drawing.SystemColors.ControlText;
            //
            // nodeStyle
            //
            this.nodeStyle.Class = "";
            this.nodeStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.nodeStyle.Name = "nodeStyle";
            this.nodeStyle.TextColor = System.Drawing.SystemColors.ControlText;
            //
            // ColumnPickerDialog
            //
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.closeButton;
            this.ClientSize = new System.Drawing.Size(483, 380);
            this.Controls.Add(this.columnTree);
            this.Controls.Add(this.bottomPanel);
            this.Controls.Add(this.headerPanel);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ColumnPickerDialog";
            this.ShowIcon = false;
            this.Load += new System.EventHandler(this.ColumnPickerDialog_Load);
            this.Shown += new System.EventHandler(this.ColumnPickerDialog_Shown);
            this.headerPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.questionPictureBox)).EndInit();
            this.bottomPanel.ResumeLayout(false);
            this.bottomPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.columnTree)).EndInit();
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel headerPanel;
        private System.Windows.Forms.Panel bottomPanel;
        private DevComponents.DotNetBar.PanelEx infoPanel;
        private System.Windows.Forms.PictureBox questionPictureBox;
        private DevComponents.DotNetBar.ButtonX closeButton;
        private DevComponents.DotNetBar.ButtonX okButton;
        private System.Windows.Forms.RadioButton excludeRadioButton;
        /// <summary>
        /// Checked by default, so unless the user switches to the other option the clause prefix is
        /// "".
        /// </summary>
        private System.Windows.Forms.RadioButton onlyRadioButton;
        /// <summary>
        /// Filled in Load; Shown and OkButton_Click cast each node's HostedControl to
        /// LinkedLookupControl, so every node added must carry one.
        /// </summary>
        private DevComponents.AdvTree.AdvTree columnTree;
        private DevComponents.AdvTree.NodeConnector nodeConnector;
        private DevComponents.DotNetBar.ElementStyle nodeStyle;

        #endregion

    }
}

/*
 * Lets the user edit the default lot quantity for stock transfer documents, stored in column
 * DEF_LOT_Q_TRSF of table ZPARAM. The constructor loads the current value through Get_LOT_Q_TRSF
 * and only then starts tracking edits. The OK button writes the value back with a parameterized
 * update and marks the save as done. Closing asks for confirmation only while unsaved edits
 * remain. An optional customizer object, created by reflection, gets hooks at load, at close and
 * just before the update runs.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using MercatorApi;

namespace RennoRio.Forms.Param
{
    public class ParamLotsFormulasForm : _BaseClasses.BaseForm, Interfaces.IExternalForm
    {
        
        #region "Variables et propriétés module"

        /// <summary>
        /// Set only after the update has run, so _TestFormModification reports no pending changes
        /// and closing does not prompt.
        /// </summary>
        private bool _UpdateSuccess = false;

        private System.ComponentModel.IContainer components;

        internal BoutonsPro.BleuPro Bleu_Bottom_Panel;
        internal BoutonsPro.ButtonXPro Button_OK;
        internal BoutonsPro.ButtonXPro Button_Cancel;
        #endregion
        internal GridPro.DataGridViewXPro THE_GRID;
        private System.Windows.Forms.GroupBox groupBox1;
        private DevComponents.DotNetBar.Controls.TextBoxX TextBox_LOT_Q_TRSF;

        /// <summary>
        /// Becomes true on the first text change made after the constructor has attached the
        /// handler.
        /// </summary>
        private bool _IsDataModified = false;

        /// <summary>
        /// Built once per form instance and may be null. Load, Form_Closed and Button_OK_Click each
        /// test it against a different customizer interface before calling it.
        /// </summary>
        private object _Customizer = _Divers.InstanciateObjectWithReflection(Dialogs2.StringPool.GetString(704897), Dialogs2.StringPool.GetString(704908));

        #region "Initialisation composant, variables, load, resize, close et dispose"

        public ParamLotsFormulasForm()
        {
            InitializeComponent();
            if (!Globals.DesignModeFlag)
            {
                this.MinimumSize = new System.Drawing.Size(433, 410);
                this.TouchControls.Add(this.groupBox1);
            }
            this.Text = _Divers.Iif_langue(Globals.Langue, "Lots Vracs", "Bulk Lots", "Lotes Granel");
            this.groupBox1.Text = _Divers.Iif_langue(Globals.Langue, "&Quantité du lot par défaut", "&Default lot quantity", "&Cantidad de elc lote predeterminado") + "\r\n" + _Divers.Iif_langue(Globals.Langue, "sur le document de transfert de stock", "on the stock transfer document", "en el documento de traslado de stocks");
            // The text is filled before TextChanged is hooked on the next line, so loading the
            // stored value does not count as an edit.
            this.TextBox_LOT_Q_TRSF.Text = Get_LOT_Q_TRSF();
            this.TextBox_LOT_Q_TRSF.TextChanged += this.TextBox_LOT_Q_TRSF_TextChanged;
            this.groupBox1.BackColor = this.BackColor;
        }

        void TextBox_LOT_Q_TRSF_TextChanged(object sender, EventArgs e)
        {
            this._IsDataModified = true;
        }

        /// <summary>
        /// Evènement redimensionnement de la fenêtre
        /// </summary>
        private void ParamLotsFormulasForm_Resize(object sender, EventArgs e)
        {
            // Buttons keep a fixed distance from the right edge. For example, at width 433 Cancel
            // sits at 148 and OK at 280.
            this.Button_Cancel.Left = this.Width - 285;
            this.Button_OK.Left = this.Width - 153;
        }

        /// <summary>
        /// Détermine si la fenêtre est modifiée
        /// </summary>
        private bool _TestFormModification()
        {
            // A finished save or a disabled OK button means there is nothing left to confirm.
            if (this._UpdateSuccess || !this.Button_OK.Enabled)
            {
                return false;
            }
            return this._IsDataModified;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParamLotsFormulasForm));
            this.Bleu_Bottom_Panel = new BoutonsPro.BleuPro();
            this.Button_OK = new BoutonsPro.ButtonXPro();
            this.Button_Cancel = new BoutonsPro.ButtonXPro();
            this.THE_GRID = new GridPro.DataGridViewXPro(this.components);
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.TextBox_LOT_Q_TRSF = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.Bleu_Bottom_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.THE_GRID)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // Bleu_Bottom_Panel
            // 
            this.Bleu_Bottom_Panel.Controls.Add(this.Button_OK);
            this.Bleu_Bottom_Panel.Controls.Add(this.Button_Cancel);
            this.Bleu_Bottom_Panel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.Bleu_Bottom_Panel.Location = new System.Drawing.Point(0, 316);
            this.Bleu_Bottom_Panel.MaximumSize = new System.Drawing.Size(0, 0);
            this.Bleu_Bottom_Panel.MinimumSize = new System.Drawing.Size(0, 0);
            this.Bleu_Bottom_Panel.Name = Dialogs2.StringPool.GetString(352758);
            this.Bleu_Bottom_Panel.PrefUserName = null;
            this.Bleu_Bottom_Panel.Size = new System.Drawing.Size(417, 58);
            this.Bleu_Bottom_Panel.TabIndex = 2;
            // 
            // Button_OK
            // 
            this.Button_OK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.Button_OK.Font = new System.Drawing.Font(Dialogs2.StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button_OK.Image = Dialogs2.Resources2.saveclose32;
            this.Button_OK.Location = new System.Drawing.Point(278, 5);
            this.Button_OK.Name = Dialogs2.StringPool.GetString(352775);
            this.Button_OK.Size = new System.Drawing.Size(120, 48);
            this.Button_OK.SubItemsExpandWidth = 16;
            this.Button_OK.TabIndex = 4;
            this.Button_OK.Text = Dialogs2.StringPool.GetString(352808);
            this.Button_OK.TextE = Dialogs2.StringPool.GetString(352831);
            this.Button_OK.TextN = Dialogs2.StringPool.GetString(352840);
            this.Button_OK.Click += new System.EventHandler(this.Button_OK_Click);
            // 
            // Button_Cancel
            // 
            this.Button_Cancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.Button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Button_Cancel.Font = new System.Drawing.Font(Dialogs2.StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button_Cancel.Image = Dialogs2.Resources2.cancelclose32;
            this.Button_Cancel.Location = new System.Drawing.Point(144, 5);
            this.Button_Cancel.Name = Dialogs2.StringPool.GetString(352855);
            this.Button_Cancel.Size = new System.Drawing.Size(120, 48);
            this.Button_Cancel.SubItemsExpandWidth = 16;
            this.Button_Cancel.TabIndex = 3;
            this.Button_Cancel.Text = Dialogs2.StringPool.GetString(8831);
            this.Button_Cancel.TextE = Dialogs2.StringPool.GetString(22144);
            this.Button_Cancel.TextN = Dialogs2.StringPool.GetString(352888);
            this.Button_Cancel.Click += new System.EventHandler(this.Button_Cancel_Click);
            // 
            // THE_GRID
            // 
            this.THE_GRID.AllowFilter = false;
            this.THE_GRID.AllowUserToAddRows = false;
            this.THE_GRID.AllowUserToDeleteRows = false;
            this.THE_GRID.AllowUserToOrderColumns = true;
            this.THE_GRID.AutoEnterPressedIgnoredColumns = null;
            this.THE_GRID.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font(Dialogs2.StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.THE_GRID.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.THE_GRID.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.THE_GRID.ColumnWhereEnterSimulatesClick = null;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font(Dialogs2.StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.THE_GRID.DefaultCellStyle = dataGridViewCellStyle2;
            this.THE_GRID.Dock = System.Windows.Forms.DockStyle.Fill;
            this.THE_GRID.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.THE_GRID.Location = new System.Drawing.Point(0, 0);
            this.THE_GRID.MultiSelect = false;
            this.THE_GRID.Name = Dialogs2.StringPool.GetString(318929);
            this.THE_GRID.PrefUserName = null;
            this.THE_GRID.Size = new System.Drawing.Size(417, 316);
            this.THE_GRID.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.TextBox_LOT_Q_TRSF);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = Dialogs2.StringPool.GetString(577955);
            this.groupBox1.Size = new System.Drawing.Size(393, 288);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = Dialogs2.StringPool.GetString(577955);
            // 
            // TextBox_LOT_Q_TRSF
            // 
            this.TextBox_LOT_Q_TRSF.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TextBox_LOT_Q_TRSF.Border.Class = Dialogs2.StringPool.GetString(9106);
            this.TextBox_LOT_Q_TRSF.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TextBox_LOT_Q_TRSF.Location = new System.Drawing.Point(27, 36);
            this.TextBox_LOT_Q_TRSF.Multiline = true;
            this.TextBox_LOT_Q_TRSF.Name = Dialogs2.StringPool.GetString(1500506);
            this.TextBox_LOT_Q_TRSF.Size = new System.Drawing.Size(336, 221);
            this.TextBox_LOT_Q_TRSF.TabIndex = 0;
            // 
            // ParamLotsFormulasForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(417, 374);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.THE_GRID);
            this.Controls.Add(this.Bleu_Bottom_Panel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject(Dialogs2.StringPool.GetString(9451))));
            this.Name = Dialogs2.StringPool.GetString(1500535);
            this.Text = "Lotes Granel";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.From_closing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form_Closed);
            this.Load += new System.EventHandler(this.ParamLotsFormulasForm_Load);
            this.Resize += new System.EventHandler(this.ParamLotsFormulasForm_Resize);
            this.Bleu_Bottom_Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.THE_GRID)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
        #region "Clic des boutons Ok et Cancel"

        private void Button_Cancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void Button_OK_Click(object sender, EventArgs e)
        {
            // With no edits, the form closes without touching the database.
            if (!_TestFormModification())
            {
                this.Close();
                return;
            }

            string sql = "update ZPARAM set DEF_LOT_Q_TRSF=@LotValue";
            using (SqlCommand cmd = new SqlCommand(sql))
            {
                // The raw text is sent as the parameter value with no conversion or validation.
                SqlParameter sqlLotValueParameter = cmd.Parameters.Add(new SqlParameter("LotValue", this.TextBox_LOT_Q_TRSF.Text));
                if (this._Customizer != null && this._Customizer is ICustomizers.ISqlCommandUpdater)
                {
                    var customizer = (ICustomizers.ISqlCommandUpdater)this._Customizer;
                    // The customizer receives the command before it runs and may change it.
                    customizer.SqlCommandUpdate(cmd, this);
                }
                // If the exec fails, the form stays open and _UpdateSuccess stays false, so a
                // later close still asks for confirmation.
                if (!Api.SqlExec(Globals.RepData, cmd))
                    return;                
            }

            // This flag is set before Close so that From_closing sees no pending change.
            this._UpdateSuccess = true;
            this.Close();
        }

        // Se produit lorsque la fenêtre demande confirmation avant de se fermer.
        private void From_closing(object sender, FormClosingEventArgs e)
        {
            // This also runs for Cancel and the window close box. Answering No keeps the form
            // open.
            if (_TestFormModification())
            {
                if (!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8)))
                {
                    e.Cancel = true;
                }
            }
        }
        #endregion

        private void ParamLotsFormulasForm_Load(object sender, EventArgs e)
        {
            if (this._Customizer != null && this._Customizer is ICustomizers.IFormLoadCustomizer)
            {
                var formLoadCustomizer = (ICustomizers.IFormLoadCustomizer)this._Customizer;
                formLoadCustomizer.FormLoadCustomize(this);
            }
        }

        private void Form_Closed(object sender, FormClosedEventArgs e)
        {
            if (this._Customizer != null && this._Customizer is ICustomizers.IFormClosedCustomizer)
            {
                var formClosedCustomizer = (ICustomizers.IFormClosedCustomizer)this._Customizer;
                formClosedCustomizer.FormClosedCustomize(this);
            }
        }

        public static string Get_LOT_Q_TRSF()
        {
            DataSet ds = Api.Zselect(Globals.RepData, "Select DEF_LOT_Q_TRSF from ZPARAM");
            if (ds is null)
                return "";
            string result;
            // An empty table with a tunnel present takes the evaluated expression. Exactly one row
            // gives the trimmed column value. Several rows, or no rows without a tunnel, give an
            // empty string.
            if (ds.Tables[0].Rows.Count == 0 && Globals.TunnelInstance != null)
                result = Globals.TunnelInstance.EvalString("return ZFormat:TABLE_NAME_BRUT:PARAM_LOTS_FORMULAS_FORM:FAKE_LOT_Q_TRSF;");
            else if (ds.Tables[0].Rows.Count == 1)
                result = ds.Tables[0].Rows[0]["DEF_LOT_Q_TRSF"].ToString().Trim();
            else
                result = "";
            return result;
        }

        /// <summary>
        /// This routes the interface call through Form.Close, so the closing confirmation still
        /// applies.
        /// </summary>
        void Interfaces.IExternalForm.Close()
        {
            this.Close();
        }

        string Interfaces.IExternalForm.Name
        {
            get
            {
                return this.Name;
            }
            set
            {
                this.Name = value;
            }
        }
    }
}

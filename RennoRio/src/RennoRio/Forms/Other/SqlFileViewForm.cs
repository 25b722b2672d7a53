/*
 * Hosts an SQL file view for one of five script roots, with a caption and base path derived from
 * that root, plus a bottom panel holding Cancel and Save-and-close buttons. On load it opens a
 * database connection and runs a query keyed by the session id and the root name to decide whether
 * the form is read-only. No connection, or a null query result, also makes it read-only. Closing
 * asks for confirmation when content was modified and not yet written. When the form was editable,
 * FormClosed runs a second command with the same two parameters. The flag _ok is set only after a
 * successful write, so the closing prompt is skipped for saves made from the button or from
 * ConfirmClose.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio.BoutonsPro;
using RennoRio.Interfaces;

namespace RennoRio.Forms.Other
{
    public class SqlFileViewForm : BaseForm, IExternalForm
    {
        private bool _ok;
        private Api.SqlFilePathRoots _root;
        private bool _readonly;

        #region constructor for SQL file view

        /// <summary>
        /// Enum.Parse matches the string against the enum member names and throws ArgumentException
        /// when no member matches, before any form setup runs.
        /// </summary>
        public SqlFileViewForm(string root) : this((Api.SqlFilePathRoots)Enum.Parse(typeof(Api.SqlFilePathRoots), root)) { }

        public SqlFileViewForm(Api.SqlFilePathRoots root) : base(StringTable.StringPool.GetString(1380348) + root)
        {
            _root = root;
            InitializeComponent();

            // Touch registration of the content panel is skipped in design mode.
            if (!Globals.DesignMode)
            {
                TouchControls.Add(sqlFileView1.ContentPanel);
            }

            // Places the buttons once for the initial width, since no Resize event has fired yet.
            sqlFileView1_Resize(null, null);

            Text = _Divers.Iif_langue(Globals.Langue,
                                      StringTable.StringPool.GetString(1380404),
                                      StringTable.StringPool.GetString(1380423),
                                      StringTable.StringPool.GetString(1380379));
            // Each supported root appends its own suffix to the caption; any other enum value
            // throws, so only these five roots can build a form.
            if (root == Api.SqlFilePathRoots.I_CONFIG)
            {
                Text += StringTable.StringPool.GetString(9625) + _Divers.Iif_langue(Globals.Langue,
                                                    StringTable.StringPool.GetString(24570), StringTable.StringPool.GetString(24579), StringTable.StringPool.GetString(24590));
            }
            else if (root == Api.SqlFilePathRoots.I_DELETE)
            {
                Text += StringTable.StringPool.GetString(9625) + _Divers.Iif_langue(Globals.Langue,
                                                    StringTable.StringPool.GetString(24628), StringTable.StringPool.GetString(24628), StringTable.StringPool.GetString(24637));
            }
            else if (root == Api.SqlFilePathRoots.I_VIEWS)
            {
                Text += StringTable.StringPool.GetString(9625) + _Divers.Iif_langue(Globals.Langue,
                                                    StringTable.StringPool.GetString(24671), StringTable.StringPool.GetString(24684), StringTable.StringPool.GetString(24699));
            }
            else if (root == Api.SqlFilePathRoots.I_UPDATES)
            {
                Text += StringTable.StringPool.GetString(1380450);
            }
            else if (root == Api.SqlFilePathRoots.I_UPGRADES)
            {
                Text += StringTable.StringPool.GetString(1380477);
            }
            else
            {
                throw new ApplicationException(StringTable.StringPool.GetString(1380510) + root + StringTable.StringPool.GetString(1380529));
            }

            // The root name sits between two pooled strings; this replaces the empty BasePath set
            // by the designer.
            sqlFileView1.BasePath = StringTable.StringPool.GetString(24846) + root + StringTable.StringPool.GetString(24849);
            
            // For I_UPDATES the view's action button is hidden; the other roots keep it.
            if (root == Api.SqlFilePathRoots.I_UPDATES)
                sqlFileView1.ActionButton.Visible = false;

        }

        #endregion




        #region events
        private void SqlFileViewForm_Load(object sender, EventArgs e)
        {
            sqlFileView1.ContentPanel.BackColor = Globals.FormBackColorValue;

            if (Globals.StyleName == StringTable.StringPool.GetString(5658) || Globals.StyleName == StringTable.StringPool.GetString(5669))
                DrawLineBelowCaption = true;

            // A null Connection means no database is reachable, and editing is then refused rather
            // than attempted.
            using (var db = new MercatorSqlConnection(Globals.RepDataValue, true))
            {
                if (db.Connection == null)
                {
                    _readonly = true;
                }
                else
                {
                    var query = StringTable.StringPool.GetString(1379904);
                    using (var tr = db.Connection.BeginTransaction())
                    {
                        using (var sqlCommand = new SqlCommand(query, db.Connection, tr))
                        {
                            // Parameters are the session id and the uppercased root name behind a
                            // pooled prefix, sent as Char.
                            var ds = Api.Zselect(db.Connection, sqlCommand,
                                                 new MercatorSqlParam(StringTable.StringPool.GetString(26502),
                                                                      Globals.SpIdValue),
                                                 new MercatorSqlParam(StringTable.StringPool.GetString(26489),
                                                                      StringTable.StringPool.GetString(218932) + _root.ToString().ToUpper(),
                                                                      SqlDbType.Char));

                            // A null dataset rolls back the transaction and falls back to
                            // read-only.
                            if (ds == null)
                            {
                                Api.SafeRollback(tr);
                                _readonly = true;
                            }
                            else
                            {
                                // Reads the flag from the first row of the first table, so the
                                // query must return at least one row; the commit follows the read.
                                _readonly = Convert.ToBoolean(ds.Tables[0].Rows[0][StringTable.StringPool.GetString(693261)]);
                                Api.SafeCommit(tr);
                            }
                        }
                    }
                }
            }
            // Read-only disables both the Save-and-close button and editing in the view; Cancel
            // stays usable.
            if (_readonly)
            {
                btnSaveClose.Enabled = false;
                sqlFileView1.ReadOnly = true;
            }



        }

        /// <summary>
        /// Positions follow the form width. For example, Width 585 gives Cancel a Left of 300 and
        /// Save a Left of 432: two 120-pixel buttons with a 12-pixel gap.
        /// </summary>
        void sqlFileView1_Resize(object sender, EventArgs e)
        {
            btnCancel.Left = Width - 285;
            btnSaveClose.Left = Width - 153;
        }


        #endregion


        /// <summary>
        /// With _ok false and unsaved edits, answering no to the prompt cancels the close and keeps
        /// the edits on screen.
        /// </summary>
        private void SqlFileViewForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!_ok)
            {
                if (sqlFileView1.IsModified)
                {
                    if (!Dialogs.AnswerYesNo(MercatorApi.Api.Iif_langue(Globals.Langue, 8)))
                    {
                        e.Cancel = true;
                    }
                }
            }
        }

        /// <summary>
        /// Skipped when read-only, so this command runs only for a form whose load query allowed
        /// editing. It reuses the parameter names and values from the load query.
        /// </summary>
        private void SqlFileViewForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (!_readonly)
            {
                using (var sqlCommand = new SqlCommand(StringTable.StringPool.GetString(862232)))
                {
                    sqlCommand.Parameters.AddWithValue(StringTable.StringPool.GetString(26502), Globals.SpIdValue);
                    sqlCommand.Parameters.AddWithValue(StringTable.StringPool.GetString(26489),
                                                       StringTable.StringPool.GetString(218932) + _root.ToString().ToUpper()).SqlDbType = SqlDbType.Char;

                    var e2 = MercatorApi.Api.SqlExec(Globals.RepDataValue, sqlCommand);
                }
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Unmodified content closes without writing. If Write returns false, the form stays open
        /// and _ok stays false.
        /// </summary>
        private void btnSaveClose_Click(object sender, EventArgs e)
        {
            if (!sqlFileView1.IsModified)
            {
                Close();
            }
            else
            {
                if (sqlFileView1.Write())
                {
                    _ok = true;
                    Close();

                }
            }
        }

        /// <summary>
        /// Returns true only when the form was closed. It returns false if the user declines the
        /// prompt or the write fails. Setting _ok before Close keeps FormClosing from asking a
        /// second time.
        /// </summary>
        internal bool ConfirmClose()
        {
            if (!sqlFileView1.IsModified)
            {
                Close();
                return true;
            }

            if (!Dialogs.AnswerYesNo(MercatorApi.Api.Iif_langue(Globals.Langue, 9)))
            {
                return false;
            }
            if (sqlFileView1.Write())
            {
                _ok = true;
                Close();
                return true;
            }

            return false;
        }

        #region basic code


        /// <summary>
        /// Designer container released in Dispose; the controls below are created in
        /// InitializeComponent.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private BleuPro pnlBas;
        private ButtonXPro btnSaveClose;
        private ButtonXPro btnCancel;
        private SqlFileView sqlFileView1;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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

        #region form designer generated part

        /// <summary>
        /// Docks the 58-pixel button panel to the bottom and lets the view fill the rest. The view
        /// starts disabled with an empty base path, and the handlers for Load, FormClosing,
        /// FormClosed and view Resize are attached here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SqlFileViewForm));
            this.pnlBas = new BleuPro();
            this.btnSaveClose = new ButtonXPro();
            this.btnCancel = new ButtonXPro();
            this.sqlFileView1 = new SqlFileView();
            this.pnlBas.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBas
            // 
            this.pnlBas.Controls.Add(this.btnSaveClose);
            this.pnlBas.Controls.Add(this.btnCancel);
            this.pnlBas.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBas.Location = new System.Drawing.Point(0, 431);
            this.pnlBas.MaximumSize = new System.Drawing.Size(0, 0);
            this.pnlBas.MinimumSize = new System.Drawing.Size(0, 0);
            this.pnlBas.Name = "pnlBas";
            this.pnlBas.PrefUserName = null;
            this.pnlBas.Size = new System.Drawing.Size(569, 58);
            this.pnlBas.TabIndex = 1;
            // 
            // btnSaveClose
            // 
            this.btnSaveClose.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnSaveClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSaveClose.Image = StringTable.Resources2.saveclose32;
            this.btnSaveClose.Location = new System.Drawing.Point(167, 5);
            this.btnSaveClose.Name = "btnSaveClose";
            this.btnSaveClose.Size = new System.Drawing.Size(120, 48);
            this.btnSaveClose.SubItemsExpandWidth = 16;
            this.btnSaveClose.TabIndex = 4;
            this.btnSaveClose.Text = StringTable.StringPool.GetString(352808);
            this.btnSaveClose.TextE = StringTable.StringPool.GetString(352831);
            this.btnSaveClose.TextN = StringTable.StringPool.GetString(352840);
            this.btnSaveClose.Click += new System.EventHandler(this.btnSaveClose_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.Image = StringTable.Resources2.cancelclose32;
            this.btnCancel.Location = new System.Drawing.Point(33, 5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(120, 48);
            this.btnCancel.SubItemsExpandWidth = 16;
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = StringTable.StringPool.GetString(8831);
            this.btnCancel.TextE = StringTable.StringPool.GetString(22144);
            this.btnCancel.TextN = StringTable.StringPool.GetString(352888);
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // sqlFileView1
            // 
            this.sqlFileView1.BasePath = "";
            this.sqlFileView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sqlFileView1.Enabled = false;
            this.sqlFileView1.FilesMasks = null;
            this.sqlFileView1.Location = new System.Drawing.Point(0, 0);
            this.sqlFileView1.Name = "sqlFileView1";
            this.sqlFileView1.ReadOnly = false;
            this.sqlFileView1.Size = new System.Drawing.Size(569, 431);
            this.sqlFileView1.TabIndex = 0;
            this.sqlFileView1.Resize += new System.EventHandler(this.sqlFileView1_Resize);
            // 
            // SqlFileViewForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(569, 489);
            this.Controls.Add(this.sqlFileView1);
            this.Controls.Add(this.pnlBas);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = StringTable.StringPool.GetString(1380348);
            this.Text = StringTable.StringPool.GetString(1380379);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SqlFileViewForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SqlFileViewForm_FormClosed);
            this.Load += new System.EventHandler(this.SqlFileViewForm_Load);
            this.pnlBas.ResumeLayout(false);
            this.ResumeLayout(false);
        }


        #region Implementation of IExternalForm

        /// <summary>
        /// Explicit interface members forward to the form's own Close and Name, so callers through
        /// IExternalForm act on this form.
        /// </summary>
        void IExternalForm.Close()
        {
            Close();
        }
        string IExternalForm.Name
        {
            get
            {
                return Name;
            }
            set
            {
                Name = value;
            }
        }
        #endregion
        #endregion


        #endregion

    }
}

/*
 * Edits the resources attached to a project record inside a SigForm. The user picks a resource
 * type in the combo box, and FillSig loads the matching USERPROJ rows into the grid and builds
 * detail and global Gantt views loaded by reflection. The buttons then copy in, remove or clear
 * rows. Removed row keys are collected in idDeleted, while added or edited rows stay in the bound
 * DataTable, so IsModified can report pending work and Write can replay it as deletes, then
 * upserts, inside the caller's transaction. The host drives the cycle: OnAfterRead reloads from
 * the current record, OnBeforeWrite copies the chosen type back into it, Write persists and
 * OnAfterWrite resets the pending state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Dialogs2;
using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio.GridPro;
using RennoRio.ICustomizers;
using RennoRio.Interfaces;
using RennoRio.MovableControls;
using RennoRio.Sig;
using RennoRio.MovableControls.Interfaces;
using _Divers = RennoRio._Divers;

namespace RennoRio.Forms.Sig.SigObjects
{
    /// <summary>
    /// Kept off the designer toolbox; the interfaces let the hosting form place the control, read
    /// and write it, refresh it, save grid preferences and ask whether it holds unsaved changes.
    /// </summary>
    [ToolboxItem(false)]
    public class Resources : UserControl, IMovableControl, IMovableControlReadOnlyReadOnlyOri, IWritableMovableControl, IRefreshContent, IControlWithGridPrefUserSave, IMovableObjectWithIsModified
    {
        /// <summary>
        /// Signatures for the AfterRead, AfterWrite and BeforeWrite events raised by the matching
        /// On methods.
        /// </summary>
        public delegate void AfterReadHandler(object sender, System.EventArgs e);
        public delegate void AfterWriteHandler(object sender, System.EventArgs e);
        public delegate void BeforeWriteHandler(object sender, System.EventArgs e);

        /// <summary>
        /// Container passed to the grid's constructor and disposed in Dispose.
        /// </summary>
        private IContainer components;
        private TabControlClassic tabControlClassic1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private TabPage tabPage3;
        private RennoRio._BaseClasses.LabelX labelX1;
        private ComboBoxExReadOnly comboBoxExReadOnly1;
        private ButtonX btnRefresh;
        private ButtonX btnClear;
        private ButtonX btnDel;
        private ButtonX btnMagic;
        private DataGridViewXPro DataGridViewXPro1;
        /// <summary>
        /// Hidden placeholder; FillSig copies its location, size and anchor onto the detail Gantt,
        /// and torlevikRectangle2 plays the same role for the global one.
        /// </summary>
        private MercatorRectangle torlevikRectangle1;
        private MercatorRectangle torlevikRectangle2;

        private IFormForMovableControls _form;
        /// <summary>
        /// Backing field of AfterDone.
        /// </summary>
        internal bool afterDoneFlag;
        /// <summary>
        /// Detail Gantt shown on tabPage2; it is created by FillSig and removed by ClearGantts, and
        /// stays null while none is shown.
        /// </summary>
        private ITorlevikGantt gantt;
        /// <summary>
        /// Global Gantt shown on tabPage3; FillSig builds it only when the lookup returns five
        /// tables.
        /// </summary>
        private ITorlevikGantt ganttGlobal;
        /// <summary>
        /// TPS keys of rows removed from the grid since the last load or write; Write deletes them,
        /// FillSig clears them and OnAfterWrite replaces the list. Any entry makes IsModified true.
        /// </summary>
        private List<string> idDeleted = new List<string>();
        /// <summary>
        /// DataTable filter expression on DEB_TRAVAIL built by the calendar menu; empty means no
        /// period filter is active.
        /// </summary>
        private string filterResources = "";

        public Resources()
        {
            InitializeComponent();
            // Must follow InitializeComponent because it touches the grid and buttons; until a
            // resource type is loaded, the grid is hidden and every button is disabled.
            SetVisibilityOfAssignedObjects(false);
            BackColor = Globals.FormBackColorValue;
            tabPage1.BackColor = BackColor;
            tabPage2.BackColor = BackColor;
            tabPage3.BackColor = BackColor;

            // Iif_langue picks one of the three texts according to Globals.Langue, overriding the
            // captions set in InitializeComponent.
            tabPage1.Text = _Divers.Iif_langue(Globals.Langue, "Ressources du projet", "Project people", "Projektmitglieder");
            tabPage2.Text = _Divers.Iif_langue(Globals.Langue, "Calendrier détaillé", "Details", "Details");
            tabPage3.Text = _Divers.Iif_langue(Globals.Langue, "Calendrier global", "Global", "Global");
            labelX1.Text = _Divers.Iif_langue(Globals.Langue, "Choisir un département", "Choose a department", "Choose a department");
            btnMagic.Tooltip = _Divers.Iif_langue(Globals.Langue, "Recopier des ressources dans le projet", "Copy resources to project", "Copy resources to project");
            btnDel.Tooltip = _Divers.Iif_langue(Globals.Langue, "Supprimer la ligne courante", "Remove current row", "Remove current row");
            btnClear.Tooltip = _Divers.Iif_langue(Globals.Langue, "Supprimer toutes les ressources", "Remove all resources", "Remove all resources");

            // One item per resource type; the codes ResourcesM, ResourcesR and ResourcesF are what
            // OnBeforeWrite stores in RES_TYPE and what btnMagic_Click compares against.
            List<TorlevikComboItem> items = new List<TorlevikComboItem>();
            items.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "Ressources matérielles", "Material resources", "Material resources"), "ResourcesM"));
            items.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "Ressources humaines", "Human resources", "Human resources"), "ResourcesR"));
            items.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "Ressources prestataires", "Suppliers resources", "Suppliers resources"), "ResourcesF"));
            // Display and value members are set before DataSource so the binding uses them from
            // the start.
            comboBoxExReadOnly1.DisplayMember = "LIBELLE";
            comboBoxExReadOnly1.ValueMember = "@COLID";
            comboBoxExReadOnly1.DataSource = items;

            // Hides the grid's standard filter entry and inserts the date filter item at index 6
            // of the context menu, which needs at least six existing items or Insert throws.
            DataGridViewXPro1.ContextMenuStripGrid.Items["mnuFilter"].Visible = false;
            ToolStripMenuItem menu = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Afficher à une date", "Show at a date", "Afficher à une date"));
            menu.Name = "CalendarFilter";
            menu.Click += mnuCalendarFilter_Click;
            DataGridViewXPro1.ContextMenuStripGrid.Items.Insert(6, menu);
        }

        #region IMovableControl Members

        /// <summary>
        /// Write-once: the first non-null assignment wins and later ones are ignored.
        /// </summary>
        public IFormForMovableControls Form
        {
            get => _form;
            set {
                if (_form == null)
                {
                    _form = value;
                }
            }
        }
        /// <summary>
        /// The explicit interface members below just forward to the inherited Control members.
        /// </summary>
        string IMovableControl.Name {
            get => Name;
            set => Name = value;
        }
        bool IMovableControl.Enabled {
            get => Enabled;
            set => Enabled = value;
        }
        Control IMovableControl.Parent {
            get => Parent;
            set => Parent = value;
        }
        bool IMovableControl.Focus()
        {
            return Focus();
        }

        #endregion

        /// <summary>
        /// Définit si le constructeur met le contrôle en mode utilisateur (true) ou constructeur (false)
        /// </summary>
        public bool UserMode { get; set; }

        /// <summary>
        /// Indique si le constructeur a créé le contrôle
        /// </summary>
        public bool AfterDone
        {
            get => afterDoneFlag;
            set => afterDoneFlag = value;
        }

        /// <summary>
        /// Liste d'expression TorlevikExpression, qui doivent être rafraîchies lorsque
        /// la valeur de la zone de saisie a été modifiée
        /// </summary>
        public List<MovableExpression> ExpressionsToRefresh { get; set; }

        /// <summary>
        /// Indique si le contrôle doit être en lecture seule
        /// </summary>
        [DefaultValue(typeof(bool), "False")]
        public bool ReadOnly {
            // The setter goes through Set_ReadOnly so the grid follows the flag.
            get => Get_ReadOnly();
            set => Set_ReadOnly(value);
        }
        private bool Get_ReadOnly() { return _readOnly; }
        private void Set_ReadOnly(bool value)
        {
            // The grid may be missing while the control is still being built, so only the field is
            // stored then.
            if (DataGridViewXPro1 != null)
            {
                DataGridViewXPro1.ReadOnly = value;
            }
            _readOnly = value;
        }

        /// <summary>
        /// Indique si le contrôle était en lecture seule depuis la fiche
        /// </summary>
        public bool ReadOnlyOri { get; set; }
        /// <summary>
        /// Also read by FillSig, which leaves the type combo disabled when the control is read-only
        /// and no type is set.
        /// </summary>
        private bool _readOnly;

        /// <summary>
        /// Indique le niveau 2 d'habilitation de l'utilisateur
        /// </summary>
        public int Niveau2Ori { get; set; }

        /// <summary>
        /// Indique le département sur lequel l'utilisateur a des droits
        /// </summary>
        public string Dept2Ori { get; set; } = "";

        /// <summary>
        /// Clearing the filter makes every grid row visible again; a non-empty value hides nothing
        /// by itself, because mnuCalendarFilter_Click sets each row's visibility.
        /// </summary>
        private string FilterForResources
        {
            get => filterResources;
            set {
                filterResources = value;
                if (value == "")
                {
                    foreach (DataGridViewRow row in DataGridViewXPro1.Rows)
                    {
                        row.Visible = true;
                    }
                }
            }
        }

        /// <summary>
        /// Exposes the grid to the host, for example to save its layout.
        /// </summary>
        public DataGridViewXPro Grid => DataGridViewXPro1;

        /// <summary>
        /// True only when the global options contain [KEY_MILESTONE] and the SIG has a RES_TYPE
        /// field under its Letter1 prefix; with Letter1 "X" the field must be named "XRES_TYPE".
        /// </summary>
        internal static bool HasLetterField(SigBase sig)
        {
            return Globals.MercatorOptions.IndexOf("[KEY_MILESTONE]") > -1 && sig.FieldList.ContainsKey(sig.Letter1 + "RES_TYPE");
        }

        #region Ecriture du SIG

        #region events

        /// <summary>
        /// Evénement déclenché après la lecture de l'enregistrement en cours
        /// </summary>
        [Description("After reading current record value")]
        [Browsable(true)]
        [Category("Torlevik")]
        public event AfterReadHandler AfterRead;

        /// <summary>
        /// Méthode appelée une fois l'enregistrement lu.
        /// </summary>
        public virtual void OnAfterRead(System.EventArgs e)
        {
            // The cast throws InvalidCastException unless Form is a SigForm, so the host must set
            // Form first.
            var form = (SigForm)Form;
            // Setting the combo raises SelectedValueChanged, which clears the Gantts; FillSig then
            // reloads the grid and rebuilds them.
            comboBoxExReadOnly1.SelectedValue = form.DataSourceRow[form.Sig.Letter1 + "RES_TYPE"].ToString();
            // Passing null makes FillSig read RES_TYPE from the current record.
            FillSig(null);
            if (AfterRead != null)
                AfterRead(this, e);
        }

        /// <summary>
        /// Evénement déclenché avant l'écriture de l'enregistrement en cours
        /// </summary>
        [Description("Before writing current record value")]
        [Browsable(true)]
        [Category("Torlevik")]
        public event BeforeWriteHandler BeforeWrite;

        /// <summary>
        /// Méthode appelée avant l'écriture de l'enregistrement. Si vous souhaitez annuler l'écriture de l'enregistrement, vous
        /// pouvez lever une exception dans cette méthode. Il faut penser à bien informer l'utilisateur...
        /// </summary>
        public virtual void OnBeforeWrite(System.EventArgs e)
        {
            var form = (SigForm)Form;
            // Stays empty when no type is selected, so the record then receives an empty RES_TYPE.
            string newRes =  "";
            if (comboBoxExReadOnly1.SelectedValue != null)
            {
                newRes = comboBoxExReadOnly1.SelectedValue.ToString();
            }
            // The record column is assigned only when the selected type differs from what it
            // already holds.
            if (newRes != form.DataSourceRow[form.SigData.Letter1 + "RES_TYPE"].ToString())
            {
                form.DataSourceRow[form.SigData.Letter1 + "RES_TYPE"] = newRes;
            }
            if (BeforeWrite != null)
                BeforeWrite(this, e);

        }

        /// <summary>
        /// Evénement déclenché après écriture de l'enregistrement en cours
        /// </summary>
        [Description("After writing current record value")]
        [Browsable(true)]
        [Category("Torlevik")]
        public event AfterWriteHandler AfterWrite;

        /// <summary>
        /// Méthode appelée une fois l'enregistrement écrit.
        /// </summary>
        public virtual void OnAfterWrite(System.EventArgs e)
        {
            // A fresh list and AcceptChanges turn every Added or Modified row Unchanged, so
            // IsModified reports false until the next edit or removal.
            idDeleted = new List<string>();
            if (DataGridViewXPro1.DataSource != null)
            {
                ((DataTable)DataGridViewXPro1.DataSource).AcceptChanges();
            }
            if (AfterWrite != null)
                AfterWrite(this, e);
        }

        #endregion

        /// <summary>
        /// Renvoie la requête de lecture des ressources du projet pour le type de ressource demandé
        /// </summary>
        internal static string BuildLookupSql(string sigLetter, string refproj, string refcock, string restype)
        {
            // Project, company and type values go through Api.UnquoteSql before being formatted
            // into the text, while sigLetter is inserted as is.
            string req = string.Format("SELECT cs.* FROM USERPROJ cs WHERE cs.MODULE = '{0}' AND cs.REFPROJ = '{1}' AND cs.REFCOCK = '{2}' AND cs.RES_TYPE = '{3}'",
                sigLetter, Api.UnquoteSql(refproj), Api.UnquoteSql(refcock), Api.UnquoteSql(restype));
            // First letter of the module in lower case; with sigLetter "Ab" the prefix is "a", so
            // [Pm] becomes "am" and [PM_ACT] becomes "am_act".
            string moduletableprefix = sigLetter.Substring(0, 1).ToLower() + "";

            req = req.Replace("[PM]", sigLetter);
            req = req.Replace("[pm]", sigLetter.ToLower());
            req = req.Replace("[Pm]", moduletableprefix + "m");
            req = req.Replace("[PM_ACT]", moduletableprefix + "m_act");
            req = req.Replace("[PM_RES]", moduletableprefix + "m_res");
            // Enum.Parse throws ArgumentException when sigLetter is not a _SigEnum member name; a
            // customizer that implements IStringUpdater gets the final say on the query text.
            var sig = _SigsStatic.SigByModule((_SigEnum)Enum.Parse(typeof(_SigEnum), sigLetter));
            if (sig.customizer != null && sig.customizer is IStringUpdater)
            {
                req = ((IStringUpdater) sig.customizer).StringUpdate(req);
            }
            return req;
        }

        #region Méthodes de remplissage

        /// <summary>
        /// Detaches both Gantt views from their tab pages and nulls the fields so FillSig can build
        /// fresh ones; it is called whenever grid rows or the type change.
        /// </summary>
        private void ClearGantts()
        {
            if (gantt != null)
            {
                tabPage2.Controls.Remove((Control)gantt);
                gantt = null;
            }
            if (ganttGlobal != null)
            {
                tabPage3.Controls.Remove((Control)ganttGlobal);
                ganttGlobal = null;
            }
        }

        /// <summary>
        /// Reloads the grid from the database and discards any pending deletions or edits;
        /// resTypeOverride, when not null, replaces the record's RES_TYPE.
        /// </summary>
        private void FillSig(string resTypeOverride)
        {
            idDeleted.Clear();
            DataGridViewXPro1.DataSource = null;

            var form = (SigForm)Form;
            // REFPROJ is right-padded to ten characters and REFCOCK is end-trimmed before both go
            // into the lookup query.
            var refproj = form.DataSourceRow[form.SigData.Letter1 + "REFPROJ"].ToString().PadRight(10);
            var refcock = form.DataSourceRow[form.SigData.Letter1 + "REFCOCK"].ToString().TrimEnd();
            var restype = resTypeOverride == null ? form.DataSourceRow[form.SigData.Letter1 + "RES_TYPE"].ToString().Trim() : resTypeOverride;

            ClearGantts();
            // No type chosen: nothing is queried, the grid stays hidden and the combo is enabled
            // unless the control is read-only.
            if (restype == "")
            {
                comboBoxExReadOnly1.Enabled = !_readOnly;
                SetVisibilityOfAssignedObjects(false);
                return;
            }

            var req = BuildLookupSql(form.SigData.Module.ToString(), refproj, refcock, restype);
            var ds = Globals.RepData.Zselect(req);
            // A failed select returns with the grid unbound and the Gantts already removed.
            if (ds == null)
            {
                return;
            }
            // Trims trailing spaces from the loaded values before they reach the grid.
            Api.TrimEndDataSet(ds);
            DataGridViewXPro1.AllowRupture = false;
            DataGridViewXPro1.AutoGenerateColumns = false;
            DataGridViewXPro1.DataSource = ds.Tables[0];
            // Rows start as Unchanged, so IsModified only sees what the user changes after the
            // load.
            ds.Tables[0].AcceptChanges();
            DataGridViewXPro1.ReadOnly = ReadOnly;
            // Columns are built on the first load only; later loads reuse them, and
            // AutoGenerateColumns false keeps other table columns out of the grid. This branch
            // also subscribes CellValidated exactly once.
            if (DataGridViewXPro1.Columns.Count == 0)
            {
                // PERSON, CONSOM_SAISI and RESTANT are read-only, which leaves ONCHIFFRE as the
                // only editable visible column.
                DataGridViewXPro1.Columns.Add("PERSON", _Divers.Iif_langue(Globals.Langue, "Nom de la ressource", "Resource name", "Resource name"));
                DataGridViewXPro1.Columns["PERSON"].Width = 165;
                DataGridViewXPro1.Columns["PERSON"].ReadOnly = true;
                DataGridViewXPro1.Columns["PERSON"].DataPropertyName = "PERSON";

                var colON = new DataGridViewDoubleTextBoxColumn();
                colON.Name = "ONCHIFFRE";
                colON.HeaderText = _Divers.Iif_langue(Globals.Langue, "Pour le projet", "For project", "For project");
                colON.Width = 70;
                colON.DisplayFormat = Globals.PictQ;
                colON.DataPropertyName = "ONCHIFFRE";
                colON.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                colON.Increment = 0D;
                DataGridViewXPro1.Columns.Add(colON);

                var colConsom = new DataGridViewDoubleTextBoxColumn();
                colConsom.Name = "CONSOM_SAISI";
                colConsom.HeaderText = _Divers.Iif_langue(Globals.Langue, "Réalisé", "Consumed", "Consumed");
                colConsom.Width = 70;
                colConsom.DisplayFormat = Globals.PictQ;
                colConsom.DataPropertyName = "CONSOM_SAISI";
                colConsom.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                colConsom.ReadOnly = true;
                colConsom.Increment = 0D;
                DataGridViewXPro1.Columns.Add(colConsom);

                var colRestant = new DataGridViewDoubleTextBoxColumn();
                colRestant.Name = "RESTANT";
                colRestant.HeaderText = _Divers.Iif_langue(Globals.Langue, "Reste à faire", "Remaining", "Remaining");
                colRestant.Width = 70;
                colRestant.DisplayFormat = Globals.PictQ;
                colRestant.DataPropertyName = "RESTANT";
                colRestant.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                colRestant.ReadOnly = true;
                colRestant.Increment = 0D;
                DataGridViewXPro1.Columns.Add(colRestant);

                // TPS and DEB_TRAVAIL are hidden but needed: TPS is the row key for _cellValidated
                // and btnDel_Click, and DEB_TRAVAIL is read from cells by the calendar filter.
                DataGridViewXPro1.Columns.Add("TPS", "TPS");
                DataGridViewXPro1.Columns["TPS"].Visible = false;
                DataGridViewXPro1.Columns["TPS"].DataPropertyName = "TPS";

                DataGridViewXPro1.Columns.Add("DEB_TRAVAIL", "DEB_TRAVAIL");
                DataGridViewXPro1.Columns["DEB_TRAVAIL"].Visible = false;
                DataGridViewXPro1.Columns["DEB_TRAVAIL"].DataPropertyName = "DEB_TRAVAIL";

                DataGridViewXPro1.CellValidated += _cellValidated;
                // Sets the preference name, then tells the grid that its standard columns exist
                // once all of them have been added.
                DataGridViewXPro1.PrefUserName = "ColumnResources";
                DataGridViewXPro1.OnStandardColumnsCreated();
            }

            SetVisibilityOfAssignedObjects(true);
            // The type can only change while the grid is empty; btnClear_Click enables the combo
            // again once every row is gone.
            var enableCbo = DataGridViewXPro1.Rows.Count == 0;
            comboBoxExReadOnly1.Enabled = enableCbo;

            // The Gantt is created by reflection from TorlevikGantt.dll; if that yields null, the
            // method stops and the grid stays usable with empty Gantt tabs.
            gantt =
                (ITorlevikGantt)
                _Divers.InstanciateObjectWithReflection("TorlevikGantt.dll", "TorlevikGantt.Gantt");
            if (gantt == null) return;

            gantt.Name = "Gantt";
            // The Gantt takes the geometry of the hidden placeholder, so moving that rectangle
            // moves the view.
            gantt.Location = torlevikRectangle1.Location;
            gantt.Size = torlevikRectangle1.Size;
            gantt.Anchor = torlevikRectangle1.Anchor;
            gantt.BuildSigGantt1(form, restype, ds);

            tabPage2.Controls.Add((Control)gantt);
            // The global view needs a five-table result set; it also receives REFPROJ as stored,
            // without the padding used for the query.
            if (ds.Tables.Count == 5)
            {
                ganttGlobal =
                    (ITorlevikGantt)
                    _Divers.InstanciateObjectWithReflection("TorlevikGantt.dll", "TorlevikGantt.Gantt");
                if (ganttGlobal == null) return;
                ganttGlobal.Name = "GanttGlobal";
                ganttGlobal.Location = torlevikRectangle2.Location;
                ganttGlobal.Size = torlevikRectangle2.Size;
                ganttGlobal.Anchor = torlevikRectangle2.Anchor;
                ganttGlobal.BuildSigGantt2(form, restype, ds, form.DataSourceRow[form.SigData.Letter1 + "REFPROJ"].ToString());
                tabPage3.Controls.Add((Control)ganttGlobal);
            }
        }

        /// <summary>
        /// After an ONCHIFFRE edit, recomputes RESTANT as ONCHIFFRE minus CONSOM_SAISI on the
        /// backing row, found through its TPS value; with 12 planned and 5 consumed, RESTANT
        /// becomes 7. Header cells (index -1) are skipped.
        /// </summary>
        private void _cellValidated(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex > -1)
            {
                if (e.RowIndex > -1)
                {
                    if (DataGridViewXPro1.Columns[e.ColumnIndex].Name == "ONCHIFFRE")
                    {
                        var rows = ((DataTable) DataGridViewXPro1.DataSource).Select(String.Format("TPS = {0}",
                                                                                     DataGridViewXPro1.Rows[e.RowIndex]
                                                                                         .Cells["TPS"].Value));
                        var prev = Convert.ToDouble(rows[0]["ONCHIFFRE"]) -
                                   Convert.ToDouble(rows[0]["CONSOM_SAISI"]);
                        // The row is written only when the value changes, so re-validating an
                        // unchanged cell leaves it as it is.
                        if (Convert.ToDouble(rows[0]["RESTANT"]) != prev)
                        {
                            rows[0]["RESTANT"] = prev;
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Indique si le contenu établi différe du contenu lu, qui définit si l'enregistrement
        /// du SIG est nécessaire
        /// </summary>
        public bool IsModified
        {
            // A read-only control never reports changes. Pending deletions count before the table
            // is looked at, because Rows.Remove detaches rows instead of marking them Deleted;
            // only Added or Modified rows count beyond that.
            get
            {
                if (ReadOnly) return false;
                if (idDeleted.Count > 0) return true;
                var form = (SigForm)Form;
                if (DataGridViewXPro1.DataSource == null) return false;

                foreach (DataRow row in ((DataTable)DataGridViewXPro1.DataSource).Rows)
                {
                    if (row.RowState == DataRowState.Modified || row.RowState == DataRowState.Added)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Méthode appelée lors de l'écriture du SIG
        /// </summary>
        /// <param name="connection">Objet de connexion à la base</param>
        /// <param name="transaction">Objet de transaction en cours</param>
        /// <returns>True si l'écriture s'est terminée avec succès</returns>
        public bool Write(SqlConnection connection, SqlTransaction transaction)
        {
            // Nothing pending means success without touching the database.
            if (!IsModified)
            {
                return true;
            }
            var form = (SigForm)Form;
            string sql;

            //Suppression des details supprimés
            if (idDeleted.Count > 0)
            {
                // Removed keys go into an IN list; idDeleted {"3","7"} gives TPS IN ('3','7'),
                // scoped by the project and module parameters.
                sql = "DELETE FROM USERPROJ WHERE REFPROJ = @proj AND MODULE = @module AND TPS IN (";
                string ids = "";
                foreach (string id in idDeleted)
                {
                    ids += (ids != "" ? "," : "") + string.Format("'{0}'", Api.UnquoteSql(id));
                }
                sql = sql + ids + ")";
                using (SqlCommand cmd = new SqlCommand(sql))
                {
                    cmd.Connection = connection;
                    cmd.Transaction = transaction;
                    cmd.Parameters.AddWithValue("@proj", Form.DataSource.Rows[0][form.SigData.Letter1 + "REFPROJ"]);
                    cmd.Parameters.AddWithValue("@module", form.SigData.Module.ToString());
                    // A failed delete ends the write with false before any upsert runs, leaving
                    // the transaction to the caller.
                    if (!cmd.SqlExec())
                        return false;
                }
            }

            //Mise à jour ou insertion des grilles
            sql = "IF EXISTS (SELECT 1 FROM USERPROJ WHERE REFPROJ = @proj AND MODULE = @module AND TPS = @id) " +
                  "UPDATE USERPROJ SET TYPE_CES = @type_ces, RES_TYPE = @res_type, ONCHIFFRE = @onchiffre, PERSON = @person, DEB_TRAVAIL = @deb_travail, MODIFIED = @modified WHERE REFPROJ = @proj AND MODULE = @module AND TPS = @id " +
                  "ELSE INSERT INTO USERPROJ (REFPROJ, REFCOCK, MODULE, TPS, TYPE_CES, RES_TYPE, ONCHIFFRE, PERSON, DEB_TRAVAIL, MODIFIED) VALUES (@proj, @refcock, @module, @id, @type_ces, @res_type, @onchiffre, @person, @deb_travail, @modified)";
            // Every row in the table is sent, changed or not; each statement updates the row
            // matching project, module and TPS, or inserts it with REFCOCK when it does not exist.
            foreach (DataRow row in ((DataTable)DataGridViewXPro1.DataSource).Rows)
            {
                using (SqlCommand cmd = new SqlCommand(sql))
                {
                    cmd.Connection = connection;
                    cmd.Transaction = transaction;
                    cmd.Parameters.AddWithValue("@module", form.SigData.Module.ToString());
                    cmd.Parameters.AddWithValue("@proj", Form.DataSource.Rows[0][form.SigData.Letter1 + "REFPROJ"]);
                    cmd.Parameters.AddWithValue("@id", row["TPS"]);
                    cmd.Parameters.AddWithValue("@refcock", Form.DataSource.Rows[0][form.SigData.Letter1 + "REFCOCK"]);
                    cmd.Parameters.AddWithValue("@type_ces", row["TYPE_CES"]);
                    // RES_TYPE comes from the record, which OnBeforeWrite has already set from the
                    // combo.
                    cmd.Parameters.AddWithValue("@res_type", Form.DataSource.Rows[0][form.SigData.Letter1 + "RES_TYPE"]);
                    cmd.Parameters.AddWithValue("@onchiffre", row["ONCHIFFRE"]);
                    cmd.Parameters.AddWithValue("@person", row["PERSON"]);
                    cmd.Parameters.AddWithValue("@deb_travail", row["DEB_TRAVAIL"]);
                    cmd.Parameters.AddWithValue("@modified", row["MODIFIED"]);
                    if (!cmd.SqlExec())
                        return false;
                }
            }

            // Reached only when every delete and upsert succeeded.
            return true;
        }

        #endregion

        #region Méthodes liées aux évennements du contrôle

        /// <summary>
        /// Only in user mode: the Gantts are dropped and the grid is shown only for a non-empty
        /// type with a DataTable already bound; rows are not reloaded here.
        /// </summary>
        private void comboBoxExReadOnly1_SelectedValueChanged(object sender, System.EventArgs e)
        {
            if (UserMode && DataGridViewXPro1 != null)
            {
                ClearGantts();
                SetVisibilityOfAssignedObjects(comboBoxExReadOnly1.SelectedValue != null && comboBoxExReadOnly1.SelectedValue.ToString() != "" && DataGridViewXPro1.DataSource != null && DataGridViewXPro1.DataSource is DataTable);
            }
        }

        /// <summary>
        /// The grid and all four buttons are shown or enabled together, so none of the buttons can
        /// act on an unbound grid.
        /// </summary>
        private void SetVisibilityOfAssignedObjects(bool status)
        {
            DataGridViewXPro1.Visible = status;
            btnMagic.Enabled = status;
            btnDel.Enabled = status;
            btnClear.Enabled = status;
            btnRefresh.Enabled = status;
        }

        /// <summary>
        /// Nothing happens while the grid is hidden or no type is selected.
        /// </summary>
        private void btnMagic_Click(object sender, System.EventArgs e)
        {
            if (!DataGridViewXPro1.Visible || comboBoxExReadOnly1.SelectedValue == null)
            {
                return;
            }
            var form = (SigForm)Form;
            // A record with no project reference is written and reread first so that it gets one;
            // if it is still empty, no dialog opens.
            if (form.DataSourceRow[form.SigData.Letter1 + "REFPROJ"].ToString().Trim() == "")
            {
                if(!form.SigData.Write(form)) { return; }
                form.SigData.Read(form, (DataTable)null);
            }
            if (form.DataSourceRow[form.SigData.Letter1 + "REFPROJ"].ToString().Trim() == "")
            {
                return;
            }
            // Each type code opens its own dialog, which receives the SIG, the combo, the project
            // reference and the grid's DataTable; any other value opens nothing.
            if (comboBoxExReadOnly1.SelectedValue.ToString() == "ResourcesR")
            {
                using (var form1 = new RecurrenceDialog2(form.SigData, comboBoxExReadOnly1, form.DataSourceRow[form.SigData.Letter1 + "REFPROJ"].ToString(), (DataTable)DataGridViewXPro1.DataSource))
                {
                    form1.ShowDialog();
                }
            }
            else if (comboBoxExReadOnly1.SelectedValue.ToString() == "ResourcesF")
            {

                using (var form1 = new RecurrenceDialog(form.SigData, comboBoxExReadOnly1, form.DataSourceRow[form.SigData.Letter1 + "REFPROJ"].ToString(), (DataTable)DataGridViewXPro1.DataSource))
                {
                    form1.ShowDialog();
                }
            }
            else if (comboBoxExReadOnly1.SelectedValue.ToString() == "ResourcesM")
            {
                using (var form1 = new HourSlotDialog(form.SigData, comboBoxExReadOnly1, form.DataSourceRow[form.SigData.Letter1 + "REFPROJ"].ToString(), (DataTable)DataGridViewXPro1.DataSource))
                {
                    form1.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Removes the current row after two checks: it must have no consumed time, and the user
        /// must confirm.
        /// </summary>
        private void btnDel_Click(object sender, System.EventArgs e)
        {
            if (DataGridViewXPro1.CurrentRow == null)
            {
                return;
            }
            var id = DataGridViewXPro1.CurrentRow.Cells["TPS"].Value.ToString();
            var table = (DataTable)DataGridViewXPro1.DataSource;
            // Finds the backing DataRow by TPS and assumes the filter matches one row.
            var rows = table.Select(String.Format("TPS = {0}", id));
            if (Convert.ToDouble(rows[0]["CONSOM_SAISI"]) != 0)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,
                    "Impossible de supprimer la ressource sélectionnée : des saisies concernant cette ressource ont déjà été faites dans le projet",
                    "Unable to delete this resource. Time has been logged for this resource in this project.", "Unable to delete this resource. Time has been logged for this resource in this project."));
                return;
            }
            if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue,
                    "Confirmez-vous la suppression de cette ressource ?",
                    "Do you confirm to remove this resource ?", "Do you confirm to remove this resource ?")))
                return;

            // The key is kept for Write's DELETE before the row is detached from the table; the
            // Gantts are cleared because they no longer match the grid.
            idDeleted.Add(id);
            table.Rows.Remove(rows[0]);
            ClearGantts();
        }

        /// <summary>
        /// Clears every row, or only rows in the active period filter; nothing is removed if any
        /// targeted row has consumed time.
        /// </summary>
        private void btnClear_Click(object sender, System.EventArgs e)
        {
            DataTable t = (DataTable)DataGridViewXPro1.DataSource;
            // With an active filter F, the count runs on "CONSOM_SAISI <> 0 AND (F)", so only rows
            // inside the period block the clear.
            string periodFilter = FilterForResources != "" ? " AND (" + FilterForResources + ")" : "";
            int intRang = Convert.ToInt32(t.Compute("COUNT(TPS)", "CONSOM_SAISI <> 0" + periodFilter));
            if (intRang > 0)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, 
                    "Impossible de supprimer les ressources :\nsoit des saisies ont déjà été faites dans le projet soit des ressources sont comprises dans un calendrier spécifique",
                    "Unable to delete those resources :\neither time has been logged within these resources, either these resources are in a specific calendar",
                    "Unable to delete those resources :\neither time has been logged within these resources, either these resources are in a specific calendar"));
                return;
            }
            DataRow[] rows;
            if (FilterForResources != "")
            {
                if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue,
                        "Confirmez-vous la suppression de toutes les ressources se trouvant dans l'horizon de temps sélectionné ?",
                        "Confirm to remove all the resources in the period of time selected", "Confirm to remove all the resources in the period of time selected")))
                    return;

                rows = t.Select(FilterForResources);
                // Select returns an array, so rows can be removed while looping over it.
                foreach (DataRow row in rows)
                {
                    idDeleted.Add(row["TPS"].ToString());
                    t.Rows.Remove(row);
                }
            }
            else
            {
                if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, 
                        "Confirmez vous la suppression de toutes les ressources du projet ?",
                        "Confirm to remove all the resources from this project", "Confirm to remove all the resources from this project")))
                    return;

                // Keys are collected first, then the table is cleared in one call, because Rows
                // cannot be changed while it is being enumerated.
                foreach (DataRow row in t.Rows)
                {
                    idDeleted.Add(row["TPS"].ToString());
                }
                t.Rows.Clear();
            }
            // Resetting the filter makes every remaining row visible again.
            FilterForResources = "";
            if (t.Rows.Count == 0)
            {
                comboBoxExReadOnly1.Enabled = true;
            }

            ClearGantts();
        }

        /// <summary>
        /// Asks for a period starting today, with r as the default end; cancelling removes the
        /// filter and shows every row.
        /// </summary>
        private void mnuCalendarFilter_Click(object sender, System.EventArgs e)
        {
            var r = new System.DateTime(2099, 12, 31);
            System.DateTime[] dates = Dialogs.AskDates(_Divers.Iif_langue(Globals.Langue, "Calendrier des ressources", "Resources calendar", "Resources calendar"),
                System.DateTime.Now.Date, r);
            if (dates == null)
            {
                FilterForResources = "";
                return;
            }
            // The current cell is cleared first because the grid will not hide the row that holds
            // it.
            DataGridViewXPro1.CurrentCell = null;
            // The start bound is inclusive at midnight; the end bound is exclusive at midnight of
            // the day after dates[1], so rows on the last chosen day are kept. An end left at r or
            // later leaves the period open-ended.
            FilterForResources = string.Format("DEB_TRAVAIL >= #{0}-{1}-{2} 00:00:00#", dates[0].Year, dates[0].Month, dates[0].Day);
            if (dates[1] < r)
            {
                FilterForResources += " AND " +
                            string.Format("DEB_TRAVAIL < #{0}-{1}-{2} 00:00:00#", dates[1].AddDays(1).Year, dates[1].AddDays(1).Month, dates[1].AddDays(1).Day);
            }
            // Row visibility uses the same bounds as the expression, so the grid shows exactly the
            // rows that btnClear_Click would remove.
            foreach (DataGridViewRow rowGrid in DataGridViewXPro1.Rows)
            {
                if (dates[1] < r)
                {
                    rowGrid.Visible = Convert.ToDateTime(rowGrid.Cells["DEB_TRAVAIL"].Value) >= dates[0] && Convert.ToDateTime(rowGrid.Cells["DEB_TRAVAIL"].Value) < dates[1].AddDays(1);
                }
                else
                {
                    rowGrid.Visible = Convert.ToDateTime(rowGrid.Cells["DEB_TRAVAIL"].Value) >= dates[0];
                }

            }
        }

        /// <summary>
        /// The whole SIG is written first; if the write fails or changes remain unwritten, nothing
        /// is reloaded. A reload also needs a project reference.
        /// </summary>
        public void RefreshContent()
        {
            var sig = (SigForm)Form;
            var op = sig.SigData.Write(sig);
            
            //L'écriture doit avoir réussi avant de tout recalculer
            if (!op) return;
            
            //Des modifications restant à écrire empêchent le rechargement
            if(IsModified) return;

            if (sig.DataSourceRow[sig.Sig.Letter1 + "REFPROJ"].ToString().Trim() != "")
            {
                FillSig(null);
            }
        }

        private void btnRefresh_Click(object sender, System.EventArgs e)
        {
            RefreshContent();
        }

        /// <summary>
        /// Persists the grid's column layout when the grid exists.
        /// </summary>
        public void DoPrefUserSave()
        {
            if (DataGridViewXPro1 != null)
            {
                DataGridViewXPro1.SaveColumnLayout();
            }
        }

        private void DataGridViewXPro1_DataSourceChanged(object sender, System.EventArgs e)
        {

        }

        #endregion

        /// <summary>
        /// Disposes the component container, and with it the grid created through it.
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

        /// <summary>
        /// Designer layout: the grid starts hidden, allows no user adds or deletes and selects one
        /// row at a time; the placeholder rectangles stay invisible.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            tabControlClassic1 = new TabControlClassic();
            tabPage1 = new TabPage();
            btnRefresh = new ButtonX();
            btnClear = new ButtonX();
            btnDel = new ButtonX();
            btnMagic = new ButtonX();
            labelX1 = new RennoRio._BaseClasses.LabelX();
            tabPage2 = new TabPage();
            tabPage3 = new TabPage();
            DataGridViewXPro1 = new DataGridViewXPro(components);
            comboBoxExReadOnly1 = new ComboBoxExReadOnly();
            torlevikRectangle1 = new MercatorRectangle();
            torlevikRectangle2 = new MercatorRectangle();
            tabControlClassic1.SuspendLayout();
            tabPage1.SuspendLayout();
            tabPage2.SuspendLayout();
            tabPage3.SuspendLayout();
            ((ISupportInitialize)DataGridViewXPro1).BeginInit();
            SuspendLayout();
            // 
            // tabControlClassic1
            // 
            tabControlClassic1.Controls.Add(tabPage1);
            tabControlClassic1.Controls.Add(tabPage2);
            tabControlClassic1.Controls.Add(tabPage3);
            tabControlClassic1.Dock = DockStyle.Fill;
            tabControlClassic1.Location = new Point(0, 0);
            tabControlClassic1.Name = "tabControlClassic1";
            tabControlClassic1.SelectedIndex = 0;
            tabControlClassic1.Size = new System.Drawing.Size(781, 474);
            tabControlClassic1.TabIndex = 0;
            // 
            // tabPage1
            // 
            tabPage1.Controls.Add(DataGridViewXPro1);
            tabPage1.Controls.Add(btnRefresh);
            tabPage1.Controls.Add(btnClear);
            tabPage1.Controls.Add(btnDel);
            tabPage1.Controls.Add(btnMagic);
            tabPage1.Controls.Add(comboBoxExReadOnly1);
            tabPage1.Controls.Add(labelX1);
            tabPage1.Location = new Point(4, 22);
            tabPage1.Name = "tabPage1";
            tabPage1.Padding = new Padding(3);
            tabPage1.Size = new System.Drawing.Size(773, 448);
            tabPage1.TabIndex = 0;
            tabPage1.Text = "Projektmitglieder";
            tabPage1.UseVisualStyleBackColor = true;
            // 
            // btnRefresh
            // 
            btnRefresh.AccessibleRole = AccessibleRole.PushButton;
            btnRefresh.ColorTable = eButtonColor.OrangeWithBackground;
            btnRefresh.Image = Resources2.refresh16;
            btnRefresh.Location = new Point(155, 166);
            btnRefresh.Name = "btnRefresh";
            btnRefresh.Size = new System.Drawing.Size(26, 26);
            btnRefresh.Style = eDotNetBarStyle.StyleManagerControlled;
            btnRefresh.TabIndex = 6;
            btnRefresh.Click += btnRefresh_Click;
            // 
            // btnClear
            // 
            btnClear.AccessibleRole = AccessibleRole.PushButton;
            btnClear.ColorTable = eButtonColor.OrangeWithBackground;
            btnClear.Image = Resources2.wdel16;
            btnClear.Location = new Point(155, 134);
            btnClear.Name = "btnClear";
            btnClear.Size = new System.Drawing.Size(26, 26);
            btnClear.Style = eDotNetBarStyle.StyleManagerControlled;
            btnClear.TabIndex = 5;
            btnClear.Click += btnClear_Click;
            // 
            // btnDel
            // 
            btnDel.AccessibleRole = AccessibleRole.PushButton;
            btnDel.ColorTable = eButtonColor.OrangeWithBackground;
            btnDel.Image = Resources2.wrem16;
            btnDel.Location = new Point(155, 102);
            btnDel.Name = "btnDel";
            btnDel.Size = new System.Drawing.Size(26, 26);
            btnDel.Style = eDotNetBarStyle.StyleManagerControlled;
            btnDel.TabIndex = 4;
            btnDel.Click += btnDel_Click;
            // 
            // btnMagic
            // 
            btnMagic.AccessibleRole = AccessibleRole.PushButton;
            btnMagic.ColorTable = eButtonColor.OrangeWithBackground;
            btnMagic.Image = Resources2.magic16;
            btnMagic.Location = new Point(155, 70);
            btnMagic.Name = "btnMagic";
            btnMagic.Size = new System.Drawing.Size(26, 26);
            btnMagic.Style = eDotNetBarStyle.StyleManagerControlled;
            btnMagic.TabIndex = 3;
            btnMagic.Click += btnMagic_Click;
            // 
            // labelX1
            // 
            labelX1.BackgroundStyle.Class = "";
            labelX1.BackgroundStyle.CornerType = eCornerType.Square;
            labelX1.Location = new Point(23, 25);
            labelX1.Name = "labelX1";
            labelX1.Size = new System.Drawing.Size(75, 23);
            labelX1.TabIndex = 1;
            labelX1.Text = "Ressources";
            labelX1.TextAlignment = StringAlignment.Far;
            // 
            // tabPage2
            // 
            tabPage2.Controls.Add(torlevikRectangle1);
            tabPage2.Location = new Point(4, 22);
            tabPage2.Name = "tabPage2";
            tabPage2.Padding = new Padding(3);
            tabPage2.Size = new System.Drawing.Size(773, 448);
            tabPage2.TabIndex = 1;
            tabPage2.Text = "Details";
            tabPage2.UseVisualStyleBackColor = true;
            // 
            // tabPage3
            // 
            tabPage3.Controls.Add(torlevikRectangle2);
            tabPage3.Location = new Point(4, 22);
            tabPage3.Name = "tabPage3";
            tabPage3.Size = new System.Drawing.Size(773, 448);
            tabPage3.TabIndex = 2;
            tabPage3.Text = "Global";
            tabPage3.UseVisualStyleBackColor = true;
            // 
            // DataGridViewXPro1
            // 
            DataGridViewXPro1.AllowFilter = true;
            DataGridViewXPro1.AllowRupture = false;
            DataGridViewXPro1.AllowUserToAddRows = false;
            DataGridViewXPro1.AllowUserToDeleteRows = false;
            DataGridViewXPro1.AllowUserToOrderColumns = true;
            DataGridViewXPro1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            DataGridViewXPro1.BackgroundColor = Color.White;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = SystemColors.Control;
            dataGridViewCellStyle1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            DataGridViewXPro1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            DataGridViewXPro1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = SystemColors.Window;
            dataGridViewCellStyle2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            DataGridViewXPro1.DefaultCellStyle = dataGridViewCellStyle2;
            DataGridViewXPro1.GridColor = Color.FromArgb(208, 215, 229);
            DataGridViewXPro1.Location = new Point(258, 28);
            DataGridViewXPro1.MultiSelect = false;
            DataGridViewXPro1.Name = "DataGridViewXPro1";
            DataGridViewXPro1.NoColumnsClear = false;
            DataGridViewXPro1.PrefUserName = null;
            DataGridViewXPro1.Size = new System.Drawing.Size(438, 401);
            DataGridViewXPro1.TabIndex = 7;
            DataGridViewXPro1.Visible = false;
            DataGridViewXPro1.DataSourceChanged += DataGridViewXPro1_DataSourceChanged;
            // 
            // comboBoxExReadOnly1
            // 
            comboBoxExReadOnly1.DisplayMember = "Text";
            comboBoxExReadOnly1.DrawMode = DrawMode.OwnerDrawFixed;
            comboBoxExReadOnly1.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxExReadOnly1.FormattingEnabled = true;
            comboBoxExReadOnly1.ItemHeight = 14;
            comboBoxExReadOnly1.Location = new Point(115, 28);
            comboBoxExReadOnly1.Name = "comboBoxExReadOnly1";
            comboBoxExReadOnly1.Size = new System.Drawing.Size(121, 20);
            comboBoxExReadOnly1.Style = eDotNetBarStyle.StyleManagerControlled;
            comboBoxExReadOnly1.TabIndex = 2;
            comboBoxExReadOnly1.SelectedValueChanged += comboBoxExReadOnly1_SelectedValueChanged;
            // 
            // torlevikRectangle1
            // 
            torlevikRectangle1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            torlevikRectangle1.Location = new Point(6, 6);
            torlevikRectangle1.Name = "torlevikRectangle1";
            torlevikRectangle1.Size = new System.Drawing.Size(761, 436);
            torlevikRectangle1.TabIndex = 0;
            torlevikRectangle1.Text = "torlevikRectangle1";
            torlevikRectangle1.Visible = false;
            // 
            // torlevikRectangle2
            // 
            torlevikRectangle2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            torlevikRectangle2.Location = new Point(6, 6);
            torlevikRectangle2.Name = "torlevikRectangle2";
            torlevikRectangle2.Size = new System.Drawing.Size(761, 436);
            torlevikRectangle2.TabIndex = 1;
            torlevikRectangle2.Text = "torlevikRectangle2";
            torlevikRectangle2.Visible = false;
            // 
            // Resources
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tabControlClassic1);
            Name = "Resources";
            Size = new System.Drawing.Size(781, 474);
            tabControlClassic1.ResumeLayout(false);
            tabPage1.ResumeLayout(false);
            tabPage2.ResumeLayout(false);
            tabPage3.ResumeLayout(false);
            ((ISupportInitialize)DataGridViewXPro1).EndInit();
            ResumeLayout(false);
        }
    }
}

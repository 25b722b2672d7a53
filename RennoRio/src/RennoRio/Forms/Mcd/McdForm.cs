/*
 * Shows one hour slot of machine availability as two grids of checkboxes, with one checkbox per
 * item of a descriptor dictionary. Each checkbox is bound to a column of the first row of a
 * single-row DataTable. ShowStatic and ShowStaticParam load the options and the table, then open
 * the form. In Normal mode the user can push items to a server or pull them from it over a TCP/IP
 * connector, on a background worker. In Param mode the user instead saves the row as XML into the
 * hcd_mcd table, deletes it, or moves it to another hour. The IsModified property and the _saved
 * flag decide whether closing the form asks for confirmation.
 */
using System;

using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using MercatorApi;
using MercatorController;
using RennoRio.BoutonsPro;
using RennoRio.Forms.Mcd.McdClasses;
using RennoRio.McdClient;
using RennoRio.McdClient.McdClientClasses;
using RennoRio.Sig;
using RennoRio.Wait;
using DevComponents.DotNetBar;
using RennoRio._BaseClasses;
using DevComponents.DotNetBar.Controls;
using System.Data.SqlClient;
using Dialogs2;


namespace RennoRio.Forms.Mcd
{
    /// <summary>
    /// Form with two modes: Normal runs export and import, and Param edits the stored slot row. The
    /// mode is fixed at construction.
    /// </summary>
    public class McdForm : BaseForm
    {
        #region Variables privées
        /// <summary>
        /// Chosen mode; the static Show methods read it to find an already open form to reuse.
        /// </summary>
        private McdClasses.McdFormMode _mode;
        /// <summary>
        /// Hour slot number. Zero or less means no slot is defined, which disables deletion and
        /// drops the hour from the title. buttonItemChangeHour_Execute can replace it.
        /// </summary>
        private int _heure;
        /// <summary>
        /// Table whose row 0 holds one column per checkbox Source. Every read and write in this
        /// form uses only that row, so it must have at least one row.
        /// </summary>
        private DataTable _dt;
        /// <summary>
        /// Items to display. Enum names starting with "InDispo" go into the available group, and
        /// all others go into the non-available group.
        /// </summary>
        private Dictionary<McdBaseDicoKeyEnum, McdItemDescriptor> _dicoBase;
        /// <summary>
        /// Key/value options from LoadOptions. They are null in Param mode, where the export/import
        /// panel that reads them is hidden.
        /// </summary>
        private Dictionary<string, string> _dicoOptions;
        /// <summary>
        /// Set after a successful save or delete so that IsModified reports false and closing does
        /// not ask again.
        /// </summary>
        private bool _saved;
        /// <summary>
        /// Connection shared by a click handler, its worker and its completion handler. The
        /// completion handler disposes it and resets it to null.
        /// </summary>
        private McdConnector _connector;
        #endregion

        #region Contrôles
        private System.ComponentModel.IContainer components = null;
        private BleuPro panelBoutons;
        private ButtonXPro buttonOk;
        private ButtonXPro buttonCancel;
        private Panel panelExportImport;
        private Panel panelMain;
        private GroupBox groupboxDispo;
        private GroupBox groupboxNonDispo;
        private ButtonXPro buttonDelete;
        private ButtonItemPro buttonItemDelete;
        private ButtonItemPro buttonItemChangeHour;
        public ButtonX buttonExport;
        public ButtonX buttonImport;
        #endregion

        #region Constructeur
        /// <summary>
        /// Keeps the inputs, builds the controls and shows only the button panel that matches the
        /// mode.
        /// </summary>
        public McdForm(McdClasses.McdFormMode mode, int heure, DataTable dt,
            Dictionary<McdBaseDicoKeyEnum, McdItemDescriptor> dicoBase,
            Dictionary<string, string> dicoOptions)
            : base()
        {
            // on stocke les paramètres dans des variables privées
            _mode = mode;
            _heure = heure;
            _dt = dt;
            _dicoBase = dicoBase;
            _dicoOptions = dicoOptions;

            // on initialise le formulaire
            InitializeComponent();

            // on enregistre les contrôles tactiles
            if (!Globals.DesignMode)
            {
                // Outside design mode, these containers are registered as touch areas for the base
                // form.
                TouchControls.AddRange(new Control[] { groupboxNonDispo, groupboxDispo, panelExportImport, panelMain });
            }

            // Param mode keeps OK/Cancel/Delete and hides export/import. Normal mode does the
            // opposite.
            if (mode == McdClasses.McdFormMode.Param)
            {
                // en mode 'param', on masque les boutons d'import/export, et on remplace l'icône du formulaire
                panelExportImport.Visible = false;
                Icon = Resources2.Options;
            }
            else
            {
                // en mode normal, on masque les boutons ok/annuler/choix des heures
                panelBoutons.Visible = false;
            }

            // Caps the maximum size at the designed size so the fixed layout cannot be stretched.
            if (!Globals.DesignModeFlag)
                MaximumSize = this.Size;

            // la suppression n'est possible que pour une tranche horaire définie
            buttonItemDelete.Enabled = (heure > 0);
        }
        #endregion

        #region Propriétés publiques
        /// <summary>
        /// Tells whether the data row has unsaved edits. Returns false right away once a save or
        /// delete has succeeded.
        /// </summary>
        public bool IsModified
        {
            get
            {
                if (_saved)
                    return false;
                // Pushes any pending edit from the bound checkboxes into the row before its state
                // is read. Without this, a checkbox that was just clicked may not count yet.
                BindingContext[_dt].EndCurrentEdit();
                // Only Modified counts. ShowStaticParam calls AcceptChanges, so the row starts in
                // the Unchanged state.
                return _dt.Rows[0].RowState == DataRowState.Modified;
            }
        }
        #endregion

        #region Méthodes privées
        /// <summary>
        /// Sets the title and group captions, then builds the checkboxes in two-column grids. It
        /// wires the exclusive pair of default/all checkboxes and adds check-all context menus.
        /// </summary>
        private void McdForm_Load(object sender, System.EventArgs e)
        {
            // on construit le titre
            SetTitle();

            // on traduit les titres des deux groupbox
            groupboxNonDispo.Text = _Divers.Iif_langue(Globals.Langue, "Non-available machines ", "Machines non-disponibles", "Machines nicht zur Verfügung");
            groupboxDispo.Text = _Divers.Iif_langue(Globals.Langue, "Available machines", "Machines disponibles", "Verfügbare Maschinen");

            // on ajoute les checkboxes
            panelExportImport.BackColor = Globals.FormBackColorValue;
            panelMain.BackColor = Globals.FormBackColorValue;
            // Each group has its own row/column counters, so both grids start at their top-left
            // corner.
            int rowIn = 0;
            int colIn = 0;
            int rowOut = 0;
            int colOut = 0;
            foreach (KeyValuePair<McdBaseDicoKeyEnum, McdItemDescriptor> pair in _dicoBase)
            {
                // The enum member name picks the group. Each checkbox is bound to the column named
                // by that same name.
                if (pair.Key.ToString().StartsWith("InDispo"))
                {
                    McdCheckBox checkBox = new McdCheckBox(pair.Value);
                    // Columns are 180 px apart and rows are 20 px apart. The third item of a group
                    // has colIn 0 and rowIn 1, so it lands at (15, 39).
                    checkBox.Location = new System.Drawing.Point(15 + 180 * colIn, 19 + rowIn * 20);
                    checkBox.Name = "cb_" + pair.Key;
                    checkBox.Size = new System.Drawing.Size(177, 20);
                    // TabIndex follows the grid row, so the two checkboxes on one row share the
                    // same value.
                    checkBox.TabIndex = rowIn;
                    checkBox.Text = pair.Value.Text;
                    checkBox.Source = pair.Key.ToString();
                    checkBox.CreateBinding(_dt);
                    groupboxDispo.Controls.Add(checkBox);
                    colIn++;
                    // After the second column, the next item wraps to column 0 of a new row.
                    if (colIn > 1)
                    {
                        colIn = 0;
                        rowIn++;
                    }
                    // Links the descriptor back to its checkbox. The progress handlers and the
                    // exclusivity handlers reach the control through this link.
                    pair.Value.BoundCheckBox = checkBox;
                }
                else
                {
                    McdCheckBox checkBox = new McdCheckBox(pair.Value);
                    checkBox.Location = new System.Drawing.Point(15 + 180 * colOut, 19 + rowOut * 20);
                    checkBox.Name = "cb_" + pair.Key;
                    checkBox.Size = new System.Drawing.Size(177, 20);
                    checkBox.TabIndex = rowOut;
                    checkBox.Text = pair.Value.Text;
                    checkBox.Source = pair.Key.ToString();
                    checkBox.CreateBinding(_dt);
                    groupboxNonDispo.Controls.Add(checkBox);
                    colOut++;
                    if (colOut > 1)
                    {
                        colOut = 0;
                        rowOut++;
                    }
                    pair.Value.BoundCheckBox = checkBox;
                }
            }

            // on ajoute un handler sur les cases disponibilité journée et disponibilité par défaut
            if (_dicoBase.ContainsKey(McdBaseDicoKeyEnum.InDispoAll))
            {
                // Both handlers index the other key, so they are attached only when both keys
                // exist.
                if (_dicoBase.ContainsKey(McdBaseDicoKeyEnum.InDispoDef))
                {
                    _dicoBase[McdBaseDicoKeyEnum.InDispoAll].BoundCheckBox.InnerCheckBox.CheckedChangedEx
                        += InDispoAll_CheckedChangedEx;
                    _dicoBase[McdBaseDicoKeyEnum.InDispoDef].BoundCheckBox.InnerCheckBox.CheckedChangedEx
                        += InDispoDef_CheckedChangedEx;
                }
            }

            // on ajoute les menus permettant de tout cocher/décocher
            foreach (GroupBox groupBox in new GroupBox[] { groupboxNonDispo, groupboxDispo })
            {
                // Each group gets its own menu. The item names carry the action and the group
                // name, and menuCoche_Click reads them back.
                groupBox.ContextMenuStrip = new ContextMenuStrip();
                ToolStripMenuItem itemUncheck = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Unselect all", "Décocher tout", "alle abwählen"));
                itemUncheck.Name = "decoche_" + groupBox.Name;
                itemUncheck.Click += new System.EventHandler(menuCoche_Click);
                ToolStripMenuItem itemCheck = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Select all", "Tout cocher", "Alle markieren"));
                itemCheck.Name = "coche_" + groupBox.Name;
                itemCheck.Click += new System.EventHandler(menuCoche_Click);
                groupBox.ContextMenuStrip.Items.AddRange(new ToolStripMenuItem[] { itemUncheck, itemCheck });
            }
        }

        /// <summary>
        /// Sets every checkbox column of one group to true or false. It writes into row 0 rather
        /// than into the controls, so the row becomes Modified.
        /// </summary>
        private void menuCoche_Click(object sender, System.EventArgs e)
        {
            // on (dé)coche toutes les cases du groupbox concerné
            ToolStripMenuItem menuItem = (ToolStripMenuItem)sender;
            // The group is found from the item name's suffix. The action is uncheck when the name
            // contains "decoche", and check when it is "coche_".
            GroupBox groupBox = menuItem.Name.EndsWith(groupboxNonDispo.Name) ? groupboxNonDispo : groupboxDispo;
            bool check = !menuItem.Name.Contains("decoche");

            foreach (Control control in groupBox.Controls)
            {
                if (control is McdCheckBox)
                {
                    McdCheckBox checkBox = (McdCheckBox)control;
                    _dt.Rows[0][checkBox.Source] = check;
                }
            }
        }

        /// <summary>
        /// The title is the base text, followed by " &gt; " and the formatted hour when a slot is
        /// defined.
        /// </summary>
        private void SetTitle()
        {
            Text = _Divers.Iif_langue(Globals.Langue, "Add a Torlevik machine available group", "Ajout d'un groupe de machines disponibles Torlevik", "Machine");
            if (_heure > 0)
                Text += " > " + Hour(_heure);
        }

        /// <summary>
        /// Formats an hour for the title. Outside German, 14 gives "14h" plus the language suffix.
        /// In German it uses a 12-hour form, so 14 gives "2hnachm", 9 gives "9hmorgens" and 12
        /// gives "12hnachm".
        /// </summary>
        public static string Hour(int h)
        {
            return (Globals.Langue != ApiLangues.D) ? h.ToString() + "h" + _Divers.Iif_langue(Globals.Langue, "", "m", "m") :
                (h > 12 ? (h - 12).ToString() : h.ToString()) + "h" + (h >= 12 ? "nachm" : "morgens");
        }

        /// <summary>
        /// Checking "all day" clears "default", which keeps the two mutually exclusive. Unchecking
        /// does nothing.
        /// </summary>
        private void InDispoAll_CheckedChangedEx(object sender, DevComponents.DotNetBar.Controls.CheckBoxXChangeEventArgs e)
        {
            if (e.NewChecked.Checked)
            {
                if (_dicoBase[McdBaseDicoKeyEnum.InDispoDef].BoundCheckBox.InnerCheckBox.Checked)
                    _dicoBase[McdBaseDicoKeyEnum.InDispoDef].BoundCheckBox.InnerCheckBox.Checked = false;
            }
        }

        /// <summary>
        /// The reverse of the handler above: checking "default" clears "all day".
        /// </summary>
        private void InDispoDef_CheckedChangedEx(object sender, DevComponents.DotNetBar.Controls.CheckBoxXChangeEventArgs e)
        {
            if (e.NewChecked.Checked)
            {
                if (_dicoBase[McdBaseDicoKeyEnum.InDispoAll].BoundCheckBox.InnerCheckBox.Checked)
                    _dicoBase[McdBaseDicoKeyEnum.InDispoAll].BoundCheckBox.InnerCheckBox.Checked = false;
            }
        }

        /// <summary>
        /// Keeps OK and Cancel at fixed offsets from the right edge. At width 800, Cancel goes to
        /// 515 and OK to 647.
        /// </summary>
        private void McdForm_Resize(object sender, System.EventArgs e)
        {
            // on recale les boutons à droite
            buttonCancel.Left = this.Width - 285;
            buttonOk.Left = this.Width - 153;
        }

        /// <summary>
        /// Only closes the form. Unsaved edits are then caught by the prompt in
        /// McdForm_FormClosing.
        /// </summary>
        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            // annuler
            Close();
        }

        /// <summary>
        /// Stores the whole table, serialized as an XML string, in hcd_partiel for the current
        /// hour, which is zero-padded so 7 becomes "07". Returns false if the SQL fails, and then
        /// the menu is not refreshed.
        /// </summary>
        private bool Save()
        {
            // on enregistre le dt dans la table des tranches horaires
            string sql = string.Format("replace hcd_mcd set hcd_partiel = ? where hcd_heure = '{0}'", _heure.ToString().PadLeft(2, '0'));
            using (SqlCommand command = new SqlCommand(sql))
            {
                command.Parameters.AddWithValue("@c1", Api.DataTableToXmlString(_dt)).SqlDbType = SqlDbType.VarChar;
                if (!Api.SqlExec(Globals.RepDataValue, command))
                    return false;
            }

            // on rafraîchit le menu des tranches horaires
            if (Globals.IsMajuroFlag)
                Globals.StarterMainForm.FillMenuMcd();
            else if (Globals.TunnelInstance != null)
                Globals.TunnelInstance.DoCmd("MENU_MCD", true);

            return true;
        }

        /// <summary>
        /// Saves only when something changed. If the save fails, the form stays open and _saved
        /// stays false.
        /// </summary>
        private void buttonOk_Click(object sender, System.EventArgs e)
        {
            // valider
            if (IsModified)
            {
                if (!Save())
                    return;
                // Set before Close so the closing handler does not ask about changes that are
                // already saved.
                _saved = true;
            }
            Close();
        }

        /// <summary>
        /// After confirmation, removes the slot row for the current hour, refreshes the menu and
        /// closes. A failed delete leaves the form open.
        /// </summary>
        private void buttonItemDelete_Execute(object sender, System.EventArgs e)
        {
            // suppression de la tranche horaire
            if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "This action will abort all modifications. Continue anyway ?", "Cette action est irréversible. Continuer quand même ?", "Diese Aktion ist irreversibel. Trotzdem weiter?")))
                return;

            // on delete de la BDD la ligne de la tranche horaire
            string sql = string.Format("delete from hcd_mcd where hcd_heure = '{0}'", _heure.ToString().PadLeft(2, '0'));
            using (SqlCommand command = new SqlCommand(sql))
            {
                if (!Api.SqlExec(Globals.RepDataValue, command))
                    return;
            }
            // The row no longer exists, so any pending edits are dropped without a prompt on
            // close.
            _saved = true;

            // on rafraîchit le menu des tranches horaires
            if (Globals.IsMajuroFlag)
                Globals.StarterMainForm.FillMenuMcd();
            else if (Globals.TunnelInstance != null)
                Globals.TunnelInstance.DoCmd("MENU_MCD", true);

            // on ferme cette fenêtre
            Close();
        }

        /// <summary>
        /// Moves the edited row to another hour (1 to 23). Pending edits can be saved first, and
        /// the new hour is saved later by OK.
        /// </summary>
        private void buttonItemChangeHour_Execute(object sender, System.EventArgs e)
        {
            // on valide les éventuelles modifs en cours
            if (IsModified && Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 9)))
                if (!Save())
                    return;

            // on saisit un nouveau numéro de tranche horaire
            int h = Dialogs.AskInt(_Divers.Iif_langue(Globals.Langue, "Modify the time-slot number", "Saisissez le numéro de la tranche horaire", "Nummer der Mdifikation der Zeileneinheit"), 1, 1, 23);
            // int.MinValue is taken as the cancel result of the input dialog.
            if (h == int.MinValue)
                return;

            // on teste que la tranche horaire n'existe pas déjà
            object existing = MercatorController.xFunctions.xLookUp("id", "intblasv_code", "id_hcd<>'" + h.ToString().PadLeft(2, '0'), "intblasv_code");
            // A null lookup result stops the change without a message.
            if (existing == null)
                return;

            // A non-empty lookup result, or the same hour again, is refused with a message.
            if (existing.ToString() != "" || h == _heure)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "This machine group generally exists in the selected time-slot.", "Ce groupe de machine existe anormalement dans la tranche horaire sélectionnée.", "Diese Maschine existiert normalerweise in der ausgewählten Zeitspanne."));
                return;
            }

            // on modifie le paramètre
            _heure = h;

            // on modifie le title
            SetTitle();

            // j'ai besoin de ça pour valider l'enregistrement dans la bindingsource
            _dt.Rows[0]["ID"] = _dt.Rows[0]["ID"];
        }

        /// <summary>
        /// Closing with unsaved edits asks the user, and answering no cancels the close.
        /// </summary>
        private void McdForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            if (IsModified)
            {
                if (!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8)))
                    e.Cancel = true;
            }
        }

        /// <summary>
        /// Opens the connector with the configured host options, then runs ExportMcdItems on a
        /// background worker behind a wait window. If the connection fails, nothing else happens.
        /// </summary>
        private void buttonExport_Click(object sender, System.EventArgs e)
        {
            // on se connecte au serveur
            int timeout = Api.ValSafeInt(_dicoOptions[".stcptimeout"]) * 1000;
            if (timeout > 0)
                McdConnector.ReceiveTimeoutDefault = timeout;
            _connector = new McdConnector();
            if (!_connector.ConnectToServer(_dicoOptions[".ip"], _dicoOptions[".stcpip"]))
                return;

            WaitStatic.WaitWindow(_Divers.Iif_langue(Globals.Langue, "Exportation", "Exportation", "Exportation"));
            new ExclusiveBackgroundWorker(null, new DoWorkEventHandler(workerExport_DoWork),
                new ProgressChangedEventHandler(workerExport_ProgressChanged),
                new RunWorkerCompletedEventHandler(workerExport_RunWorkerCompleted), true);
        }

        /// <summary>
        /// Runs off the UI thread. It sets Api.IsWeb to true for the duration of the transfer and
        /// restores the previous value afterwards. Errors are collected in worker.SbError, and the
        /// completion handler reads them.
        /// </summary>
        private void workerExport_DoWork(object sender, DoWorkEventArgs e)
        {
            // worker en différé
            ExclusiveBackgroundWorker worker = (ExclusiveBackgroundWorker)sender;
            bool wasWeb = Api.IsWeb;
            Api.IsWeb = true;   // ce worker travaille en ip / tcpip
            worker.SbError = new StringBuilder();
            bool ok = McdClientStatic.ExportMcdItems(_connector, _dicoBase, _dicoOptions, worker.SbError, worker);
            Api.IsWeb = wasWeb;
        }

        /// <summary>
        /// Each report carries an object[] of {descriptor, result}. On Ok with a record index, the
        /// checkbox text gains "h" plus the index, so index 7 appends "h7".
        /// </summary>
        private void workerExport_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // retour en différé de la requête
            object[] state = (object[])e.UserState;
            McdItemDescriptor item = (McdItemDescriptor)state[0];
            item.Value = (McdItemDescriptor.McdItemValueEnum)state[1];
            if (item.Value == McdItemDescriptor.McdItemValueEnum.Ok)
            {
                // on affiche le numéro d'enregistrement
                if (item.RecordIndex > -1)
                {
                    McdCheckBox checkBox = item.BoundCheckBox;
                    checkBox.Text += "h" + item.RecordIndex.ToString();
                }
            }
        }

        /// <summary>
        /// Releases the connector, clears the wait window and reports the outcome.
        /// </summary>
        private void workerExport_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // fin de l'opération
            ExclusiveBackgroundWorker worker = (ExclusiveBackgroundWorker)sender;
            _connector.Dispose();
            _connector = null;

            WaitStatic.WaitClear();
            // on affiche un message d'erreur si besoin
            if (worker.SbError.Length > 0)
            {
                // Text without "ORA-" is shown in a plain dialog. Otherwise a header line and a
                // carriage return are put in front of it, and the text is opened as a file.
                if (Api.At("ORA-", worker.SbError.ToString(), 2) <= 0)
                {
                    // message simple
                    Dialogs.Stop(worker.SbError.ToString());
                    return;
                }
                // on affiche l'erreur d'Oracle
                worker.SbError.Insert(0, _Divers.Iif_langue(Globals.Langue, "Unfortunately the machine group was not exported.", "Malheureusement le groupe de machine n'a pas été exporté.", "Unglücklicherweise wurde die Maschinengruppe nicht exportiert.") + Api.Chr(13));
                _Divers.OpenTextAsFile(worker.SbError);
                return;
            }

            // With no error text, a recorded exception means the run failed, and the memory
            // message is shown.
            if (worker.ExceptionDuringDoWork != null)
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Unfortunately the machine group was not exported: lack of memory.", "Malheureusement le groupe de machine n'a pas été exporté: manque de mémoire.", "Machinengruppe kann nicht exportiert werden: lackt_de_mémoire"), this);
        }

        /// <summary>
        /// Same sequence as the export, but the worker calls RunMcdImport.
        /// </summary>
        private void buttonImport_Click(object sender, System.EventArgs e)
        {
            // on se connecte au serveur
            int timeout = Api.ValSafeInt(_dicoOptions[".stcptimeout"]) * 1000;
            if (timeout > 0)
                McdConnector.ReceiveTimeoutDefault = timeout;
            _connector = new McdConnector();
            if (!_connector.ConnectToServer(_dicoOptions[".ip"], _dicoOptions[".stcpip"]))
                return;

            WaitStatic.WaitWindow(_Divers.Iif_langue(Globals.Langue, "Importation", "Importation", "Importation"));
            new ExclusiveBackgroundWorker(null, new DoWorkEventHandler(workerImport_DoWork),
                new ProgressChangedEventHandler(workerImport_ProgressChanged),
                new RunWorkerCompletedEventHandler(workerImport_RunWorkerCompleted), true);
        }

        /// <summary>
        /// Same flow as workerExport_DoWork, calling RunMcdImport: Api.IsWeb is switched for the
        /// transfer, and errors go into worker.SbError.
        /// </summary>
        private void workerImport_DoWork(object sender, DoWorkEventArgs e)
        {
            // worker en différé
            ExclusiveBackgroundWorker worker = (ExclusiveBackgroundWorker)sender;
            bool wasWeb = Api.IsWeb;
            Api.IsWeb = true;   // ce worker travaille en ip / tcpip
            worker.SbError = new StringBuilder();
            bool ok = McdClientStatic.RunMcdImport(_connector, _dicoBase, _dicoOptions, worker.SbError, worker);
            Api.IsWeb = wasWeb;
        }

        /// <summary>
        /// Same handling as the export progress: a successful item with a record index gets "h"
        /// plus that index added to its checkbox text.
        /// </summary>
        private void workerImport_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // retour en différé de la requête
            object[] state = (object[])e.UserState;
            McdItemDescriptor item = (McdItemDescriptor)state[0];
            item.Value = (McdItemDescriptor.McdItemValueEnum)state[1];
            if (item.Value == McdItemDescriptor.McdItemValueEnum.Ok)
            {
                // on affiche le numéro d'enregistrement
                if (item.RecordIndex > -1)
                {
                    McdCheckBox checkBox = item.BoundCheckBox;
                    checkBox.Text += "h" + item.RecordIndex.ToString();
                }
            }
        }

        /// <summary>
        /// Mirrors the export completion: the connector is disposed, the wait window cleared and
        /// the errors reported.
        /// </summary>
        private void workerImport_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // fin de l'opération
            ExclusiveBackgroundWorker worker = (ExclusiveBackgroundWorker)sender;
            _connector.Dispose();
            _connector = null;

            WaitStatic.WaitClear();
            // on affiche un message d'erreur si besoin
            if (worker.SbError.Length > 0)
            {
                // Same split as the export: text without "ORA-" goes to a dialog, and Oracle text
                // gets a header and opens as a file.
                if (Api.At("ORA-", worker.SbError.ToString(), 2) <= 0)
                {
                    // message simple
                    Dialogs.Stop(worker.SbError.ToString());
                    return;
                }
                // on affiche l'erreur d'Oracle
                worker.SbError.Insert(0, _Divers.Iif_langue(Globals.Langue, "Unfortunately the machine group was not exported.", "Malheureusement le groupe de machine n'a pas été exporté.", "Unglücklicherweise wurde die Maschinengruppe nicht exportiert.") + Api.Chr(13));
                _Divers.OpenTextAsFile(worker.SbError);
                return;
            }

            // Empty error text with a recorded exception ends on the memory message.
            if (worker.ExceptionDuringDoWork != null)
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Unfortunately the machine group was not imported: lack of memory.", "Malheureusement le groupe de machine n'a pas été importé: manque de mémoire.", "Machinengruppe kann nicht importiert werden: lackt_de_mémoire"), this);
        }

        #endregion

        #region Méthodes internes
        /// <summary>
        /// Builds the map from code to value out of either the dbf file or the database. Returns
        /// null when no table can be read. When a code appears more than once, the first row wins.
        /// </summary>
        internal static Dictionary<string, string> LoadOptions()
        {
            // on traduit la table en une table clé/valeur
            DataTable dt = null;
            // Hosted mode reads the local dbf file. Otherwise the values come from the INTLOG
            // query.
            if (Globals.HostedInVfpFlag)
            {
                // on lit les valeurs dans le dbf des asservissements
                dt = Api.DataTableFromDbf(Globals.RepDataValue + "\\intblasv.dbf");
                if (dt != null)
                {
                    // supprime la ligne R/FFFFFFFF
                    foreach (DataRow row in dt.Select("intblasv_code='FFFFFFFF'"))
                        dt.Rows.Remove(row);
                    // In starter mode, values from INTLOG overwrite the dbf value of the row with
                    // the same code.
                    if (Globals.StarterFlag)
                    {
                        DataSet ds = Api.Zselect(Globals.RepDataValue,
                            "SELECT  INTCODE,INTBLASV_CODE  FROM INTLOG ORDER BY INTCODE");
                        if (ds != null)
                        {
                            foreach (DataRow dbRow in ds.Tables[0].Rows)
                            {
                                DataRow[] found = dt.Select(string.Format("intblasv_code='{0}'", dbRow["intblasv_code"]));
                                if (found.Length > 0)
                                    found[0]["asserv"] = dbRow["asserv"].ToString().TrimEnd();
                            }
                        }
                    }
                }
            }
            else
            {
                // on lit les valeurs dans la base
                DataSet ds = Api.Zselect(Globals.RepDataValue,
                    "SELECT INTACODE , INTBLASV_CODE FROM INTLOG WlgE='ESCLAVE'");
                if (ds != null)
                    dt = ds.Tables[0];
            }
            if (dt == null)
                return null;

            // on supprime les espaces à droite
            Api.TrimEndDataTable(dt);

            // on construit le dictionnaire clé/valeur
            Dictionary<string, string> options = new Dictionary<string, string>();
            foreach (DataRow row in dt.Rows)
            {
                if (!options.ContainsKey(row["intblasv_code"].ToString()))
                    options.Add(row["intblasv_code"].ToString(), row["asserv"].ToString());
            }
            return options;
        }
        #endregion

        #region Méthodes statiques publiques
        /// <summary>
        /// Opens the Normal-mode form for the current clock hour. An already open Normal form is
        /// brought to front instead, and the other forms must close before a new one opens.
        /// </summary>
        public static void ShowStatic()
        {
            // la fiche est déjà affichée ?
            List<Form> openForms = _Divers.OpenFormsByType(typeof(McdForm));
            foreach (McdForm openForm in openForms)
            {
                if (openForm._mode == McdClasses.McdFormMode.Normal)
                {
                    openForm.BringToFront();
                    return;
                }
            }
            if (!_Divers.CloseAllForms())
                return;

            // on lit les paramètres
            Dictionary<string, string> options = LoadOptions();
            if (options == null)
                return;
            // The connector needs non-empty .ip and .stcpip options, and key "005" must be
            // present. Otherwise the form is not opened.
            if (!options.ContainsKey(".ip") || options[".ip"] == "" || !options.ContainsKey(".stcpip") || options[".stcpip"] == "" || !options.ContainsKey("005"))
            {
                Dialogs.Stop(string.Format(_Divers.Iif_langue(Globals.Langue, "Historic parameters are false.\r\n\r\n'{0}'", "Erreur de paramètre historique '{0}'.", "Fehler im dem historischen Parameter '{0}'."), StringPool.GetString(729046)) + "\r\n\r\nVous ne pouvez pas gérer les groupes de machines !");
                return;
            }

            // on teste la présence des asservissements
            foreach (SigBase sig in RennoRio.Sig._SigsStatic.SigRegistry)
            {
                // Each registered signal with a field named Letter1 + "1" needs both of its
                // prefixed keys. For letter A, that means "intblasv_code_A" and "INTACODE_A".
                if (sig.FieldList.ContainsKey(sig.Letter1 + "1"))
                {
                    foreach (string prefix in new string[] { "intblasv_code_", "INTACODE_" })
                    {
                        if (!options.ContainsKey(prefix + sig.Letter1))
                        {
                            Dialogs.Stop(string.Format(_Divers.Iif_langue(Globals.Langue, "Historic parameters are false.\r\n\r\n'{0}'", "Erreur de paramètre historique '{0}'.", "Fehler im dem historischen Parameter '{0}'."), StringPool.GetString(729046)) + "\r\n\r\nVous ne pouvez pas avoir la configuration de la HDD_nn MCD" + prefix + sig.Letter1);
                            return;
                        }
                    }
                }
            }

            int heure = DateTime.Now.Hour;
            string sql = string.Format("select * from hcd_mcd where hcd_heure = '{0}'", heure.ToString().PadLeft(2, '0'));
            Dictionary<McdBaseDicoKeyEnum, McdItemDescriptor> dicoBase;
            // The hour passed to the form is the one LoadExportTable returns, not the clock hour.
            // It drives the title and whether Delete is enabled.
            DataTable dt = McdClientStatic.LoadExportTable(sql, options, out dicoBase, out heure);
            // on affiche la fiche
            McdForm form = new McdForm(McdClasses.McdFormMode.Normal, heure, dt, dicoBase, options);
            form.Show(Globals.ScreenWindow);
        }

        /// <summary>
        /// Opens the Param form for the given hour. Each hour has at most one such form, and a
        /// second request brings it to front.
        /// </summary>
        public static void ShowStaticParam(int heure)
        {
            // la fiche est déjà affichée ?
            List<Form> openForms = _Divers.OpenFormsByType(typeof(McdForm));
            foreach (McdForm openForm in openForms)
            {
                if (openForm._mode == McdClasses.McdFormMode.Param)
                {
                    if (openForm._heure == heure)
                    {
                        openForm.BringToFront();
                        return;
                    }
                }
            }

            // on lit les paramètres
            Dictionary<string, string> options = LoadOptions();
            if (options == null)
                return;
            // on teste la présence du paramètre secondaire
            if (!options.ContainsKey("005"))
            {
                Dialogs.Stop("Malheureusement, il manque l'association asservissement secondaire n°5 !");
                return;
            }

            string sql = string.Format("select * from hcd_mcd where hcd_heure = '{0}'", heure.ToString().PadLeft(2, '0'));

            Dictionary<McdBaseDicoKeyEnum, McdItemDescriptor> dicoBase;
            int loadedHour;
            DataTable dt = McdClientStatic.LoadExportTable(sql, options, out dicoBase, out loadedHour);
            // Accepting the loaded values sets the row to Unchanged, so IsModified reports only
            // edits the user makes.
            dt.AcceptChanges();

            // on affiche la fiche
            McdForm form = new McdForm(McdClasses.McdFormMode.Param, heure, dt, dicoBase, null);
            form.Show(Globals.ScreenWindow);
        }

        #endregion

        #region Méthodes publiques surchargées
        /// <summary>
        /// Disposes the designer's component container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }
        #endregion

        #region Designer
        /// <summary>
        /// Designer layout. The button panel docks at the bottom, export/import sits above it and
        /// the main panel fills the rest. Delete and change-hour are sub-items of buttonDelete.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(McdForm));
            panelBoutons = new BleuPro();
            buttonDelete = new ButtonXPro();
            buttonItemDelete = new ButtonItemPro();
            buttonItemChangeHour = new ButtonItemPro();
            buttonOk = new ButtonXPro();
            buttonCancel = new ButtonXPro();
            panelExportImport = new Panel();
            buttonExport = new ButtonX();
            buttonImport = new ButtonX();
            panelMain = new Panel();
            groupboxDispo = new GroupBox();
            groupboxNonDispo = new GroupBox();
            panelBoutons.SuspendLayout();
            panelExportImport.SuspendLayout();
            panelMain.SuspendLayout();
            SuspendLayout();
            // 
            // panelBoutons
            // 
            panelBoutons.Controls.Add(buttonDelete);
            panelBoutons.Controls.Add(buttonOk);
            panelBoutons.Controls.Add(buttonCancel);
            panelBoutons.Dock = DockStyle.Bottom;
            panelBoutons.Location = new System.Drawing.Point(0, 442);
            panelBoutons.MaximumSize = new System.Drawing.Size(0, 0);
            panelBoutons.MinimumSize = new System.Drawing.Size(0, 0);
            panelBoutons.Name = StringPool.GetString(730301);
            panelBoutons.PrefUserName = null;
            panelBoutons.Size = new System.Drawing.Size(784, 58);
            panelBoutons.TabIndex = 1;
            // 
            // buttonDelete
            // 
            buttonDelete.AccessibleRole = AccessibleRole.PushButton;
            buttonDelete.DialogResult = DialogResult.Cancel;
            buttonDelete.Font = new System.Drawing.Font(StringPool.GetString(21598), 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            buttonDelete.Image = Resources2.wrem32;
            buttonDelete.Location = new System.Drawing.Point(22, 6);
            buttonDelete.Name = StringPool.GetString(730326);
            buttonDelete.Size = new System.Drawing.Size(120, 48);
            buttonDelete.SubItems.AddRange(new BaseItem[] { buttonItemDelete, buttonItemChangeHour });
            buttonDelete.SubItemsExpandWidth = 16;
            buttonDelete.TabIndex = 0;
            buttonDelete.Text = StringPool.GetString(21499);
            buttonDelete.TextE = StringPool.GetString(21518);
            buttonDelete.TextN = StringPool.GetString(21531);
            // 
            // buttonItemDelete
            // 
            buttonItemDelete.GlobalItem = false;
            buttonItemDelete.Image = Resources2.wrem16;
            buttonItemDelete.Image32 = Resources2.wrem32;
            buttonItemDelete.Name = StringPool.GetString(730359);
            buttonItemDelete.Text = StringPool.GetString(21499);
            buttonItemDelete.TextE = StringPool.GetString(21518);
            buttonItemDelete.TextN = StringPool.GetString(21531);
            buttonItemDelete.Execute += new ButtonItemPro.ExecuteHandler(buttonItemDelete_Execute);
            // 
            // buttonItemChangeHour
            // 
            buttonItemChangeHour.GlobalItem = false;
            buttonItemChangeHour.Image = Resources2.wadd16;
            buttonItemChangeHour.Image32 = Resources2.wadd32;
            buttonItemChangeHour.Name = StringPool.GetString(730398);
            buttonItemChangeHour.Text = StringPool.GetString(21423);
            buttonItemChangeHour.TextE = StringPool.GetString(21442);
            buttonItemChangeHour.TextN = StringPool.GetString(21461);
            buttonItemChangeHour.Execute += new ButtonItemPro.ExecuteHandler(buttonItemChangeHour_Execute);
            // 
            // buttonOk
            // 
            buttonOk.AccessibleRole = AccessibleRole.PushButton;
            buttonOk.Font = new System.Drawing.Font(StringPool.GetString(21598), 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            buttonOk.Image = Resources2.saveclose32;
            buttonOk.Location = new System.Drawing.Point(622, 5);
            buttonOk.Name = StringPool.GetString(352775);
            buttonOk.Size = new System.Drawing.Size(120, 48);
            buttonOk.SubItemsExpandWidth = 16;
            buttonOk.TabIndex = 2;
            buttonOk.Text = StringPool.GetString(352808);
            buttonOk.TextE = StringPool.GetString(352831);
            buttonOk.TextN = StringPool.GetString(352840);
            buttonOk.Click += new System.EventHandler(buttonOk_Click);
            // 
            // buttonCancel
            // 
            buttonCancel.AccessibleRole = AccessibleRole.PushButton;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Font = new System.Drawing.Font(StringPool.GetString(21598), 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            buttonCancel.Image = Resources2.cancelclose32;
            buttonCancel.Location = new System.Drawing.Point(490, 6);
            buttonCancel.Name = StringPool.GetString(352855);
            buttonCancel.Size = new System.Drawing.Size(120, 48);
            buttonCancel.SubItemsExpandWidth = 16;
            buttonCancel.TabIndex = 1;
            buttonCancel.Text = StringPool.GetString(8831);
            buttonCancel.TextE = StringPool.GetString(22144);
            buttonCancel.TextN = StringPool.GetString(352888);
            buttonCancel.Click += new System.EventHandler(buttonCancel_Click);
            // 
            // panelExportImport
            // 
            panelExportImport.Controls.Add(buttonExport);
            panelExportImport.Controls.Add(buttonImport);
            panelExportImport.Dock = DockStyle.Bottom;
            panelExportImport.Location = new System.Drawing.Point(0, 379);
            panelExportImport.Name = StringPool.GetString(24727);
            panelExportImport.Size = new System.Drawing.Size(784, 63);
            panelExportImport.TabIndex = 2;
            // 
            // buttonExport
            // 
            buttonExport.AccessibleRole = AccessibleRole.PushButton;
            buttonExport.ColorTable = eButtonColor.OrangeWithBackground;
            buttonExport.DialogResult = DialogResult.Cancel;
            buttonExport.Location = new System.Drawing.Point(89, 19);
            buttonExport.Name = StringPool.GetString(730433);
            buttonExport.Size = new System.Drawing.Size(213, 24);
            buttonExport.TabIndex = 0;
            buttonExport.Text = "Machines nicht zur Verfügung";
            buttonExport.Click += new System.EventHandler(buttonExport_Click);
            // 
            // buttonImport
            // 
            buttonImport.AccessibleRole = AccessibleRole.PushButton;
            buttonImport.ColorTable = eButtonColor.OrangeWithBackground;
            buttonImport.DialogResult = DialogResult.Cancel;
            buttonImport.Location = new System.Drawing.Point(470, 19);
            buttonImport.Name = StringPool.GetString(671848);
            buttonImport.Size = new System.Drawing.Size(213, 24);
            buttonImport.TabIndex = 1;
            buttonImport.Text = "Verfügbare Maschinen";
            buttonImport.Click += new System.EventHandler(buttonImport_Click);
            // 
            // panelMain
            // 
            panelMain.Controls.Add(groupboxDispo);
            panelMain.Controls.Add(groupboxNonDispo);
            panelMain.Dock = DockStyle.Fill;
            panelMain.Location = new System.Drawing.Point(0, 0);
            panelMain.Name = StringPool.GetString(730458);
            panelMain.Size = new System.Drawing.Size(784, 379);
            panelMain.TabIndex = 3;
            // 
            // groupboxDispo
            // 
            groupboxDispo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            groupboxDispo.Location = new System.Drawing.Point(396, 11);
            groupboxDispo.Name = StringPool.GetString(730477);
            groupboxDispo.Size = new System.Drawing.Size(375, 357);
            groupboxDispo.TabIndex = 3;
            groupboxDispo.TabStop = false;
            groupboxDispo.Text = "Verfügbare Maschinen";
            // 
            // groupboxNonDispo
            // 
            groupboxNonDispo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            groupboxNonDispo.Location = new System.Drawing.Point(12, 11);
            groupboxNonDispo.Name = StringPool.GetString(730506);
            groupboxNonDispo.Size = new System.Drawing.Size(375, 357);
            groupboxNonDispo.TabIndex = 2;
            groupboxNonDispo.TabStop = false;
            groupboxNonDispo.Text = "Machines nicht zur Verfügung";
            // 
            // McdForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(784, 500);
            Controls.Add(panelMain);
            Controls.Add(panelExportImport);
            Controls.Add(panelBoutons);
            FormBorderStyle = FormBorderStyle.Fixed3D;
            Icon = (System.Drawing.Icon)resources.GetObject(StringPool.GetString(9451));
            MaximizeBox = false;
            Name = StringPool.GetString(730535);
            Text = "Machine";
            FormClosing += new FormClosingEventHandler(McdForm_FormClosing);
            Load += new System.EventHandler(McdForm_Load);
            Resize += new System.EventHandler(McdForm_Resize);
            panelBoutons.ResumeLayout(false);
            panelExportImport.ResumeLayout(false);
            panelMain.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion
    }
}

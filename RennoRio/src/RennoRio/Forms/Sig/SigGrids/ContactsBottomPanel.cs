/*
 * A toolbar control whose four buttons manage the contacts linked to the record shown in a
 * SigForm. The handlers find the record's key through the form's module letter, e.g. Letter1 "c"
 * reads column "c_tact_id". Linking and unlinking write or delete rows in the pmtact table keyed
 * by contact id, record key and module name, and then ask the Contacts grid to reload. Creating a
 * contact instead opens a contact form prefilled from the record and gives it a callback that
 * reloads the grid when that form reports changes.
 */
namespace RennoRio.Forms.Sig.SigGrids
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    using MercatorApi;
    using RennoRio.Delegates;
    using RennoRio.Forms.Sig.SigClasses;
    using RennoRio.Sig;


    [ToolboxItem(false)]
    public class ContactsBottomPanel : UserControl
    {

        /// <summary>
        /// The record form whose DataSourceRow and SigData (Letter1, Module) identify the record
        /// that contacts are linked to; every handler dereferences it.
        /// </summary>
        SigForm mForm;
        /// <summary>
        /// The contacts grid; its DataSource and current row drive unlinking, and its
        /// RefreshContent is called after each successful change.
        /// </summary>
        Contacts mContacts;

        private IContainer components = null;
        private DevComponents.DotNetBar.ButtonX btnAddNewContact;
        private DevComponents.DotNetBar.ButtonX btnAddContactLink;
        private DevComponents.DotNetBar.ButtonX btnUnlinkContact;
        private DevComponents.DotNetBar.ButtonX btnDeleteAll;

        /// <summary>
        /// Panel to manage contacts
        /// </summary>
        /// <param name="sigForm"></param>
        /// <param name="contacts"></param>
        public ContactsBottomPanel(SigForm sigForm, Contacts contacts)
        {

            mForm = sigForm;
            mContacts = contacts;

            InitializeComponent();
            // Set after InitializeComponent so the global form colour overrides any designer
            // value.
            BackColor = Globals.FormBackColorValue;

            // Iif_langue picks one of the three texts according to Globals.Langue; the same
            // pattern is used for every tooltip and prompt below.
            btnAddContactLink.Tooltip = _Divers.Iif_langue(
                Globals.Langue, "Link a contact to this record", "Attacher un contact à ce dossier",
                "Ligar um contacto a este dossier");
            btnAddNewContact.Tooltip = _Divers.Iif_langue(Globals.Langue, "Create a new contact", "Crear un nuevo contacto",
                "Criar um novo contacto");
            btnUnlinkContact.Tooltip = _Divers.Iif_langue(Globals.Langue, "Remove the contact from this record",
                "Desligar o contacto deste dossier", "Desligar o contacto deste dossier");
            btnDeleteAll.Tooltip = _Divers.Iif_langue(
                Globals.Langue, "Remove all contacts from this record", "Retirar todos los contactos de este registro",
                "Remover todos as contactos deste percurso");


        }

        //-------------------------------------------------------------------------------
        // Add a new contact from the organisation identity sheet
        //-------------------------------------------------------------------------------

        void OnBtnAdd_click(object sender, EventArgs e)
        {
            // An empty key means the record has not been saved yet, so there is nothing to attach
            // a contact to.
            String tactId = mForm.DataSourceRow[mForm.SigData.Letter1 + "_tact_id"].ToString().Trim();
            if (tactId == "")
            {
                return;
            }
            // Only the result's tact column layout is needed, to build a fresh row; a null DataSet
            // means the query failed.
            DataSet ds = Api.Zselect(Globals.RepData, "Select * from tact Where tact_id = 0");
            if (ds == null)
            {
                return;
            }
            DataRow rec = ds.Tables[0].NewRow();
            // The row is reset and added to the table before FillNewRecord, so the contact module
            // fills its defaults into an attached row.
            Api.DataRowResetContent(rec);
            ds.Tables[0].Rows.Add(rec);
            SigBase tactSig = _SigsStatic.SigByModule(_SigEnum.TACT);
            tactSig.FillNewRecord(ds.Tables[0], false);

            // Systematically inherit link-ups

            foreach (DataColumn dataColumn in mForm.DataSource.Columns)
            {
                // Substring(1) drops the module letter, e.g. "c_tact_id" becomes "_TACT_ID" after
                // ToUpper; the record's own key must not be copied into the new contact.
                if (dataColumn.ColumnName.Substring(1).ToUpper() == "_TACT_ID")
                {
                    continue; // Skip the primary key
                }
                // Contact fields flagged as not duplicable keep the defaults from FillNewRecord
                // instead of inheriting the record's value.
                if (tactSig.FieldList.ContainsKey(tactSig.Letter1 + dataColumn.ColumnName.Substring(1)) && !tactSig.FieldList[tactSig.Letter1 + dataColumn.ColumnName.Substring(1)].IsDuplicable)
                {
                    continue;
                } String field2Name = dataColumn.ColumnName;
                // Maps a record column to the contact column with the same suffix, e.g. "c_city"
                // with a tact letter "L" becomes "L_city".
                String field1Name = tactSig.Letter1 + field2Name.Substring(1, field2Name.Length - 1);
                // Columns with no contact counterpart are skipped.
                if (!ds.Tables[0].Columns.Contains(field1Name))
                {
                    continue;
                }
                // Columns whose types differ are also skipped, so the assignment below never has
                // to convert a value.
                if (dataColumn.DataType != ds.Tables[0].Columns[field1Name].DataType)
                {
                    continue;
                }
                ds.Tables[0].Rows[0][field1Name] = mForm.DataSourceRow[field2Name];
            }
            // Read opens the contact form on the prepared table; null means no form was opened, so
            // no link details are attached.
            SigForm sigform = tactSig.Read(null, ds.Tables[0]);

            if (sigform == null)
            {
                return;
            }
            sigform.DataSourceRow["link_order"] = ""; 

            // Passes the module and record key to the contact form, together with
            // OnTactFormChanges, so this grid reloads when that form reports changes.
            sigform.TactSigDetails =
                new TactSigInfo(mForm.SigData.Module, mForm.DataSourceRow[mForm.SigData.Letter1 + "_tact_id"].ToString(),
                                    new GenericDelegateVoidNoParam(OnTactFormChanges));
            return;
        }

        //-------------------------------------------------------------------------------
        // Add a contact by inverse pointing
        //-------------------------------------------------------------------------------

        void OnBtnAddLink_click(object sender, EventArgs e)
        {
            String tactId = mForm.DataSourceRow[mForm.SigData.Letter1 + "_tact_id"].ToString().Trim();
            if (tactId == "")
            {
                return;
            }
            // An empty answer, e.g. a cancelled prompt, ends the operation.
            String tactNomfirs = Dialogs.AskString(_Divers.Iif_langue(Globals.Langue, 
                "Enter a contact identification", "Índica a una identificación del contacto",
                "Indique uma identificação de contacto"), "", true);
            if (tactNomfirs == "")
            {
                return;
            }
            SigBase intactSig = _SigsStatic.SigByModule(_SigEnum.TACT);
            // Search resolves the typed identification to a single contact row, or null when none
            // is chosen.
            DataRow intactRow = intactSig.Search(tactNomfirs, "");
            if (intactRow == null)
            {
                return;
            }
            // Values are positional, so their order must match pmtact's columns; the unlink
            // queries expect the contact id in old_id and the record key in new_id.
            String sql = "Insert Into pmtact Values(@id, @new, @module)";
            using (var cnx = new MercatorSqlConnection(Globals.RepDataValue, true))
            {
                // A null connection means it could not be opened; the method exits without
                // reloading the grid.
                if (cnx.Connection == null)
                {
                    return;
                }
                using (var cmd = new System.Data.SqlClient.SqlCommand(sql))
                {
                    cmd.CommandTimeout = Globals.SqlTimeoutSeconds;
                    cmd.Connection = cnx.Connection;
                    cmd.Parameters.AddWithValue("@id", intactRow["tact_id"]);
                    cmd.Parameters.AddWithValue("@new", mForm.DataSourceRow[mForm.SigData.Letter1 + "_tact_id"]);
                    cmd.Parameters.AddWithValue("@module", mForm.SigData.Module.ToString());
                    // This insert can fail if it already exists
                    try
                    {
                        int nbrAffected = cmd.ExecuteNonQuery();
                    }
                    catch (System.Data.SqlClient.SqlException ex)
                    {
                        // A duplicate link is recognised only by the server's message text and
                        // gets a friendly warning; any other SQL error is reported through
                        // Zstoperror.
                        if (ex.Message.IndexOf("Cannot insert as a duplicate") > -1)
                        {
                            Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, 
                                "*This record already exists as a contact", "*This record already exists as a contact",
                                "*This record already exists as a contact"));
                        }
                        else
                        {
                            Api.Zstoperror("", cmd, ex as Exception);
                        }
                        // Every failure returns here, so the grid is reloaded only after a
                        // successful insert.
                        return;
                    }
                }
            }
            // Reloads the grid so the newly linked contact appears.
            mContacts.RefreshContent();
        }

        //-------------------------------------------------------------------------------
        // Unlink a contact
        //-------------------------------------------------------------------------------

        void OnBtnUnlinkTact_click(object sender, EventArgs e)
        {
            String tactId = mForm.DataSourceRow[mForm.SigData.Letter1 + "_tact_id"].ToString().Trim();
            if (tactId == "")
            {
                return;
            }
            // The selected grid row tells which contact to unlink; with no selection there is
            // nothing to do.
            if (mContacts._grid.CurrentRow == null)
            {
                return;
            }
            if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "*Unlink the contact from this record", "*Unlink the contact from this record",
                "*Unlink the contact from this record")))
            {
                return;
            }
            // Deletes one link only: that contact for this record, restricted to this module so
            // the same key under another module is left alone.
            String sql = "Delete From pmtact Where old_id = @oldId And new_id = @newId And module = @module";
            using (var cnx = new MercatorSqlConnection(Globals.RepDataValue, true))
            {
                if (cnx.Connection == null)
                {
                    return;
                }
                using (var cmd = new System.Data.SqlClient.SqlCommand(sql))
                {
                    cmd.Connection = cnx.Connection;
                    // The grid's hidden "_CONTACT_ID" column holds the linked contact's id, which
                    // matches old_id.
                    cmd.Parameters.AddWithValue("@oldId", mContacts._grid.CurrentRow.Cells["_CONTACT_ID"].Value);
                    cmd.Parameters.AddWithValue("@newId", mForm.DataSourceRow[mForm.SigData.Letter1 + "_tact_id"]);
                    cmd.Parameters.AddWithValue("@module", mForm.SigData.Module.ToString());
                    // SqlExec reports success as a bool; on false the grid is not reloaded.
                    bool status = Api.SqlExec(cmd);
                    if (!status)
                    {
                        return;
                    }
                }
            }
            mContacts.RefreshContent();
        }

        //-------------------------------------------------------------------------------
        // All unlink contacts
        //-------------------------------------------------------------------------------

        void OnBtnAllUnlink_click(object sender, EventArgs e)
        {
            // The grid must be bound to a DataTable; an empty table means there are no links to
            // remove.
            DataTable tab = (DataTable) mContacts._grid.DataSource;
            if (tab.Rows.Count == 0)
            {
                return;
            }
            if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "*Unlink all contacts from this record", "*Unlink all contacts from this record",
                "*Unlink all contacts from this record")))
            {
                return;
            }
            // Removes every link whose new_id is this record within this module, whatever the
            // contact.
            String sql = "Delete From pmtact Where new_id = @newId And module = @module";
            using (var cnx = new MercatorSqlConnection(Globals.RepDataValue, true))
            {
                if (cnx.Connection == null)
                {
                    return;
                }
                using (var cmd = new System.Data.SqlClient.SqlCommand(sql))
                {
                    cmd.Connection = cnx.Connection;
                    cmd.Parameters.AddWithValue("@newId", mForm.DataSourceRow[mForm.SigData.Letter1 + "_tact_id"]);
                    cmd.Parameters.AddWithValue("@module", mForm.SigData.Module.ToString());
                    bool status = Api.SqlExec(cmd);
                    if (!status)
                    {
                        return;
                    }
                }
            }
            mContacts.RefreshContent();

        }


        //-------------------------------------------------------------------------------
        // Another contact has been modified
        //-------------------------------------------------------------------------------

        void OnTactFormChanges()
        {
            // Invoked through the delegate stored in TactSigDetails when the contact form opened
            // by OnBtnAdd_click changes.
            mContacts.RefreshContent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds four 26x26 buttons on one row, at x = 14, 46, 78 and 110 (32 px apart), inside a
        /// 154x40 panel, and wires each Click event to its handler; the tooltips are set later in
        /// the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnAddNewContact = new DevComponents.DotNetBar.ButtonX();
            this.btnAddContactLink = new DevComponents.DotNetBar.ButtonX();
            this.btnUnlinkContact = new DevComponents.DotNetBar.ButtonX();
            this.btnDeleteAll = new DevComponents.DotNetBar.ButtonX();
            this.SuspendLayout();
            // 
            // btnAddNewContact
            // 
            this.btnAddNewContact.AccessibleRole = AccessibleRole.PushButton;
            this.btnAddNewContact.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnAddNewContact.Image = Dialogs2.Resources2.waddn16;
            this.btnAddNewContact.Location = new Point(14, 7);
            this.btnAddNewContact.Name = "btnAddNewContact";
            this.btnAddNewContact.Size = new Size(26, 26);
            this.btnAddNewContact.TabIndex = 0;
            this.btnAddNewContact.Click += new EventHandler(this.OnBtnAdd_click);
            // 
            // btnAddContactLink
            // 
            this.btnAddContactLink.AccessibleRole = AccessibleRole.PushButton;
            this.btnAddContactLink.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnAddContactLink.Image = Dialogs2.Resources2.wins16;
            this.btnAddContactLink.Location = new Point(46, 7);
            this.btnAddContactLink.Name = "btnAddContactLink";
            this.btnAddContactLink.Size = new Size(26, 26);
            this.btnAddContactLink.TabIndex = 1;
            this.btnAddContactLink.Click += new EventHandler(this.OnBtnAddLink_click);
            // 
            // btnUnlinkContact
            // 
            this.btnUnlinkContact.AccessibleRole = AccessibleRole.PushButton;
            this.btnUnlinkContact.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnUnlinkContact.Image = Dialogs2.Resources2.wrem16;
            this.btnUnlinkContact.Location = new Point(78, 7);
            this.btnUnlinkContact.Name = "btnUnlinkContact";
            this.btnUnlinkContact.Size = new Size(26, 26);
            this.btnUnlinkContact.TabIndex = 2;
            this.btnUnlinkContact.Click += new EventHandler(this.OnBtnUnlinkTact_click);
            // 
            // btnDeleteAll
            // 
            this.btnDeleteAll.AccessibleRole = AccessibleRole.PushButton;
            this.btnDeleteAll.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnDeleteAll.Image = Dialogs2.Resources2.wdel16;
            this.btnDeleteAll.Location = new Point(110, 7);
            this.btnDeleteAll.Name = "btnDeleteAll";
            this.btnDeleteAll.Size = new Size(26, 26);
            this.btnDeleteAll.TabIndex = 3;
            this.btnDeleteAll.Click += new EventHandler(this.OnBtnAllUnlink_click);
            // 
            // ContactsBottomPanel
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.btnDeleteAll);
            this.Controls.Add(this.btnUnlinkContact);
            this.Controls.Add(this.btnAddContactLink);
            this.Controls.Add(this.btnAddNewContact);
            this.Name = "ContactsBottomPanel";
            this.Size = new Size(154, 40);
            this.ResumeLayout(false);
        }
        
    }
}

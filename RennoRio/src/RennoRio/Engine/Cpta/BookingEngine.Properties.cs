using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using RennoRio.Enums;
using RennoRio.Interfaces;

namespace RennoRio.Engine.Cpta
{
    /// <summary>
    /// Classe de gestion des écritures comptables
    /// </summary>
    public partial class BookingEngine : IEngine, IDisposable
    {
        #region Propriétés "Passerelles"

        /// <summary>
        /// DataRow associée à l'enregistrement CLIENT en cours.
        /// Renvoie <c>null</c> si la DataTable ne contient aucun enregistrement
        /// </summary>
        public DataRow CustomerRow
        {
            get
            {
                if (dataSetStore == null || (!dataSetStore.Tables.Contains("client") || dataSetStore.Tables["client"].Rows.Count == 0))
                    return null;
                return dataSetStore.Tables["client"].Rows[0];
            }
        }

        /// <summary>
        /// DataRow associée à l'enregistrement FOURNISSEUR en cours.
        /// Renvoie <c>null</c> si la DataTable ne contient aucun enregistrement
        /// </summary>
        public DataRow SupplierRow
        {
            get
            {
                if (dataSetStore == null || (!dataSetStore.Tables.Contains("fournisseur") || dataSetStore.Tables["fournisseur"].Rows.Count == 0))
                    return null;
                return dataSetStore.Tables["fournisseur"].Rows[0];
            }
        }

        /// <summary>
        /// DataRow associée à l'enregistrement PIEDS en cours.
        /// Renvoie <c>null</c> si la DataTable ne contient aucun enregistrement
        /// </summary>
        public DataRow PIEDS_C
        {
            get
            {
                if (dataSetStore == null || (!dataSetStore.Tables.Contains("piedcom") || dataSetStore.Tables["piedcom"].Rows.Count == 0))
                    return null;
                return dataSetStore.Tables["piedcom"].Rows[0];
            }
        }

        /// <summary>
        /// DataTable associée aux lignes du document en cours.
        /// Renvoie <c>null</c> si la DataTable n'existe pas
        /// </summary>
        public DataTable LIGNES_C
        {
            get
            {
                if (dataSetStore == null || !dataSetStore.Tables.Contains("lignecom"))
                    return null;
                return dataSetStore.Tables["lignecom"];
            }
        }

        /// <summary>
        /// DataTable associée aux lignes analytiques du document en cours.
        /// Renvoie <c>null</c> si la DataTable n'existe pas
        /// </summary>
        public DataTable LIGNES_C_ANA
        {
            get
            {
                if (dataSetStore == null || !dataSetStore.Tables.Contains("lignecom_ana"))
                    return null;
                return dataSetStore.Tables["lignecom_ana"];
            }
        }

        /// <summary>
        /// DataTable associée aux lignes ISTAT du document en cours.
        /// Renvoie <c>null</c> si la DataTable n'existe pas
        /// </summary>
        public DataTable LIGNES_ISTAT
        {
            get
            {
                if (dataSetStore == null || !dataSetStore.Tables.Contains("lignecom_istat"))
                    return null;
                return dataSetStore.Tables["lignecom_istat"];
            }
        }

        /// <summary>
        /// DataRow associée à l'enregistrement SEQUENCEAFAIRE en cours.
        /// Renvoie <c>null</c> si la DataTable ne contient aucun enregistrement
        /// </summary>
        public DataRow SEQUENC
        {
            get
            {
                if (dataSetStore == null || (!dataSetStore.Tables.Contains("sequencef") || dataSetStore.Tables["sequencef"].Rows.Count == 0))
                    return null;
                return dataSetStore.Tables["sequencef"].Rows[0];
            }
        }

        /// <summary>
        /// DataTable associée aux taxes applicables au document en cours
        /// </summary>
        public DataTable TVACODES
        {
            get
            {
                if (dataSetStore == null || !dataSetStore.Tables.Contains("tvacodes"))
                    return null;
                return dataSetStore.Tables["tvacodes"];
            }
        }

        #endregion

        #region Paramètres de la classe

        internal DataSet Data
        {
            // Returns the store directly, so a caller sees the same tables this instance reads
            // from and subscribes to.
            get => dataSetStore;
            set
            {
                // Setting null first detaches OnRowDeleted from the tables that were subscribed,
                // so a released DataSet no longer sets HasDeletedRows on this instance.
                if (value == null)
                {
                    if (dataSetStore != null)
                    {
                        foreach (var d in "piedcom,lignecom,lignecom_ana,lignecom_istat".Split(','))
                        {
                            if (Data.Tables.Contains(d))
                                dataSetStore.Tables[d].RowDeleted -= OnRowDeleted;
                        }
                    }
                }
                // The new store is assigned before the loop below, because that loop reads it
                // through Data.
                dataSetStore = value;
                if (dataSetStore != null)
                {
                    // Only these four tables are watched for deletions, and they are the same four
                    // that IsModified scans. A table missing from the DataSet is skipped rather
                    // than created.
                    foreach (var d in "piedcom,lignecom,lignecom_ana,lignecom_istat".Split(','))
                    {
                        if (Data.Tables.Contains(d))
                            dataSetStore.Tables[d].RowDeleted += OnRowDeleted;
                    }
                }
            }
        }

        public DataSet DataSet { get => dataSetStore; }

        public DataRow BillingPiedWhenPosting { get => billingPiedWhenPosting; }

        public DataRow[] BillingLignesWhenPosting { get => billingLignesWhenPosting; }

        public RennoRio.Sig.SigBase SigCliFou { get => SignatureObject; }

        internal string AccountCode { get => accountCode; 
            // The account is stored first, so AccountIdDefault already reflects the new value
            // while the lookup below runs.
            set {
                accountCode = value; 
                // A null or blank account clears the derived VAT code and both account defaults,
                // and skips the database lookup entirely.
                if (MercatorApi.Api.IsNull(value) == "")
                {
                    VatCode = null;
                    accountLibDefault = null;
                    accountSigDefault = null;
                    return;
                }

                // With no DataSet loaded, VatCode keeps whatever value it had before. It is
                // neither looked up nor cleared.
                if (Data != null)
                    {
                    // Reads the level from the first piedcom row, so that table must exist and
                    // hold a row whenever a non-blank account is set while Data is loaded.
                    int intImmoNiveau = Convert.ToInt32(DataSet.Tables["piedcom"].Rows[0]["toi_niveau"]);
                    // A stored level of 0 is treated as level 1, so the lookup always runs with a
                    // level of at least 1.
                    if (intImmoNiveau == 0) intImmoNiveau = 1;
                    var p = string.Format("SELECT2SUIVI", Globals.Langue, Globals.ParamsMap[ConfigurationMain.c_ConsultAccount], intImmoNiveau);
                    // The account is passed as a Char(10) parameter, so values longer than ten
                    // characters are cut to that size by the parameter.
                    var dsAccount = MercatorApi.Api.Zselect(Globals.RepDataValue, p, new MercatorApi.MercatorSqlParam("@PLANCOMPTE", value, SqlDbType.Char, 10));
                        // A purchase account is taken only when the query returns exactly one
                        // table with at least one row and a non-blank code. Only the first row is
                        // used.
                        if (dsAccount != null)
                            if (dsAccount.Tables.Count == 1)
                                if (dsAccount.Tables[0].Rows.Count > 0)
                                    if (dsAccount.Tables[0].Rows[0]["cod_PEA_C_CPTE_ACH"].ToString().TrimEnd() != "")
                                    {
                                        // Trailing spaces are trimmed because the column is
                                        // fixed-width. For example, "604000    " becomes "604000".
                                        VatCode = dsAccount.Tables[0].Rows[0]["cod_PEA_C_CPTE_ACH"].ToString().TrimEnd();
                                        return;
                                    }
                    // Any other outcome resets the VAT code to null, so a failed lookup never
                    // leaves the code from a previous account in place.
                    VatCode = null;
                }
            }
        }

        /// <summary>
        /// Compte comptable par défault
        /// </summary>
        public string AccountIdDefault { get => accountCode; }
        public string AccountLibDefault { get => accountLibDefault; }
        public string AccountSigDefault { get => accountSigDefault; }

        /// <summary>
        /// A non-empty PartyVatCode always takes precedence. The value stored through the setter is
        /// returned only when PartyVatCode is null or empty, so setting VatCode may not change
        /// what is read back.
        /// </summary>
        internal string VatCode { get => !string.IsNullOrEmpty(PartyVatCode) ? PartyVatCode : accountVatCode; 
            set => accountVatCode = value; }

        /// <summary>
        /// Identifiant de TVA encadrée par défaut, à partir du compte comptable en cours
        /// </summary>
        public string VatIdDefault { get => VatCode; }

        /// <summary>
        /// Code statistique par défault
        /// </summary>
        public string IstatCodeDefault { get => istatCodeDefault; }
        public string IstatLibDefault { get => istatLibDefault; }
        public bool IstatQDefault { get => istatQDefault; }

        #endregion

        #region Propriétés de la classe

        /// <summary>
        /// Numéro de pièce imposé.
        /// </summary>
        public long ForcedNumber { get => FirstPieceNumber; set => FirstPieceNumber = value; }

        /// <summary>
        /// Dernier numéro de pièce sauvegardé à partir de l'instance en cours.
        /// </summary>
        public long SavedNumber { get => LastPieceNumber; }

        /// <summary>
        /// Renvoie <c>vrai</c> si la pièce en cours est un nouvel enregistrement.
        /// </summary>
        public bool IsNew { get => isNew; }

        /// <summary>
        /// Renvoie <c>vrai</c> si l'instance est basée à partir d'une écriture comptable existante.
        /// </summary>
        public bool CreatedForExistingBooking { get => createdForExistingBooking; }

        /// <summary>
        /// Identificateur unique de l'opération en cours.
        /// </summary>
        public string Id { get => EngineIdentifier; }

        /// <summary>
        /// Indique que des enregistrements à sauvegarder ont été modifiés
        /// </summary>
        public bool IsModified
        {
            get
            {
                // With no DataSet loaded there is nothing to save.
                if (Data == null)
                    return false;

                // This flag is raised by OnRowDeleted. Deleted rows are not matched by the
                // row-state test below, so this flag is what reports a deletion as a pending
                // change.
                if (HasDeletedRows)
                    return true;

                // Scans the same four tables that the Data setter watches, and stops at the first
                // added or modified row.
                foreach (var d in "piedcom,lignecom,lignecom_ana,lignecom_istat".Split(','))
                {

                    if (Data.Tables.Contains(d))
                    {
                        foreach (DataRow r in Data.Tables[d].Rows)
                        {
                            // Unchanged rows and detached rows do not count as modifications.
                            if ((r.RowState == DataRowState.Added || r.RowState == DataRowState.Modified))
                                return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Identifiant de l'en-tête de la pièce
        /// </summary>
        public string DlIdHeader { get => dlIdHeader; }

        //Types Pièces
        /// <summary>
        /// Indique que la pièce en cours est de Type <b>Lettrage Auto</b>
        /// </summary>
        public bool BlockModifHeaderMatching { get => blockModifHeaderMatching; }
        /// <summary>
        /// Indique que la pièce en cours est de Type <b>TVA Encaissement</b>
        /// </summary>
        public bool BlockVatCash { get => blockVatCash; }
        /// <summary>
        /// Indique que la pièce en cours est de Type <b>Regul Produit à Recevoir / Charge à Payer</b>
        /// </summary>
        public bool BlockRegul { get => blockRegul; }
        /// <summary>
        /// Indique que la pièce en cours est de Type <b>Réeval</b>
        /// </summary>
        public bool BlockReeval { get => blockReeval; }
        /// <summary>
        /// Identificateur d'une immobilisation
        /// </summary>
        public string IdImmRealis { get => idImmRealis; }
        public bool ConverInv { get => converInv; }

        /// <summary>
        /// Contexte d'utilisation du moteur
        /// </summary>
        public ContextEnum Context { get => contextKind; }

        /// <summary>
        /// Numéro de pièce interne de la pièce de régul précédente <seealso cref="BlockRegul"/>
        /// </summary>
        public int PreviousRegulNumEx => previousRegulNumEx;
        /// <summary>
        /// Numéro de journal de la pièce de régul précédente <seealso cref="BlockRegul"/>
        /// </summary>
        public string PreviousRegulJournal => previousRegulJournal;
        /// <summary>
        /// Numéro de pièce de la pièce de régul précédente <seealso cref="BlockRegul"/>
        /// </summary>
        public long PreviousRegulPiece => previousRegulPiece;

        /// <summary>
        /// Any deletion in a watched table marks the instance as modified. The flag is never
        /// cleared here.
        /// </summary>
        private void OnRowDeleted(object sender, DataRowChangeEventArgs e)
        {
            HasDeletedRows = true;
        }

        public int NiveauWhenOpen => niveauWhenOpen;
        public int NivPaiemWhenOpen => nivPaiemWhenOpen;
        public int NivDomWhenOpen => nivDomWhenOpen;
        public string IdGescomWhenOpen => idGescomWhenOpen;

        #endregion

        #region Events

        /// <summary>
        /// Gestionnaire d'événements invoqués en réponse au lancement du moteur de création d'écriture comptable.
        /// </summary>
        public event InitializedEventHandler Initialized
        {
            // The add and remove accessors forward to a private delegate field, so subscribers are
            // kept with the delegate's ordinary combine and remove rules, including duplicates.
            add { initializedHandler += value; }
            remove { initializedHandler -= value; }
        }

        internal event EventHandler Refreshed
        {
            add { refreshedHandler += value; }
            remove { refreshedHandler -= value; }
        }
        /// <summary>
        /// The handler is checked for null because an event with no subscribers has a null
        /// delegate, and invoking it would throw.
        /// </summary>
        internal void RaiseRefreshed()
        {
            if (refreshedHandler != null)
                this.refreshedHandler(this, new EventArgs());
        }

        internal event AfterAppendLineEventHandler AfterAppendLine
        {
            add { afterAppendLineHandler += value; }
            remove { afterAppendLineHandler -= value; }
        }
        /// <summary>
        /// Passes the appended row to the handlers, wrapped in the event arguments.
        /// </summary>
        internal void RaiseAfterAppendLine(DataRow row)
        {
            if (afterAppendLineHandler != null)
                this.afterAppendLineHandler(this, new AfterAppendLineEventArgs(row));
        }

        /// <summary>
        /// Gestionnaire d'événements invoqués en réponse à l'ajout d'une ligne analytique avant ajout effectif
        /// </summary>
        public event EventHandler BeforeAppendLineAna
        {
            // This public event is stored in the beforeAppendLineAnaHandler field and raised only through
            // RaiseBeforeAppendLineAna.
            add { beforeAppendLineAnaHandler += value; }
            remove { beforeAppendLineAnaHandler -= value; }
        }
        /// <summary>
        /// Raised before the analytic line is actually added, with empty arguments.
        /// </summary>
        internal void RaiseBeforeAppendLineAna()
        {
            if (this.beforeAppendLineAnaHandler != null)
                this.beforeAppendLineAnaHandler(this, new EventArgs());
        }
        /// <summary>
        /// Gestionnaire d'événements invoqués en réponse à l'ajout d'une ligne analytique.
        /// </summary>
        public event AfterAppendLineAnaEventHandler AfterAppendLineAna
        {
            add { afterAppendLineAnaHandler += value; }
            remove { afterAppendLineAnaHandler -= value; }
        }
        internal void RaiseAfterAppendLineAna(DataRow row)
        {
            if (afterAppendLineAnaHandler != null)
                this.afterAppendLineAnaHandler(this, new AfterAppendLineAnaEventArgs(row));
        }

        /// <summary>
        /// Gestionnaire d'événements invoqués en réponse au changement de fournisseur (avant application du plan comptable).
        /// </summary>
        public event BeforeApplyCustomerSupplierEventHandler BeforeApplyCustomerSupplier
        {
            add { beforeApplyCustomerSupplierHandler += value; }
            remove { beforeApplyCustomerSupplierHandler -= value; }
        }
        /// <summary>
        /// The caller builds and passes the arguments itself, so it can read back any values that
        /// handlers change in them.
        /// </summary>
        internal void RaiseBeforeApplyCustomerSupplier(BeforeApplyCustomerSupplierEventArgs e)
        {
            if (beforeApplyCustomerSupplierHandler != null)
                this.beforeApplyCustomerSupplierHandler(this, e);
        }

        /// <summary>
        /// Gestionnaire d'événements invoqués en réponse au changement de fournisseur (après application du plan comptable).
        /// </summary>
        public event AfterApplyCustomerSupplierEventHandler AfterApplyCustomerSupplier
        {
            add { afterApplyCustomerSupplierHandler += value; }
            remove { afterApplyCustomerSupplierHandler -= value; }
        }
        /// <summary>
        /// Handlers receive the previous identifier, so they can compare it with the new customer
        /// or supplier.
        /// </summary>
        internal void RaiseAfterApplyCustomerSupplier(string oldId)
        {
            if (afterApplyCustomerSupplierHandler != null)
                this.afterApplyCustomerSupplierHandler(this, new AfterApplyCustomerSupplierEventArgs(oldId));
        }

        /// <summary>
        /// Gestionnaire d'événements invoqués en réponse à la fermeture
        /// </summary>
        public event EventHandler BeforeClose
        {
            // This event is stored in the beforeCloseHandler field and raised only through
            // RaiseBeforeClose.
            add { beforeCloseHandler += value; }
            remove { beforeCloseHandler -= value; }
        }
        /// <summary>
        /// Raised before AfterClose when closing, and uses empty arguments.
        /// </summary>
        internal void RaiseBeforeClose()
        {
            if (this.beforeCloseHandler != null)
                this.beforeCloseHandler(this, new EventArgs());
        }
        /// <summary>
        /// Gestionnaire d'événements invoqués en réponse à la fermeture
        /// </summary>
        public event EventHandler AfterClose
        {
            add { afterCloseHandler += value; }
            remove { afterCloseHandler -= value; }
        }
        internal void RaiseAfterClose()
        {
            if (this.afterCloseHandler != null)
                this.afterCloseHandler(this, new EventArgs());
        }

        /// <summary>
        /// Gestionnaire d'événements invoqués avant l'insertion d'un compte
        /// </summary>
        public event BeforeInsertAccountEventHandler BeforeInsertAccount
        {
            add { beforeInsertAccountHandler += value; }
            remove { beforeInsertAccountHandler -= value; }
        }
        /// <summary>
        /// The caller supplies the arguments, so it can inspect any values the handlers set before
        /// the account is inserted.
        /// </summary>
        internal void RaiseBeforeInsertAccount(BeforeInsertAccountEventArgs e)
        {
            if (this.beforeInsertAccountHandler != null)
                this.beforeInsertAccountHandler(this, e);
        }

        /// <summary>
        /// Gestionnaire d'événements invoqués après l'insertion d'un compte
        /// </summary>
        public event AfterInsertAccountEventHandler AfterInsertAccount
        {
            // Subscribers are kept in afterInsertAccountHandler.
            add { afterInsertAccountHandler += value; }
            remove { afterInsertAccountHandler -= value; }
        }
        #endregion
    }
}

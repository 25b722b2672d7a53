/*
 * Holds the state of a billing document window and its accessors, and decides whether closing it
 * should count as leaving unsaved changes. The constructor links the form and a BillingEngine to
 * each other. It takes the type code and footer table from the engine, or the type from the
 * journal key when there is no engine. It then builds the component container, runs
 * InitializeComponent and registers the load and closing handlers. IsModified checks, in order,
 * the read-only and enabled state, the blank-draft case, the engine's own flag, each writable
 * movable control, and files attached to a new document.
 */
#pragma warning disable 1591

namespace RennoRio.Forms.Billing
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.IO;
    using System.Resources;
    using System.Windows.Forms;

    public partial class BillingForm : _BaseClasses.BaseForm, RennoRio.MovableControls.Interfaces.IFormForMovableControls, Interfaces.IEditMenuDelete, Interfaces.IEditMenuNewDuplicateDelete, Interfaces.IExchangeEmit, Interfaces.IPrintableForm
    {
        /// <summary>
        /// Comes from the constructor argument and may be null; when it is set, the engine also
        /// gets a back reference to this form.
        /// </summary>
        private RennoRio.Engine.Gescom.BillingEngine engine;
        /// <summary>
        /// Footer table taken from the engine's PIEDS; DataSource, DataSourceRow and Type read its
        /// first row, and IsModified commits edits on its binding.
        /// </summary>
        internal DataTable dataTable;
        internal DataTable assemblyTable;
        private Other.TouchKeyboardPopup touchKeyboard;
        internal Dictionary<string, Control> Controls2;
        private bool isBouclageRequested;
        /// <summary>
        /// When true, IsModified does not stop at a disabled valider button, so the change checks
        /// still run during a save.
        /// </summary>
        internal bool IsSaving;
        internal DevComponents.DotNetBar.Validator.Highlighter validationHighlighter;
        private string moduleName;
        /// <summary>
        /// Set once in the constructor: the engine's Type, or else the first digit in the journal
        /// key, and 0 if the key holds no digit.
        /// </summary>
        private int formTypeCode;
        private string pendingDirectory;
        internal string journalCode;
        internal RennoRio.Forms.Billing.BillingClasses.BillingFormMode formMode;
        private RennoRio.Forms.Billing.BillingObjects.LinesEditor linesEditor;
        private RennoRio.MovableControls.MovableTextBox customerSupplierBox;
        private RennoRio.Forms.Billing.BillingObjects.TouchSelector touchPicker;
        internal RennoRio.Forms.Billing.BillingObjects.Comparison comparison;
        private RennoRio.Forms.Billing.BillingObjects.Payments payments;
        internal RennoRio.Forms.Action.ActionForm actionForm;
        internal bool PaymentsConfirmed;
        private bool ignoreChanges;
        private string fileViewDirectory;
        private string sqlFileViewDirectory;
        private bool isSilent;
        private BillingClasses.BillingTabItem billingTab;
        internal bool isDirtyTracking;
        private bool inEditMode;
        internal bool buttonsDisabled;
        private bool hasLoaded;
        private bool isComboHandling;
        private bool isUpdating;
        private string currentUniqueId;
        internal BillingClasses.BillingFormActiveLinesEditor activeLinesEditor;
        internal bool isReadOnlyMode;
        internal IContainer componentContainer;
        private Button hiddenButton;
        internal BoutonsPro.BleuPro accentButton;
        public BoutonsPro.ButtonXPro valider;
        private BoutonsPro.ButtonItemPro saveCloseButton;
        private BoutonsPro.ButtonItemPro cancelMenuItem;
        public BoutonsPro.ButtonXPro annuler;
        private BoutonsPro.ButtonItemPro upDownMenuItem;
        public BoutonsPro.ButtonXPro updown;
        private BoutonsPro.ButtonItemPro transformMenuItem;
        private BoutonsPro.ButtonItemPro othersMenuItem;
        public BoutonsPro.ButtonXPro transformer;
        private BoutonsPro.ButtonItemPro printMenuItem;
        private BoutonsPro.ButtonItemPro exportMenuItem;
        private BoutonsPro.ButtonItemPro deleteMenuItem;
        private BoutonsPro.ButtonItemPro newMenuItem;
        internal _BaseClasses.TabStrip tabStrip;
        internal BoutonsPro.ButtonItemPro tabMenuItem;
        internal BoutonsPro.ButtonXPro actionButton;
        public BoutonsPro.ButtonXPro others;
        private BoutonsPro.ButtonItemPro duplicateMenuItem;
        private BoutonsPro.ButtonItemPro copyMenuItem;
        private BoutonsPro.ButtonItemPro pasteMenuItem;
        internal BoutonsPro.ButtonItemPro ConfirmButton;
        internal BoutonsPro.ButtonItemPro ConfirmAltButton;
        internal BoutonsPro.ButtonItemPro autoPayButton;

        /// <summary>
        /// Convenience overload that passes positionSetByCaller as false, so the saved window
        /// position is applied.
        /// </summary>
        public BillingForm(string journal, BillingClasses.BillingFormMode mode, Engine.Gescom.BillingEngine billingEngine, string uniqueIdForNextPrev) : this(journal, mode, billingEngine, uniqueIdForNextPrev, false) {}

        /// <summary>
        /// journal is the document key (type, document type and journal); with
        /// positionSetByCaller the saved position is not applied (the caller places the form, as
        /// the previous/next navigation does).
        /// </summary>
        public BillingForm(string journal, BillingClasses.BillingFormMode mode, Engine.Gescom.BillingEngine billingEngine, string uniqueIdForNextPrev, bool positionSetByCaller)
            : base((positionSetByCaller ? " " : "") + "Billing" + journal)
        {
            // The base key is "Billing" plus the journal, with a leading space when the caller
            // places the form, so journal "X" gives "BillingX" or " BillingX" and the two cases
            // get separate keys.
            moduleName = journal;
            formMode = mode;
            pendingDirectory = uniqueIdForNextPrev;
            engine = billingEngine;
            if (billingEngine != null)
            {
                // The back reference is set before InitializeComponent runs, so the engine can
                // already reach the form while it is built.
                billingEngine.billingForm = this;
                formTypeCode = billingEngine.Type;
                // With no PIEDS, dataTable stays null, so DataSourceRow returns null and Type
                // returns 0.
                if (billingEngine.PIEDS != null) dataTable = billingEngine.PIEDS.Table;
            }
            else
            {
                // Only the first digit counts because of the break: for a journal "V3F7" the code
                // is '3' - '0' = 3.
                foreach (char c in journal)
                    if (char.IsDigit(c)) { formTypeCode = c - '0'; break; }
            }
            // The container must exist before InitializeComponent, which may add components to it;
            // Components exposes it.
            componentContainer = new Container();
            InitializeComponent();
            // Load handlers fire in subscription order, so BillingFormLoad runs before OnFormLoad.
            Load += new EventHandler(BillingFormLoad);
            Load += new EventHandler(OnFormLoad);
            FormClosing += new FormClosingEventHandler(HandleFormClosing);
            FormClosed += new FormClosedEventHandler(HandleFormClosed);
        }

        #region Propriétés

        public IContainer Components {
            get {
                return (this.componentContainer);
            }
        }

        public Engine.Gescom.BillingEngine BillingEngine {
            get {
                return (this.engine);
            }
        }

        public DataTable DataSource {
            get {
                return (this.dataTable);
            }
        }

        public DataRow DataSourceRow {
            get {
                // Null when there is no footer table or it has no row; otherwise row 0, the single
                // footer row.
                if ((this.dataTable == null) || (this.dataTable.Rows.Count < 1)) {
                    return null;
                } else {
                    return (this.dataTable.Rows[0]);
                }
            }
        }

        public DataTable Assemblies {
            get {
                return (this.assemblyTable);
            }
        }

        public int Type {
            get {
                // Read live from row 0, unlike formTypeCode, which is fixed in the constructor;
                // Convert.ToInt32 throws if the column holds DBNull or a value that cannot be
                // converted.
                if ((this.dataTable == null) || (this.dataTable.Rows.Count < 1)) {
                    return (0);
                } else {
                    return Convert.ToInt32(this.DataSourceRow[StringTable.StringPool.GetString(9782)]);
                }
            }
        }

        public Other.TouchKeyboardPopup TouchKeyboardPopup {
            get {
                return (this.touchKeyboard);
            }
            set {
                this.touchKeyboard = value;
            }
        }

        #region IFormForMovableControls Membres

        /// <summary>
        /// Returns the dictionary itself, so changes made by callers affect the same set that
        /// IsModified scans.
        /// </summary>
        public Dictionary<string, Control> MovableControls {
            get {
                return (this.Controls2);
            }
        }

        #endregion

        public DevComponents.DotNetBar.TabStrip TabStrip {
            get {
                return (this.tabStrip);
            }
        }

        public bool Saved {
            get {
                return (this.isBouclageRequested);
            }
            set {
                this.isBouclageRequested = value;
            }
        }

        public bool IsParamMode {
            get {
                return (this.formMode == BillingClasses.BillingFormMode.Param);
            }
        }

        public DevComponents.DotNetBar.Validator.Highlighter Highlighter {
            get {
                return this.validationHighlighter;
            }
        }

        public string Smodule {
            get {
                return this.moduleName;
            }
        }

        public BillingClasses.BillingFormMode Mode {
            get {
                return this.formMode;
            }
        }

        public BillingObjects.LinesEditor LinesEditor {
            get {
                return (this.linesEditor);
            }
        }

        public RennoRio.MovableControls.MovableTextBox CustomerSupplier {
            get {
                return (this.customerSupplierBox);
            }
        }

        public BillingObjects.TouchSelector TouchSelector {
            get {
                return (this.touchPicker);
            }
        }

        public BillingObjects.Comparison Comparison {
            get {
                return (this.comparison);
            }
        }

        public BillingObjects.Payments Payments {
            get {
                return (this.payments);
            }
        }

        public RennoRio.Forms.Action.ActionForm EnclosingActionForm {
            get {
                return (this.actionForm);
            }
        }

        public string FileViewInitialDirectory {
            get {
                return (this.fileViewDirectory);
            }
        }

        public string SqlFileViewInitialDirectory {
            get {
                return (this.sqlFileViewDirectory);
            }
        }

        public bool IgnoreModifPrompt {
            get {
                return (this.isSilent);
            }
            set {
                this.isSilent = value;
            }
        }

        public bool IsModified {
            get {
                // On vérifie si le bouton valider est activé ou si la propriété IsModified a été forcée à true ou qu'on est en lecture seule :
                if (this.engine.ReadOnly || !this.valider.Enabled && !this.IsSaving) {
                    return false;
                }

                // A new, non-type-5 document with no value in this footer field and no
                // enclosing action form may be a blank draft. When numbering is not allowed, such
                // a draft with only blank lines in this column is treated as unmodified, so an
                // untouched new document closes silently.
                if (this.engine.isNew && (this.engine.Type != 5) && this.linesEditor != null) {
                    if ((this.engine.PIEDS[StringTable.StringPool.GetString(121882)].ToString() == "") && (this.actionForm == null)) {
                        // On ne fait rien si on n'a pas le droit de numéroter
                        // et que l'utilisateur n'a rien saisi
                        if (!Globals.OptionsValue.Contains(StringTable.StringPool.GetString(223737)) || !Convert.ToBoolean(this.engine.SEQUENC[StringTable.StringPool.GetString(223737)])) {
                            // Stays true only if every LIGNES row is blank in that column after
                            // trailing spaces are trimmed; an empty LIGNES table also counts as
                            // blank.
                            var preEmpty = true;
                            foreach (DataRow row in this.engine.LIGNES.Rows) {
                                if (row[StringTable.StringPool.GetString(4525)].ToString().TrimEnd() != "") {
                                    preEmpty = false;
                                    break;
                                }
                            }

                            if (preEmpty) {
                                return false;
                            }
                        }
                    }
                }

                // Commits any pending edit on the bound footer row before the engine is asked, so
                // a value still being typed counts as a change.
                this.BindingContext[this.DataSource].EndCurrentEdit();
                // Reset here and reused below as the result of the file check, so after this
                // getter it is true only when files were found.
                this.engine.IsTransactional = false;

                if (this.engine.IsModified) {
                    return (true);
                }

                // Vérifie si un des contrôles movables n'a pas été modifié :
                foreach (Control movable in this.Controls2.Values) {
                    // Only controls that implement IWritableMovableControl are asked, and the
                    // first modified one ends the scan with true.
                    if (movable is RennoRio.MovableControls.Interfaces.IWritableMovableControl) {
                        if (((RennoRio.MovableControls.Interfaces.IWritableMovableControl)movable).IsModified) {
                            return (true);
                        }
                    }
                }

                // For a new document, files placed in the file-view directory also count as an
                // unsaved change. A missing or unreadable directory throws, and the empty catch
                // leaves the flag false, so that case reads as no files.
                if ((this.FileViewInitialDirectory != null) && (this.engine.isNew)) {
                    try {
                        // GetFiles lists files in the top directory only, so subfolders alone do
                        // not count; one file is enough to return true.
                        this.engine.IsTransactional = Directory.GetFiles(this.FileViewInitialDirectory).Length > 0;
                    } catch {}

                    if (this.engine.IsTransactional) {
                        return (true);
                    }
                }

                // Reached only when no check found a change.
                return (false);
            }
        }

        public BoutonsPro.ButtonXPro ButtonXProForNewDuplicateDelete {
            get {
                // Always returns null for this form.
                return null;
            }
        }

        #endregion
    }
}

#pragma warning restore 1591

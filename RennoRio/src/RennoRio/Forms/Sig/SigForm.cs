/*
 * Holds the fields, constructors and properties of a form that shows one record of a module
 * described by a SigBase object, with its data in a DataTable. The constructor stores the module
 * object, its default sort code, the table, the mode and optional parameters, then builds the
 * designer components. It then adapts the UI to the mode, visual style, global options and
 * current-user flags. Last, it runs the load handler at once or subscribes it to Load. The
 * properties treat row 0 of the table as the current record. The filter text drives the info icon,
 * its tooltip and the filter menu items, and FilterButton visibility marks filtering mode, which
 * IsNew also depends on.
 */
#pragma warning disable 109

namespace RennoRio.Forms.Sig
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    using MercatorApi;

    using MercatorFreedelity;

    using RennoRio.BoutonsPro;
    using RennoRio.Forms.Other;
    using RennoRio.Forms.Sig.SigClasses;
    using RennoRio.Sig;

    public partial class SigForm : RennoRio._BaseClasses.BaseForm, RennoRio.MovableControls.Interfaces.IFormForMovableControls, RennoRio.Interfaces.IEditMenuNew, RennoRio.Interfaces.IEditMenuDuplicate, RennoRio.Interfaces.IEditMenuDelete, RennoRio.Interfaces.IEditMenuNewDuplicateDelete
    {
        #region Variables

        /// <summary>
        /// Module descriptor the form is built for; Module, DefaultTri and Letter1 are read from it
        /// for the title, icon, sort code, right names and the new-record test.
        /// </summary>
        internal RennoRio.Sig.SigBase SigData;
        /// <summary>
        /// Record data for the form; the properties below read only its first row.
        /// </summary>
        internal DataTable SourceTable;
        internal DataTable AssembliesTable;
        private TouchKeyboardPopup touchKeyboardPopup;
        /// <summary>
        /// Name-to-control map handed out unchanged through MovableControls, so callers share this
        /// same dictionary instance.
        /// </summary>
        internal Dictionary<string, Control> ControlsByName = new Dictionary<string, Control>();
        internal RennoRio.Forms.Sig.SigClasses.SigFormMode FormMode;
        internal FilterMode FilterStyle;
        internal string SigCode;
        private ToolTip toolTip;
        /// <summary>
        /// Backing text for FilterCriteria and Filter; an empty string means no filter is applied.
        /// </summary>
        private string filterText = "";
        private bool isSaved = false;
        internal DevComponents.DotNetBar.Validator.Highlighter validationHighlighter = new DevComponents.DotNetBar.Validator.Highlighter();
        /// <summary>
        /// Created eagerly, so TactSigInfo returns an object until a caller assigns another value.
        /// </summary>
        internal RennoRio.Forms.Sig.SigClasses.TactSigInfo TactSigDetails = new RennoRio.Forms.Sig.SigClasses.TactSigInfo();
        internal Dialogs2.SigLaunchInfo SigHelperInstance;
        /// <summary>
        /// Starts true.
        /// </summary>
        internal bool IsInitialized = true;
        internal Dialogs2.SigHistoryNavigator FormAdapterInstance;
        internal bool IsLocked = false;
        internal bool ChangedByUser = false;
        internal Dialogs2.SigButtonsForm ExtraHelperInstance;
        internal Dialogs2.SignatureToolbar ControlHelperInstance = null;
        internal string ModuleLabelText = "";
        internal Form parentForm;
        /// <summary>
        /// Created eagerly, so RetFreedelity returns an instance until a caller replaces it.
        /// </summary>
        internal retFreedelityCustomer CustomerRecord = new retFreedelityCustomer();
        internal bool IsConfirmed = false;
        private Dictionary<string, object> extraParameters;
        private bool isFormReady = false;
        private bool isClosing = false;
        private System.EventHandler loadHandler;
        #region ComponentContainer

        internal System.ComponentModel.IContainer ComponentContainer;

        #endregion ComponentContainer

        #region BlueTheme

        internal RennoRio.BoutonsPro.BleuPro BlueTheme;

        #endregion BlueTheme

        #region ActionItemA

        private RennoRio.BoutonsPro.ButtonItemPro ActionItemA;

        #endregion ActionItemA

        #region ActionItemB

        private RennoRio.BoutonsPro.ButtonItemPro ActionItemB;

        #endregion ActionItemB

        #region ActionItemC

        private RennoRio.BoutonsPro.ButtonItemPro ActionItemC;

        #endregion ActionItemC

        #region ActionItemD

        private RennoRio.BoutonsPro.ButtonItemPro ActionItemD;

        #endregion ActionItemD

        #region ActionItemE

        private RennoRio.BoutonsPro.ButtonItemPro ActionItemE;

        #endregion ActionItemE

        #region ActionItemF

        private RennoRio.BoutonsPro.ButtonItemPro ActionItemF;

        #endregion ActionItemF

        #region ActionItemG

        private RennoRio.BoutonsPro.ButtonItemPro ActionItemG;

        #endregion ActionItemG

        #region ActionItemH

        private RennoRio.BoutonsPro.ButtonItemPro ActionItemH;

        #endregion ActionItemH

        #region ActionItemI

        private RennoRio.BoutonsPro.ButtonItemPro ActionItemI;

        #endregion ActionItemI

        #region CurrentUserLockItem

        /// <summary>
        /// Disabled in the constructor when the current user's matching flag is true.
        /// </summary>
        private RennoRio.BoutonsPro.ButtonItemPro CurrentUserLockItem;

        #endregion CurrentUserLockItem

        #region CurrentUserHideItem

        /// <summary>
        /// Disabled in the constructor when the current user's other flag is true.
        /// </summary>
        private RennoRio.BoutonsPro.ButtonItemPro CurrentUserHideItem;

        #endregion CurrentUserHideItem

        #region OptionItemA

        /// <summary>
        /// OptionItemA to OptionItemE are hidden together when the global options lack a given
        /// entry.
        /// </summary>
        private RennoRio.BoutonsPro.ButtonItemPro OptionItemA;

        #endregion OptionItemA

        #region OptionItemB

        private RennoRio.BoutonsPro.ButtonItemPro OptionItemB;

        #endregion OptionItemB

        #region OptionItemC

        private RennoRio.BoutonsPro.ButtonItemPro OptionItemC;

        #endregion OptionItemC

        #region OptionItemD

        private RennoRio.BoutonsPro.ButtonItemPro OptionItemD;

        #endregion OptionItemD

        #region OptionItemE

        private RennoRio.BoutonsPro.ButtonItemPro OptionItemE;

        #endregion OptionItemE

        #region ActionItemJ

        private RennoRio.BoutonsPro.ButtonItemPro ActionItemJ;

        #endregion ActionItemJ

        #region ActionItemK

        private RennoRio.BoutonsPro.ButtonItemPro ActionItemK;

        #endregion ActionItemK

        #region ActionItemL

        private RennoRio.BoutonsPro.ButtonItemPro ActionItemL;

        #endregion ActionItemL

        #region ActionItemM

        private RennoRio.BoutonsPro.ButtonItemPro ActionItemM;

        #endregion ActionItemM

        #region ActionItemN

        private RennoRio.BoutonsPro.ButtonItemPro ActionItemN;

        #endregion ActionItemN

        #region ActionItemO

        private RennoRio.BoutonsPro.ButtonItemPro ActionItemO;

        #endregion ActionItemO

        #region FilterItemA

        /// <summary>
        /// FilterItemA to FilterItemE are enabled only while the filter text is non-empty, as set
        /// by FilterCriteria.
        /// </summary>
        private RennoRio.BoutonsPro.ButtonItemPro FilterItemA;

        #endregion FilterItemA

        #region FilterItemB

        private RennoRio.BoutonsPro.ButtonItemPro FilterItemB;

        #endregion FilterItemB

        #region FilterItemC

        private RennoRio.BoutonsPro.ButtonItemPro FilterItemC;

        #endregion FilterItemC

        #region FilterItemD

        private RennoRio.BoutonsPro.ButtonItemPro FilterItemD;

        #endregion FilterItemD

        #region TitleLabel

        internal RennoRio._BaseClasses.LabelX TitleLabel;

        #endregion TitleLabel

        #region SubtitleLabel

        internal RennoRio._BaseClasses.LabelX SubtitleLabel;

        #endregion SubtitleLabel

        #region StatusLabel

        internal RennoRio._BaseClasses.LabelX StatusLabel;

        #endregion StatusLabel

        #region divers

        /// <summary>
        /// Returned by ButtonXProForNewDuplicateDelete when the mode and the user's right allow it.
        /// </summary>
        public RennoRio.BoutonsPro.ButtonXPro divers;

        #endregion divers

        #region browser

        public RennoRio.BoutonsPro.ButtonXPro browser;

        #endregion browser

        #region naviguer

        public RennoRio.BoutonsPro.ButtonXPro naviguer;

        #endregion naviguer

        #region chercherfiltrer

        public RennoRio.BoutonsPro.ButtonXPro chercherfiltrer;

        #endregion chercherfiltrer

        #region annuler

        public RennoRio.BoutonsPro.ButtonXPro annuler;

        #endregion annuler

        #region valider

        public RennoRio.BoutonsPro.ButtonXPro valider;

        #endregion valider

        #region FilterButton

        /// <summary>
        /// Its Visible flag is what IsFiltring reports, so showing or hiding it switches the form's
        /// filtering state.
        /// </summary>
        internal DevComponents.DotNetBar.ButtonX FilterButton;

        #endregion FilterButton

        #region InfoPicture

        /// <summary>
        /// Shown only while a filter is set; its tooltip carries the filter text.
        /// </summary>
        private PictureBox InfoPicture;

        #endregion InfoPicture

        #region ActionButton

        private Button ActionButton;

        #endregion ActionButton

        #region MainTabStrip

        private RennoRio._BaseClasses.TabStrip MainTabStrip;

        #endregion MainTabStrip

        #region ActionItemP

        private RennoRio.BoutonsPro.ButtonItemPro ActionItemP;

        #endregion ActionItemP

        #region FilterItemE

        private RennoRio.BoutonsPro.ButtonItemPro FilterItemE;

        #endregion FilterItemE

        #region ActionItemQ

        private DevComponents.DotNetBar.ButtonItem ActionItemQ;

        #endregion ActionItemQ

        #region ActionItemR

        private RennoRio.BoutonsPro.ButtonItemPro ActionItemR;

        #endregion ActionItemR

        #endregion Variables

        #region constructeur

        /// <summary>
        /// Public entry point with no extra parameters; it passes null for them to the internal
        /// constructor.
        /// </summary>
        public SigForm(RennoRio.Sig.SigBase sig, RennoRio.Forms.Sig.SigClasses.SigFormMode mode, DataTable dataSource)
            : this(sig, mode, dataSource, null)
        {
        }

        /// <summary>
        /// The base title joins a pooled string with the module name, so each module gets its own
        /// caption.
        /// </summary>
        internal SigForm(RennoRio.Sig.SigBase sig, RennoRio.Forms.Sig.SigClasses.SigFormMode mode, DataTable dataSource, Dictionary<string, object> parameters)
            : base(String.Concat(Dialogs2.StringPool.GetString(1750801), Convert.ToString(sig.Module)))
        {
            // Only the search mode asks the base form to show maximize and minimize buttons when
            // shown modally.
            if (mode == RennoRio.Forms.Sig.SigClasses.SigFormMode.Search)
            {
                this.ShowMaxMinButtonIfModal = true;
            }

            this.SigData = sig;
            // The sort code starts from the module's default and is kept in its own field, apart
            // from SigData.
            this.SigCode = this.SigData.DefaultTri;
            this.SourceTable = dataSource;
            this.FormMode = mode;
            this.extraParameters = parameters;

            #region ComponentContainer

            // The container is created before InitializeComponent so it already exists when the
            // designer components are built.
            this.ComponentContainer = new System.ComponentModel.Container();

            #endregion ComponentContainer

            #region InitializeComponent

            // Fills the designer fields; every line after this reads labels or menu items, which
            // would still be null if those lines were moved above it.
            this.InitializeComponent();

            #endregion InitializeComponent

            // Outside design mode the form gets an 850 by 560 minimum size, and the placeholder
            // texts on the three labels are cleared.
            if (!Globals.DesignModeFlag)
            {
                this.MinimumSize = new Size(850, 560);
                this.StatusLabel.Text = "";
                this.TitleLabel.Text = "";
                this.SubtitleLabel.Text = "";
            }

            // The icon comes from an embedded resource whose name is a pooled format string filled
            // with the lower-cased module name, so each module needs its own icon resource.
            this.Icon = new Icon(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(string.Format(Dialogs2.StringPool.GetString(1750810), Convert.ToString(this.SigData.Module).ToLower())));

            // The navigator receives this form, so it is created only after the fields it may read
            // are set.
            this.FormAdapterInstance = new Dialogs2.SigHistoryNavigator(this);

            // For two specific visual styles the three labels switch to white text.
            if (Globals.Style == Dialogs2.StringPool.GetString(21263) || Globals.Style == Dialogs2.StringPool.GetString(5669))
            {
                this.TitleLabel.ForeColor = Color.White;
                this.StatusLabel.ForeColor = Color.White;
                this.SubtitleLabel.ForeColor = Color.White;
            }

            // When the global options lack this entry, the five option items are hidden rather
            // than disabled.
            if (!Globals.MercatorOptions.Contains(Dialogs2.StringPool.GetString(753504)))
            {
                this.OptionItemC.Visible = false;
                this.OptionItemA.Visible = false;
                this.OptionItemB.Visible = false;
                this.OptionItemE.Visible = false;
                this.OptionItemD.Visible = false;
            }

            // A true flag on the current user row disables the item instead of hiding it.
            if (Convert.ToBoolean(Globals.CurrentUser[Dialogs2.StringPool.GetString(1588316)]))
            {
                this.CurrentUserLockItem.Enabled = false;
            }

            if (Convert.ToBoolean(Globals.CurrentUser[Dialogs2.StringPool.GetString(1588262)]))
            {
                this.CurrentUserHideItem.Enabled = false;
            }

            // When the host flag is set, the load logic runs now with null sender and args instead
            // of waiting for Load, so HandleFormLoad must not depend on those arguments.
            if (Globals.HostedInVfpFlag)
            {
                this.HandleFormLoad(null, null);
            }
            else
            {
                this.Load += new System.EventHandler(this.HandleFormLoad);
            }
        }

        #endregion constructeur

        #region Properties

        public System.ComponentModel.IContainer Components
        {
            get
            {
                return this.ComponentContainer;
            }
        }

        public RennoRio.Sig.SigBase Sig
        {
            get
            {
                return this.SigData;
            }
        }

        public DataTable DataSource
        {
            get
            {
                return this.SourceTable;
            }
        }

        /// <summary>
        /// Returns null when there is no table or it has no rows, otherwise row 0.
        /// </summary>
        public System.Data.DataRow DataSourceRow
        {
            get
            {
                if (this.SourceTable == null || this.SourceTable.Rows.Count < 1)
                {
                    return null;
                }

                return this.SourceTable.Rows[0];
            }
        }

        /// <summary>
        /// A record counts as new when its key column, named from Letter1 plus a pooled suffix, is
        /// blank after TrimEnd; for example, a value of three spaces trims to "" and gives true. It
        /// is always false with no rows or while filtering.
        /// </summary>
        public bool IsNew
        {
            get
            {
                if (this.SourceTable == null || this.SourceTable.Rows.Count < 1 || this.IsFiltring)
                {
                    return false;
                }

                return this.SourceTable.Rows[0][this.SigData.Letter1 + Dialogs2.StringPool.GetString(716470)].ToString().TrimEnd() == "";
            }
        }

        public System.Data.DataTable Assemblies
        {
            get
            {
                return this.AssembliesTable;
            }
        }

        public TouchKeyboardPopup TouchKeyboardPopup
        {
            get
            {
                return this.touchKeyboardPopup;
            }

            set
            {
                this.touchKeyboardPopup = value;
            }
        }

        public Dictionary<string, Control> MovableControls
        {
            get
            {
                return this.ControlsByName;
            }
        }

        public DevComponents.DotNetBar.TabStrip TabStrip
        {
            get
            {
                return this.MainTabStrip;
            }
        }

        public RennoRio.Forms.Sig.SigClasses.SigFormMode Mode
        {
            get
            {
                return this.FormMode;
            }
        }

        /// <summary>
        /// Module rendered as a string.
        /// </summary>
        public string Smodule
        {
            get
            {
                return Convert.ToString(this.SigData.Module);
            }
        }

        /// <summary>
        /// The getter returns the raw text; the setter also updates the info icon and the filter
        /// items.
        /// </summary>
        internal string FilterCriteria
        {
            get
            {
                return this.filterText;
            }

            set
            {
                this.filterText = value;
                // An empty value hides the icon and leaves the tooltip unchanged, since the icon
                // is then invisible.
                if (value == "")
                {
                    this.InfoPicture.Visible = false;
                }
                else
                {
                    // The tooltip is created on first use and reused on later calls.
                    if (this.toolTip == null)
                    {
                        this.toolTip = new ToolTip();
                    }

                    // Long text is cut for the tooltip: a 300-character filter shows its first 250
                    // characters plus a pooled suffix, while the field keeps all 300.
                    this.toolTip.SetToolTip(this.InfoPicture, value.Length > 250 ? Api.Left(value, 250) + Dialogs2.StringPool.GetString(4518) : value);
                    this.InfoPicture.Visible = true;
                }

                // All five filter items follow the same rule: enabled when the text is non-empty.
                this.FilterItemA.Enabled = value != "";
                this.FilterItemB.Enabled = value != "";
                this.FilterItemC.Enabled = value != "";
                this.FilterItemD.Enabled = value != "";
                this.FilterItemE.Enabled = value != "";
            }
        }

        /// <summary>
        /// Read-only public view of the same backing text as FilterCriteria.
        /// </summary>
        public string Filter
        {
            get
            {
                return this.filterText;
            }
        }

        /// <summary>
        /// Filtering mode is read from the filter button's visibility rather than from the filter
        /// text, so an empty filter can still count as filtering.
        /// </summary>
        public bool IsFiltring
        {
            get
            {
                return this.FilterButton.Visible;
            }
        }

        public DevComponents.DotNetBar.ButtonX ButtonFiltrer
        {
            get
            {
                return this.FilterButton;
            }
        }

        public RennoRio.BoutonsPro.ButtonXPro ButtonXProForNewDuplicateDelete
        {
            get
            {
                // The shared new, duplicate and delete button is offered only in Normal mode. In that
                // mode the per-module right decides, and a missing right column counts as allowed,
                // so users without that column keep the button.
                if (this.FormMode == RennoRio.Forms.Sig.SigClasses.SigFormMode.Normal)
                {
                    bool b = true;
                    // The right's column name is the module name followed by a pooled suffix, and
                    // its value is converted with Convert.ToBoolean.
                    string c = Convert.ToString(this.SigData.Module) + Dialogs2.StringPool.GetString(62271);
                    if (Globals.CurrentUser.Table.Columns.Contains(c))
                    {
                        b = Convert.ToBoolean(Globals.CurrentUser[c]);
                    }

                    if (!b)
                    {
                        return null;
                    }

                    return this.divers;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// A plain flag with no side effects.
        /// </summary>
        public bool Saved
        {
            get
            {
                return this.isSaved;
            }

            set
            {
                this.isSaved = value;
            }
        }

        /// <summary>
        /// True only in the Param mode.
        /// </summary>
        public bool IsParamMode
        {
            get
            {
                return this.FormMode == RennoRio.Forms.Sig.SigClasses.SigFormMode.Param;
            }
        }

        public DevComponents.DotNetBar.Validator.Highlighter Highlighter
        {
            get
            {
                return this.validationHighlighter;
            }
        }

        public TactSigInfo TactSigInfo
        {
            get
            {
                return this.TactSigDetails;
            }

            set
            {
                this.TactSigDetails = value;
            }
        }

        public retFreedelityCustomer RetFreedelity
        {
            get
            {
                return this.CustomerRecord;
            }

            set
            {
                this.CustomerRecord = value;
            }
        }

        #endregion Properties
    }
}

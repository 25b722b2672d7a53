/*
 * Holds the state of a WinForms restock form: production and second-round flags, a prefix string,
 * the restock DataSet, the ask-restock result, and the grid and buttons. The constructor stores
 * its arguments, builds the controls, refreshes the title, then creates a GammesSubEngine wired to
 * three of the form's own methods. Read-only properties expose that state to outside code.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Data.SqlClient;
using RennoRio.BoutonsPro;
using RennoRio.GridPro;
using MercatorApi;
using System.Data;
using MercatorTunnel;
using RennoRio.Sig;
using RennoRio._BaseClasses;
using RennoRio.Engine.Gescom;
using static RennoRio.Forms.Gescom.GescomDialogs.GescomAskRestock;
using RennoRio.Interfaces;
using RennoRio.Forms.Gescom.GescomDialogs;

namespace RennoRio.Forms.Gescom
{
    public partial class GescomRestockForm : BaseForm, IPrintableForm, IStandardPrintableForm
    {
        private bool isProduction;
        private bool isSecondRound;
        private string jouPrefix;
        private DataSet dataSet;
        internal GescomAskRestockRet askRestockResult;
        /// <summary>
        /// Both flags start false, so a new form has no unsaved edits and is not locked.
        /// </summary>
        private bool hasPendingChanges = false;
        private bool isLocked = false;
        private GammesSubEngine gammesEngine = null;

        private string currentFilePath;
        private DataGridViewColumn pendingColumn = null;

        /// <summary>
        /// Static, so every instance of the form shares this one value.
        /// </summary>
        private static GescomAskRestockRet cachedAskRestockResult = null;
        private static SqlConnection Connection;
        /// <summary>
        /// Computed once, when the type is first initialized, and shared by all instances.
        /// </summary>
        private static string identity = Api.Ident();

        private DataTable chainedLinesTable = null;
        private DataTable pendingTable = null;

        internal GescomRestockForm(bool isProd, bool secondRound, string jouPre, DataSet restockDataSet, GescomAskRestockRet askRestockRet)
            : base(StringTable.StringPool.GetString(936067))
        {
            // The production flag is stored as isProduction, and IsProd reads that field
            // back.
            isProduction = isProd;
            // The second-round flag is stored as isSecondRound, and SecondRound reads
            // that field back.
            isSecondRound = secondRound;
            jouPrefix = jouPre;
            askRestockResult = askRestockRet;
            dataSet = restockDataSet;
            // The fields are assigned before InitializeComponent and UpdateTitle, so these calls
            // already see the values passed in.
            InitializeComponent();
            UpdateTitle();
            // The engine gets three of this form's methods as callbacks, so it changes grid rows
            // only through the form.
            gammesEngine = new GammesSubEngine(new GammesSubEngine.InsertItemDelegate(TryInsertItemByCode), new GammesSubEngine.AppendLineDelegate(AddRowAfter), new GammesSubEngine.ClearItemDelegate(ResetRow));
        }

        #region GettersSetters
        public bool IsProd
        {
            get { return isProduction; }
        }
        public bool SecondRound
        {
            get { return isSecondRound; }
        }
        public string JouPre
        {
            get { return jouPrefix; }
        }
        public GescomAskRestockRet AskRestockRet
        {
            get { return askRestockResult; }
        }
        public DataTable RestockTable
        {
            // This throws if the DataSet is null or has no tables; only the first table is used.
            get { return dataSet.Tables[0]; }
        }
        public string FileName
        {
            get { return currentFilePath; }
        }
        public DataGridViewXPro Grid
        {
            get { return itemsGrid; }
        }
        #endregion

        #region Private members


        /// <summary>
        /// Field initializers run before the constructor body, so these casts happen when the form
        /// is created. A module object of another type throws InvalidCastException then.
        /// </summary>
        SigStock sigStock = (SigStock)_SigsStatic.SigByModule(_SigEnum.STOCK);
        SigFou sigFou = (SigFou)_SigsStatic.SigByModule(_SigEnum.FOU);

        /// <summary>
        /// DBNull.Value is the ADO.NET marker for a database null, which differs from a C# null.
        /// </summary>
        object emptyValue = DBNull.Value;

        #endregion

        /// <summary>
        /// These handlers start null and stay so until assigned.
        /// </summary>
        private BeforeGenerateEventHandler beforeGenerateHandler = null;
        private AfterGenerateEventHandler afterGenerateHandler = null;
        private BeforeInsertItemEventHandler beforeInsertItemHandler = null;
        private AfterInsertItemEventHandler afterInsertItemHandler = null;

        private System.ComponentModel.IContainer components;
        internal BleuPro BlueBar;
        public ButtonXPro magic;
        public ButtonXPro annuler;
        private ButtonItemPro CancelCloseItem;
        internal ButtonItemPro CancelNoCloseItem;
        public ButtonXPro others;
        private ButtonItemPro PdaItem;
        internal ButtonXPro AddButton;
        private ButtonItemPro AddItem;
        private ButtonItemPro WinsItem;
        private ButtonItemPro RemoveItem;
        private ButtonItemPro DeleteItem;
        private DataGridViewXPro itemsGrid;
        private ButtonItemPro OpenItem;
        private ButtonItemPro SaveItem;
    }
}

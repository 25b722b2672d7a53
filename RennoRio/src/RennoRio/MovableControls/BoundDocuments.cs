using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Xml.Serialization;
using System.Text.RegularExpressions;

using RennoRio.MovableControls.Interfaces;

// Spécifique Torlevik
using MercatorApi;

using RennoRio;
using TorlevikGlobals = RennoRio.Globals;
using System.Resources;
using DevComponents.DotNetBar;
using System.Data;

using RennoRio.Forms.Billing;
using RennoRio.Forms.Booking;

namespace RennoRio.MovableControls
{
    public class BoundDocuments : UserControl, IMovableControl
    {
        /// <summary>Constructeur avec la police passée en argument.
        /// Cette police correspond à celle de la boite de dialogue
        /// dans laquelle est inséré ce controle</summary>
        /// <param name="font">Font clientform</param>
        public BoundDocuments(Font font)
        {
            // The font is stored here and applied to the list at each non-empty fill.
            _font = font;
            InitializeComponent();
        }


        #region "----   Attributs et méthodes requis dans Movable Control   ----"
        private IFormForMovableControls _form;
        private bool _userMode;
        private List<MovableExpression> _expressionsToRefresh;
        internal bool afterDone = false;
        private Font _font;

        /// <summary>Formulaire dans lequel on inclus ce contrôle</summary>
        public IFormForMovableControls Form
        {
            get { return _form; }
            // Only the first non-null assignment is kept; later assignments are ignored.
            set { if (_form == null) _form = value; }
        }

        /// <summary>mode concepteur ou mode utilisateur</summary>
        /// WARNING IMPORTANT !!!!!!!!!!!!!!
        /// Quand cette propriété est à false, les fonctions de concepteur ne fonctionnent pas. En particulier le
        /// fait de sélectionner un controle (méthode OnSelection() pour créer un symbole de resize). C'est donc
        /// false dans les deux cas où on met des controles dans un contenu de dialogue client utilisateur ou concepteur
        public bool UserMode
        {
            get { return _userMode; }
            set { _userMode = value; }
        }

        /// <summary>Expressions of this control to refresh</summary>
        /// <remarks>This properties is for internal usage and maintenance, you must not use it !</remarks>
        public List<MovableExpression> ExpressionsToRefresh
        {
            get { return _expressionsToRefresh; }
            set { _expressionsToRefresh = value; }
        }

        public bool AfterDone
        {
            get { return afterDone; }
            set { afterDone = value; }
        }
        #endregion

        #region "------------- OnAfteread, OnBeforewrite, onafterwrite, OnParentResize -------------"

        #region "----   OnAfterRead + afterReadHandlers   ----"
        public delegate void AfterReadHandler(object sender, EventArgs e);
        private AfterReadHandler afterReadHandlers = null;

        /// <summary>Après initialisation depuis une source externe</summary>
        /// <remarks>Déclenché après l'initialisation depuis une source externe</remarks>
        [Category("Torlevik")]
        [Description("After reading current record value")]
        [Browsable(true)]
        public event AfterReadHandler AfterRead
        {
            add
            {
                AfterReadHandler a1, a2;
                // Lock-free subscribe: retry until no other thread has replaced afterReadHandlers
                // between the read and the swap.
                do
                {
                    a1 = afterReadHandlers;
                    a2 = (AfterReadHandler)System.Delegate.Combine(a1, value);
                }
                while (!Object.ReferenceEquals(System.Threading.Interlocked.CompareExchange(ref afterReadHandlers, a2, a1), a1));
            }
            remove
            {
                // Lock-free unsubscribe with the same retry loop as add.
                AfterReadHandler a1, a2;
                do
                {
                    a1 = afterReadHandlers;
                    a2 = (AfterReadHandler)System.Delegate.Remove(a1, value);
                }
                while (!Object.ReferenceEquals(System.Threading.Interlocked.CompareExchange(ref afterReadHandlers, a2, a1), a1));
            }
        }

        /// <summary>Use this function to trigger the AfterRead event type</summary>
        /// <param name="e">Event argument</param>
        public virtual void OnAfterRead(EventArgs e)
        {
            // The list is reloaded before subscribers run, so they see the rows of the record just
            // read.
            fillList();

            if (afterReadHandlers != null)
            {
                afterReadHandlers(this, e);
            }
        }
        #endregion

        #region "----   OnBeforeWrite + beforeWriteHandlers   ----"
        public delegate void BeforeWriteHandler(object sender, EventArgs e);
        private BeforeWriteHandler beforeWriteHandlers = null;

        /// <summary>Avant écriture dans une source externe, le contenu du controle peut être modifié avant écriture</summary>
        /// <remarks>Déclenché avant écriture dans une source externe.
        /// Le contenu du controle peut être modifié avant écriture Le contenu du controle peut être modifié avant écriture</remarks>
        [Category("Torlevik")]
        [Description("Before writing current record value")]
        [Browsable(true)]
        public event BeforeWriteHandler BeforeWrite
        {
            add
            {
                BeforeWriteHandler a1, a2;
                do
                {
                    a1 = beforeWriteHandlers;
                    a2 = (BeforeWriteHandler)System.Delegate.Combine(a1, value);
                }
                while (!Object.ReferenceEquals(System.Threading.Interlocked.CompareExchange(ref beforeWriteHandlers, a2, a1), a1));
            }
            remove
            {
                BeforeWriteHandler a1, a2;
                do
                {
                    a1 = beforeWriteHandlers;
                    a2 = (BeforeWriteHandler)System.Delegate.Remove(a1, value);
                }
                while (!Object.ReferenceEquals(System.Threading.Interlocked.CompareExchange(ref beforeWriteHandlers, a2, a1), a1));
            }
        }

        /// <summary>Utilisé pour déclancher l'évènement BeforeWrite</summary>
        /// <param name="e">Event argument</param>
        /// <remarks>Le contenu du controle peut être modifié avant écriture</remarks>
        public virtual void OnBeforeWrite(EventArgs e)
        {
            if (beforeWriteHandlers != null)
            {
                beforeWriteHandlers(this, e);
            }
        }
        #endregion

        #region "----   OnAfterWrite + afterWriteHandlers   ----"
        public delegate void AfterWriteHandler(object sender, EventArgs e);
        private AfterWriteHandler afterWriteHandlers = null;

        /// <summary>Après écriture dans une source externe, écriture du statut (donc après validation)</summary>
        /// <remarks> Déclenché après écriture dans une source externe, écriture de l'écriture (donc après validation).</remarks>
        [Category("Torlevik")]
        [Description("After writing current record value")]
        [Browsable(true)]
        public event AfterWriteHandler AfterWrite
        {
            add
            {
                AfterWriteHandler a1, a2;
                do
                {
                    a1 = afterWriteHandlers;
                    a2 = (AfterWriteHandler)System.Delegate.Combine(a1, value);
                }
                while (!Object.ReferenceEquals(System.Threading.Interlocked.CompareExchange(ref afterWriteHandlers, a2, a1), a1));
            }
            remove
            {
                AfterWriteHandler a1, a2;
                do
                {
                    a1 = afterWriteHandlers;
                    a2 = (AfterWriteHandler)System.Delegate.Remove(a1, value);
                }
                while (!Object.ReferenceEquals(System.Threading.Interlocked.CompareExchange(ref afterWriteHandlers, a2, a1), a1));
            }
        }

        /// <summary>Utilisé pour déclancher l'évènement AfterWrite</summary>
        /// <param name="e">Event argument</param>
        /// <remarks> A utiliser pour préciser que l'écriture a bien eu lieu </remarks>
        public virtual void OnAfterWrite(EventArgs e)
        {
            if (afterWriteHandlers != null)
            {
                afterWriteHandlers(this, e);
            }
        }
        #endregion

        #endregion

        #region "----   Attributs   ----"
        private bool firstTime = true;
        private String type_VAC = "";
        private string piece_liee = "";
        #endregion

        #region "----   Methode   ----"

        public void UpdateContent()
        {
            fillList();
            // The list is repainted so the virtual items are requested again from the new caches.
            this.listViewEx1.Invalidate();
        }
        private void fillList()
        {
            if (_form is BookingForm)
            {
                BookingForm bookingForm = (BookingForm)_form;
                // A booking screen always lists its links under type "VAC".
                piece_liee = bookingForm.BookingEngine.PIEDS_C["NUMPIECELIEE"].ToString();
                type_VAC = "VAC";
            }
            else if (_form is BillingForm)
            {
                BillingForm billingForm = (BillingForm)_form;
                piece_liee = billingForm.BillingEngine.PIEDS["NUMPIECELIEE"].ToString();
                // On a sales screen, the engine's TypeVA selects which kind of links is listed.
                type_VAC = billingForm.BillingEngine.TypeVA.ToString();
            }

            // When there is no linked document number, the list is emptied.
            if (piece_liee != "")
            {
                //on recharge dans le cas où l'on a reconstruit la liste
                if (_font != null) listViewEx1.Font = _font;

                listViewEx1.View = View.Details;
                listViewEx1.UseCompatibleStateImageBehavior = false;

                listViewEx1.MultiSelect = false;
                listViewEx1.FullRowSelect = true;
                listViewEx1.GridLines = true;
                listViewEx1.HeaderStyle = ColumnHeaderStyle.None;

                // fillList can run several times, so the single column is created only once.
                if (listViewEx1.Columns.Count == 0)
                {
                    ColumnHeader nomCol = listViewEx1.Columns.Add("Nom", listViewEx1.Width - 18, HorizontalAlignment.Left);
                }

                // piece_liee is replaced by the expanded list with a leading separator. Row i is
                // therefore read as occurrence i + 1 in RetrieveVirtualItem and CacheVirtualItems.
                piece_liee = "<#|>" + MercatorController.xFunctions.xLiees(this.type_VAC, Globals.Langue, this.piece_liee, true);

                listViewEx1.VirtualMode = true;
                listViewEx1.VirtualListSize = Regex.Matches(piece_liee, Regex.Escape("<#|>")).Count;
                // Both caches are reset whenever the list is rebuilt, so rows from a previous
                // document are never shown at the new indexes.
                itemsCache = new String[listViewEx1.VirtualListSize];
                myCache = null;

                // Handlers are attached only on the first non-empty fill, so repeated calls to
                // fillList do not subscribe them twice. Option "99" and the document type are
                // checked only at that moment.
                if (firstTime == true)
                {
                    firstTime = false;
                    listViewEx1.SizeChanged += new EventHandler(listViewEx1_SizeChanged);
                    listViewEx1.CacheVirtualItems += new CacheVirtualItemsEventHandler(this.listView1_CacheVirtualItems);

                    // Double-click to open a linked document exists only with option "99" on a
                    // non-"VAC" list.
                    if (Globals.OptionsValue.Contains("99"))
                    {
                        if (type_VAC != "VAC")
                        {
                            listViewEx1.DoubleClick += new EventHandler(listViewEx1_DoubleClick);
                        }
                    }


                }
            }
            else
            {
                listViewEx1.VirtualListSize = 0;
                itemsCache = new String[0];
                myCache = null;
            }
        }

        private void listViewEx1_RetrieveVirtualItem(Object sender, RetrieveVirtualItemEventArgs e)
        {
            // Rows inside the window prepared by CacheVirtualItems come from myCache. Any other
            // row is extracted on demand and remembered in itemsCache. A row whose text is empty
            // is extracted again on every request.
            if ((myCache != null) && (e.ItemIndex >= firstItem) && (e.ItemIndex < firstItem + myCache.Length))
            {
                e.Item = myCache[e.ItemIndex - firstItem];
            }
            else
            {
                // itemsCache persists between window changes, so each row's text is extracted at
                // most once per list unless that text is empty.
                if (String.IsNullOrEmpty(itemsCache[e.ItemIndex]))
                {
                    itemsCache[e.ItemIndex] = Api.StrExtract(piece_liee, "<#|>", "<#|>", e.ItemIndex + 1);
                }
                e.Item = new ListViewItem(itemsCache[e.ItemIndex]);
            }
        }

        // Array du cache pour les éléments
        private ListViewItem[] myCache = null;
        // firstItem est l'index du premier item du cache
        private int firstItem = 0;
        private string[] itemsCache = null;
        private void listView1_CacheVirtualItems(Object sender, CacheVirtualItemsEventArgs e)
        {
            // If the requested range lies inside the current window, nothing is rebuilt. EndIndex
            // is inclusive: StartIndex 10 and EndIndex 14 give a window of 5 items.
            if ((myCache != null) && (e.StartIndex >= firstItem) && (e.EndIndex <= firstItem + myCache.Length))
            {
                return;
            }
            firstItem = e.StartIndex;
            int length = e.EndIndex - e.StartIndex + 1;
            myCache = new ListViewItem[length];
            for (int i = 0; i < length; i++)
            {
                if (String.IsNullOrEmpty(itemsCache[e.StartIndex + i]))
                {
                    itemsCache[e.StartIndex + i] = Api.StrExtract(piece_liee, "<#|>", "<#|>", e.StartIndex + i + 1);
                }
                myCache[i] = new ListViewItem(itemsCache[e.StartIndex + i]);
            }
        }

        private void listViewEx1_SizeChanged(Object sender, EventArgs e)
        {
            if (listViewEx1.Columns.Count > 0)
            {
                // The column keeps the same width rule as in fillList: the list width minus 18.
                listViewEx1.Columns[0].Width = listViewEx1.Width - 18;
            }
        }

        private void listViewEx1_DoubleClick(Object sender, EventArgs e)
        {
            if (listViewEx1.SelectedIndices.Count == 0)
                return;

            // A row can only be selected after it was displayed, so itemsCache already holds its
            // text from RetrieveVirtualItem or CacheVirtualItems.
            String item = itemsCache[listViewEx1.SelectedIndices[0]];

            // The row text is split on its last two "<#>" markers. The document id comes from the
            // part after the last marker and the document type from the part before it. If either
            // marker is missing, nothing opens.
            int idx = item.LastIndexOf("<#>");
            if (idx == -1)
                return;
            Int64 docId = Api.ValSafeInt64(item.Substring(idx + 3));
            item = item.Substring(0, idx);
            idx = item.LastIndexOf("<#>");

            if (idx == -1)
                return;
            String docType = item.Substring(idx + 3);

            // The cast assumes a BillingForm. This handler is registered only when type_VAC is not
            // "VAC", and fillList always sets "VAC" for a BookingForm.
            Dialogs2.ReportActions.PickAndOpenFile(((BillingForm)_form).BillingEngine.TypeVA.ToString(), docType, docId);
        }
        #endregion

        #region "----   Designer   ----"
        private System.ComponentModel.IContainer components = null;
        private DevComponents.DotNetBar.Controls.ListViewEx listViewEx1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.listViewEx1 = new DevComponents.DotNetBar.Controls.ListViewEx();
            this.SuspendLayout();
            // 
            // listViewEx1
            // 
            this.listViewEx1.Border.Class = StringTable.StringPool.GetString(23623);
            this.listViewEx1.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.listViewEx1.Dock = DockStyle.Fill;
            this.listViewEx1.Location = new Point(0, 0);
            this.listViewEx1.Name = StringTable.StringPool.GetString(693515);
            this.listViewEx1.Size = new Size(286, 226);
            this.listViewEx1.TabIndex = 3;
            this.listViewEx1.UseCompatibleStateImageBehavior = false;
            this.listViewEx1.RetrieveVirtualItem += new RetrieveVirtualItemEventHandler(this.listViewEx1_RetrieveVirtualItem);
            // 
            // BoundDocuments
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.listViewEx1);
            this.Name = StringTable.StringPool.GetString(1437230);
            this.Size = new Size(286, 226);
            this.ResumeLayout(false);
        }
        #endregion
    }
}

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Text;

using RennoRio.Forms.Other;
using RennoRio.BoutonsPro;
using RennoRio.Interfaces;
using RennoRio.MovableControls.Interfaces;
using RennoRio.Engine.Cpta;
using RennoRio.Forms.Booking.BookingClasses;
using RennoRio.Forms.Booking.BookingObjects;

using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Validator;

namespace RennoRio.Forms.Booking
{
	/// <summary>Formulaire à onglets de saisie de pièce comptable.</summary>
	public partial class BookingForm : RennoRio._BaseClasses.BaseForm, IFormForMovableControls, IEditMenuDelete,
		IEditMenuNewDuplicateDelete, IExchangeEmit {
		internal System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button hiddenButton;
		internal RennoRio.BoutonsPro.BleuPro bleuButton;
		public RennoRio.BoutonsPro.ButtonXPro valider;
		private RennoRio.BoutonsPro.ButtonItemPro saveCloseButton;
		private RennoRio.BoutonsPro.ButtonItemPro deleteMenuItem;
		public RennoRio.BoutonsPro.ButtonXPro annuler;
		private RennoRio.BoutonsPro.ButtonItemPro duplicateMenuItem;
		public RennoRio.BoutonsPro.ButtonXPro updown;
		private RennoRio.BoutonsPro.ButtonItemPro newMenuItem;
		private RennoRio.BoutonsPro.ButtonItemPro printMenuItem;
		public RennoRio.BoutonsPro.ButtonXPro anaistatliee;
		private RennoRio.BoutonsPro.ButtonItemPro anaButton;
		private RennoRio.BoutonsPro.ButtonItemPro emitMenuItem;
		private RennoRio.BoutonsPro.ButtonItemPro editMenuItem;
		private RennoRio.BoutonsPro.ButtonItemPro viewMenuItem;
		private RennoRio.BoutonsPro.ButtonItemPro addLineButton;
		private RennoRio.BoutonsPro.ButtonItemPro closeMenuItem;
		private RennoRio._BaseClasses.TabStrip pageTabs;
		internal RennoRio.BoutonsPro.ButtonItemPro emitButtonItem;
		internal RennoRio.BoutonsPro.ButtonXPro actionButtonX;
		private RennoRio.Engine.Cpta.BookingEngine bookingEngine;
		internal DataTable dataTable;
		internal DataTable assembliesTable;
		private RennoRio.Forms.Other.TouchKeyboardPopup touchKeyboardPopup;
		internal Dictionary<string, Control> movableControlRegistry;
		private bool saveOnClose;
		internal bool AwaitingFocus;
		internal Highlighter highlighter;
		private string moduleName;
		private string currentKey;
		internal RennoRio.Forms.Booking.BookingClasses.BookingFormMode formMode;
		private RennoRio.Forms.Booking.BookingObjects.LinesEditor linesEditor;
		internal bool isLoading;
		private bool isBusy;
		private bool discountApplied;
		private string fileViewInitialDirectory;
		private string sqlFileViewInitialDirectory;
		private bool ignoreModifPrompt;
		private bool isDateChanging;
		private bool isHandlingChange;
		private bool isLocked;

		/// <summary>Créé le formulaire de saisie d'une pièce comptable.</summary>
		/// <param name="journal">Code du journal.</param>
		/// <param name="mode">Mode d'ouverture du formulaire.</param>
		/// <param name="bookingEngine">Moteur de gestion de la pièce à saisir.</param>
		/// <param name="uniqueIdForNextPrev">Identifiant unique pour les flêches Précédent / Suivant.</param>
		public BookingForm(string journal, BookingFormMode mode, BookingEngine bookingEngine,
			string uniqueIdForNextPrev)
			: this(journal, mode, bookingEngine, uniqueIdForNextPrev, false) {
		}

		/// <summary>
		/// journal is the document key (type and journal); with positionSetByCaller the saved
		/// position is not applied (the caller places the form, as the previous/next navigation
		/// does).
		/// </summary>
		public BookingForm(string journal, BookingFormMode mode, BookingEngine bookingEngine,
			string uniqueIdForNextPrev, bool positionSetByCaller)
			: base((positionSetByCaller ? " " : "") + "Booking" + journal) {
			moduleName = journal;
			formMode = mode;
			currentKey = uniqueIdForNextPrev;
			this.bookingEngine = bookingEngine;
			if (bookingEngine != null) {
				bookingEngine.BookingFormInstance = this;
				if (bookingEngine.PIEDS_C != null) dataTable = bookingEngine.PIEDS_C.Table;
			}
			InitializeComponent();
			Load += new EventHandler(BuildPagesOnLoad);
			Load += new EventHandler(OnFormLoad);
			FormClosing += new FormClosingEventHandler(HandleFormClosing);
			FormClosed += new FormClosedEventHandler(HandleFormClosed);
		}

		#region Aides

		/// <summary>Composants.</summary>
		public System.ComponentModel.IContainer Components {
			get { return components; }
		}

		/// <summary>Moteur de gestion de la pièce.</summary>
		public BookingEngine BookingEngine {
			get { return bookingEngine; }
		}

		/// <summary>DataTable associé à la pièce.</summary>
		public DataTable DataSource {
			get { return dataTable; }
		}

		/// <summary>DataRow associée à la pièce.</summary>
		public DataRow DataSourceRow {
			get {
				// Returns null when there is no table or it has no rows, so callers must handle a
				// null row. Only the first row is used; any further rows are ignored.
				if (dataTable == null || dataTable.Rows.Count < 1) return null;
				return dataTable.Rows[0];
			}
		}

		/// <summary>DataTable liste simple pour lier les journaux analytiques à un journal principal.</summary>
		public DataTable Assemblies {
			get { return assembliesTable; }
		}

		/// <summary>Type de la pièce.</summary>
		public int Type {
			get {
				// Returns 0 for a missing or empty table, matching the null check in
				// DataSourceRow, so the indexer below never runs on a null row.
				if (dataTable == null || dataTable.Rows.Count < 1) return 0;
				// Convert.ToInt32 throws if the column holds a value it cannot convert. A DBNull
				// value also throws here, so the column must be filled once a row exists.
				return Convert.ToInt32(DataSourceRow[StringTable.StringPool.GetString(9782)]);
			}
		}

		/// <summary>Fenêtre popup du clavier tactile.</summary>
		public TouchKeyboardPopup TouchKeyboardPopup {
			get { return touchKeyboardPopup; }
			set { touchKeyboardPopup = value; }
		}

		/// <summary>Contrôles à déplacer à l'apparition du clavier tactile.</summary>
		public Dictionary<string, Control> MovableControls {
			get { return movableControlRegistry; }
		}

		/// <summary>TabStrip</summary>
		public TabStrip TabStrip {
			get { return pageTabs; }
		}

		/// <summary>La pièce a bien été enregistrée.</summary>
		public bool Saved {
			// Backed by saveOnClose. Any caller can set it, so it is only true if whoever saves
			// sets it.
			get { return saveOnClose; }
			set { saveOnClose = value; }
		}

		/// <summary>Formulaire ouvert en mode paramétrage.</summary>
		public bool IsParamMode {
			// True only for the Param mode value; every other mode counts as normal entry.
			get { return Mode == BookingFormMode.Param; }
		}

		/// <summary>Highlighter.</summary>
		public Highlighter Highlighter {
			get { return highlighter; }
		}

		/// <summary>Module.</summary>
		public string Smodule {
			get { return moduleName; }
		}

		public BookingFormMode Mode {
			get { return formMode; }
		}

		public LinesEditor LinesEditor {
			get { return linesEditor; }
		}

		public string FileViewInitialDirectory {
			get { return fileViewInitialDirectory; }
		}

		public string SqlFileViewInitialDirectory {
			get { return sqlFileViewInitialDirectory; }
		}

		public bool IgnoreModifPrompt {
			get { return ignoreModifPrompt; }
			set { ignoreModifPrompt = value; }
		}

		/// <summary>Le formulaire peut être en saisie (Editeur de lignes de pièce couifiée compris)
		/// ou sauvegardé.</summary>
		public bool IsModified {
			get {
				// Nothing counts as unsaved when the engine is read-only, or when the validate
				// button is disabled and the form is not awaiting focus. Either case returns false
				// before any other source is checked, so a disabled form never prompts about
				// changes.
				if (bookingEngine.ReadOnly || (!valider.Enabled && !AwaitingFocus))
					return false;
				// The engine is checked first. The analytic lines and the movable controls are
				// only looked at when the engine itself reports no change.
				if (bookingEngine.IsModified) return true;
				// The line editor and its analytic control can both be null, so each is tested
				// before IsModified is read. A missing editor simply adds nothing to the result.
				if (linesEditor != null && linesEditor.anaControl != null &&
					linesEditor.anaControl.IsModified) return true;
				// Only controls that implement IWritableMovableControl can report a change. Other
				// registered controls are skipped. The registry must not be null here, or this
				// loop throws.
				foreach (Control ctrl in movableControlRegistry.Values) {
					if (ctrl is IWritableMovableControl && ((IWritableMovableControl)ctrl).IsModified) return true;
				}
				return false;
			}
		}

		/// <summary>Pas de ButtonXProForNewDuplicateDelete dans ce formulaire : retourne null.</summary>
		public ButtonXPro ButtonXProForNewDuplicateDelete {
			// Always null, because this form has no such button. Callers through
			// IEditMenuNewDuplicateDelete must accept a null value.
			get { return null; }
		}

		#endregion
	}
}

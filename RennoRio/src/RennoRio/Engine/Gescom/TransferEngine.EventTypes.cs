/*
 * Defines the event argument classes, handler delegates and enums that TransferEngine uses to
 * notify listeners around initialization, line appends, item insertion, document transformation,
 * quantity changes, amount updates, print preview, saving and line paste or import. Several
 * argument classes carry a public cancel flag that a handler can set. The Before variants of
 * insert and transform inherit from the After classes, so they expose the same rows or direction.
 * RecalculateLines runs between the before and after amount-update events. It renumbers and
 * reprices each line row, writes the lines total to the footer row, and refreshes the lot and
 * serial flags when the footer is the engine's own PIEDS_D.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Collections.Generic;
using MercatorApi;


namespace RennoRio.Engine.Gescom {
	public partial class TransferEngine : RennoRio.Interfaces.IEngine, IEngineGescom, IDisposable {

		/// <summary>
		/// Passed to initialization listeners; Cancel starts false and a handler may set it to
		/// true.
		/// </summary>
		public class InitializedEventArgs : EventArgs {
			bool cancelFlag;

			public InitializedEventArgs() : base() { }

			public bool Cancel {
				get { return cancelFlag; }
				set { cancelFlag = value; }
			}
		}

		public class AfterAppendLineEventArgs : EventArgs {

			DataRow appendedRow;

			public AfterAppendLineEventArgs(DataRow dataRow) : base() {
				appendedRow = dataRow;
			}

			public DataRow DataRow {
				get { return appendedRow; }
			}
		}

		/// <summary>
		/// Carries the stock row and the line row; CancelInsertItem is public so a handler can set
		/// it, and BeforeInsertItemEventArgs inherits both rows and the flag.
		/// </summary>
		public class AfterInsertItemEventArgs : EventArgs {

			DataRow stockRow;
			DataRow linesRow;
			public bool CancelInsertItem = false;

			public AfterInsertItemEventArgs(DataRow dataRowStock, DataRow dataRowLignes) : base() {
				stockRow = dataRowStock;
				linesRow = dataRowLignes;
			}

			public DataRow DataRowStock {
				get { return stockRow; }
			}

			public DataRow DataRowLignes {
				get { return linesRow; }
			}
		}

		public class BeforeInsertItemEventArgs : AfterInsertItemEventArgs {
			public BeforeInsertItemEventArgs(DataRow dataRowStock, DataRow dataRowLignes) : base(dataRowStock, dataRowLignes) { }
		}

		public class AfterTransformEventArgs : EventArgs {

			TransformDirection transformDirection;

			public AfterTransformEventArgs(TransformDirection direction) : base() {
				transformDirection = direction;
			}

			public TransformDirection Direction {
				get { return transformDirection; }
			}
		}

		/// <summary>
		/// Adds CancelTransform and NewType, which starts as the type given at construction; both
		/// are public fields, so a handler can overwrite them.
		/// </summary>
		public class BeforeTransformEventArgs : AfterTransformEventArgs {
			public bool CancelTransform = false;
			public int NewType;
			public BeforeTransformEventArgs(TransformDirection direction, int newType) : base(direction) {
				this.NewType = newType;
			}
		}

		/// <summary>
		/// Reports a quantity edit with its old and new values, the grid row index and the grid
		/// itself, all read-only after construction.
		/// </summary>
		public class QtyChangedEventArgs : EventArgs {

			double qtyBefore;
			double qtyAfter;
			int changedRowIndex;
			RennoRio.GridPro.DataGridViewXPro gridControl;

			public QtyChangedEventArgs(double qBeforeChange, double qAfterChange, int rowIndex, RennoRio.GridPro.DataGridViewXPro grid) : base() {
				qtyBefore = qBeforeChange;
				qtyAfter = qAfterChange;
				changedRowIndex = rowIndex;
				gridControl = grid;
			}

			public double QBeforeChange {
				get { return qtyBefore; }
			}

			public double QAfterChange {
				get { return qtyAfter; }
			}

			public int RowIndex {
				get { return changedRowIndex; }
			}

			public RennoRio.GridPro.DataGridViewXPro Grid {
				get { return gridControl; }
			}
		}

		/// <summary>
		/// AppliedToBaseData is true when the footer row and line table are the engine's own
		/// PIEDS_D and LIGNES_D, as RecalculateLines computes it.
		/// </summary>
		public class UpdateAmountsEventArgs : EventArgs {

			DataRow piedsRow;
			DataTable lignesTable;
			bool appliedToBase;

			public UpdateAmountsEventArgs(DataRow drPieds, DataTable dtLignes, bool appliedToBaseData) : base() {
				piedsRow = drPieds;
				lignesTable = dtLignes;
				appliedToBase = appliedToBaseData;
			}

			public DataRow DrPieds {
				get { return piedsRow; }
			}

			public DataTable DtLignes {
				get { return lignesTable; }
			}

			public bool AppliedToBaseData {
				get { return appliedToBase; }
			}
		}

		/// <summary>
		/// Handlers receive the same data set and dictionary instances the engine passed in, so
		/// changes they make are visible to the engine.
		/// </summary>
		public class PrintPrevPreparedEventArgs : EventArgs {

			DataSet reportDataSet;  //data set used to create the report
			Dictionary<string, object> reportParameters;

			public PrintPrevPreparedEventArgs(DataSet dataSet, Dictionary<string, object> parameters) : base() {
				reportDataSet = dataSet;
				reportParameters = parameters;
			}

			public DataSet DataSet {
				get { return reportDataSet; }
			}

			public Dictionary<string, object> Parameters {
				get { return reportParameters; }
			}
		}

		public class BeforeSaveEventArgs : EventArgs {
			public bool CancelSave = false;
			
			public BeforeSaveEventArgs() : base() { }
		}

		public class LinesPastedImportedEventArgs : EventArgs {

			LinesPastedImportedEnum pasteAction;
			DataTable importedTable;

			public LinesPastedImportedEventArgs(LinesPastedImportedEnum action, DataTable importedLines) : base() {
				pasteAction = action;
				importedTable = importedLines;
			}

			public LinesPastedImportedEnum Action {
				get { return pasteAction; }
			}

			public DataTable ImportedLines {
				get { return importedTable; }
			}
		}


		public delegate void InitializedEventHandler(object sender, InitializedEventArgs e);
		public delegate void AfterAppendLineEventHandler(object sender, AfterAppendLineEventArgs e);
		public delegate void AfterInsertItemEventHandler(object sender, AfterInsertItemEventArgs e);
		public delegate void BeforeInsertItemEventHandler(object sender, BeforeInsertItemEventArgs e);
		public delegate void AfterTransformEventHandler(object sender, AfterTransformEventArgs e);
		public delegate void BeforeTransformEventHandler(object sender, BeforeTransformEventArgs e);
		public delegate void QtyChangedEventHandler(object sender, QtyChangedEventArgs e);
		public delegate void UpdateAmountsEventHandler(object sender, UpdateAmountsEventArgs e);
		public delegate void PrintPrevPreparedEventHandler(object sender, PrintPrevPreparedEventArgs e);
		public delegate void BeforeSaveEventHandler(object sender, BeforeSaveEventArgs e);
		public delegate void LinesPastedImportedEventHandler(object sender, LinesPastedImportedEventArgs e);


		public enum TransformDirection { Up, Down }
		public enum ContextEnum { UserInterface, Other, PrintPrev, MshopSupplierDelivery }
		public enum LinesPastedImportedEnum { Paste, Import }


		/// <summary>
		/// Renumbers and reprices every row of lignes and writes the total to drPieds; it returns
		/// true whenever it completes, and failures surface only as exceptions.
		/// </summary>
		internal bool RecalculateLines(DataRow drPieds, DataTable lignes) {

			// The third argument tells handlers whether these are the engine's primary footer and
			// lines rather than another set.
			RaiseBeforeUpdateAmounts(drPieds, lignes, drPieds == this.PIEDS_D && lignes == this.LIGNES_D);

			int _N_Dec_Q = Globals.N_DEC_Q;
			int _N_Dec_Dev_B = Globals.DEC_DEV_B;

			int _N_Fiche = Convert.ToInt32(drPieds[Globals.I_FICHE]);

			// The total is computed once here, from the line values as they are on entry, before
			// the loop below rewrites each row.
			double nu_BaseHTAvecComposant = Api.ConvertToDouble(lignes.Compute(Globals.FLT_TOTHTNBP, ""));

			// Both values are read from PIEDS_D, not drPieds, and are copied to each line below
			// unless they equal Globals.PUV.
			string PriceEditable = PIEDS_D["NP_TARIF"].ToString();
			string CurrencyConversion = PIEDS_D["NP_BASEDEV"].ToString();

            // Lines are renumbered from 1 in row order, so three rows get IPIECE 1, 2 and 3.
            int j = 1;

            foreach (DataRow r in lignes.Rows) {
                Api.SmartReplace(r, Globals.IPIECE, j);
                j++;
			
				// When a custom amount method is set, it is invoked statically with this engine
				// and the row, and its result replaces QTE_DECOMPOSEE before the price step below
				// reads that column.
				if (CustomAmountMethod != null) {
					
					Api.SmartReplace(
						r, 
						"QTE_DECOMPOSEE", 
						Convert.ToDouble(CustomAmountMethod.Invoke(null, new object[] { this, r }))
						, _N_Dec_Q
					);

				}
				
				// An alternative line script, when set, supplies the price directly instead of the
				// quantity-times-PUAN default.
				if (AltLineScriptMethod != null) {

					Api.SmartReplace(
						r, 
						"PRIXUNITAIRENET_AVANT_REMISE", 
						Convert.ToDouble(AltLineScriptMethod.Invoke(null, new object[] { this, r }))
						, _N_Dec_Dev_B
					);

				} else {
					// Math.Round uses banker's rounding, so with 0 decimals a quantity of 3 and
					// PUAN of 1.5 give 4.5, which rounds to 4.
					Api.SmartReplace(r, "PRIXUNITAIRENET_AVANT_REMISE", Math.Round(Convert.ToDouble(r["QTE_DECOMPOSEE"]) * Convert.ToDouble(r["PUAN"]), _N_Dec_Dev_B), _N_Dec_Dev_B);
				}

				if (PriceEditable != Globals.PUV)
					Api.SmartReplace(r, "NP_TARIF", (object)PriceEditable);

				if (CurrencyConversion != Globals.PUV)
					Api.SmartReplace(r, "NP_BASEDEV", (object)CurrencyConversion);
			}

			// The total is written to drPieds, and it is rounded with the base currency decimals.
			Api.SmartReplace(drPieds, Globals.MONTANTBASEHTAVANTREMISE, nu_BaseHTAvecComposant, _N_Dec_Dev_B);

			// Lot and serial flags are refreshed only for the engine's own footer; other footer
			// rows leave them unchanged.
			if (LotsRequired) {
				if (drPieds == this.PIEDS_D) {
					LotEngine.HasLots = LIGNES_D.Select(StringTable.StringPool.GetString(265665)).Length > 0;
					// The last argument is the I_FICHE of the first PIEDS_D2 row, or 0 when
					// PIEDS_D2 is null or empty.
					LotEngine.UpdateLotAmounts(LIGNES_D, null, LIGNES_D2, null, this.Type, (this.PIEDS_D2 != null && this.PIEDS_D2.Count > 0) ? Convert.ToInt32(this.PIEDS_D2[0][Globals.I_FICHE]) : 0);
				}
			} else {
				// LotEngine may be null when lots are not required, so it is checked before the
				// flag is cleared.
				if (LotEngine != null && drPieds == this.PIEDS_D) {
					LotEngine.HasLots = false;
				}
			}

			if (SerialsRequired) {
				if (drPieds == this.PIEDS_D) {
					// HasSerials is true when at least one LIGNES_D row matches the serial filter.
					serialEngine.HasSerials = (LIGNES_D.Select(Globals.FLT_KC_SERIES) != null && LIGNES_D.Select(Globals.FLT_KC_SERIES).Length > 0);
				}
			} else {
				if (serialEngine != null) {
					if (drPieds == this.PIEDS_D) {
						serialEngine.HasSerials = false;
					}
				}
			}

			// Raised with the same arguments as the before event, after the totals, lots and
			// serials are updated.
			RaiseAfterUpdateAmounts(drPieds, lignes, drPieds == this.PIEDS_D && lignes == this.LIGNES_D);

			return true;
		}
	}
}

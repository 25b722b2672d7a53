/*
 * Recomputes an inventory document's derived values and declares the engine's event argument
 * types, delegates and enums. RecalculateAmounts wraps its work between before and after
 * update-amounts notifications, and passes both a flag that is true only when working on the
 * engine's own PIEDS_D/LIGNES_D pair. In between it counts duplicate serials across LIGNES_D, sums
 * the lines, renumbers rows, and runs the optional RowCalculator. For PIEDS_D it also refreshes
 * the lot and serial engines' flags and the save menu state. The nested EventArgs classes carry
 * rows, quantities, datasets and cancel flags between the engine and its event handlers.
 */
namespace RennoRio.Engine.Gescom
{


	using
				System ;

	using
				System.Collections ;

	using
				System.Collections.Generic ;

	using
				System.ComponentModel ;

	using
				System.Data ;

	using
				System.Drawing ;

	using
				System.IO ;

	using
				System.Reflection ;

	using
				System.Runtime.CompilerServices ;

	using
				System.Windows.Forms ;

	using
				System.Xml ;

	using
				MercatorApi ;

	using
				RennoRio.Delegates ;

	using
				RennoRio.Forms ;

	using
				RennoRio.Forms.Billing ;

	using
				RennoRio.Forms.Inventory ;

	using
				RennoRio.GridPro ;

	using
				RennoRio.Interfaces ;

	using
				RennoRio.Sig ;
	
public partial class InventoryEngine : RennoRio.Engine.Gescom.IEngineGescom, RennoRio.Interfaces.IEngine, System.IDisposable
{
	
/// <summary>
/// Always returns true. headerRow receives the grand total, and linesTable is renumbered and
/// summed. Duplicate-serial detection, however, always scans LIGNES_D, whatever table is passed in.
/// </summary>
internal bool RecalculateAmounts ( System.Data.DataRow headerRow , System.Data.DataTable linesTable )
{
	
	bool appliedToBaseData;
	// Base data means the engine's own header row together with its own lines table. Any other
	// pairing gives false.
	if ((headerRow == PIEDS_D))
	{
		appliedToBaseData = linesTable == LIGNES_D;
	}
	else
	{
		appliedToBaseData = false;
	}
	// Raised before any row is modified, so handlers see the pre-recalculation values.
	RaiseBeforeUpdateAmounts(headerRow, linesTable, appliedToBaseData);
	
	// Passed to SmartReplace with the quantity values written below.
	int qtyDecimals = Globals.N_DEC_Q;
	
	// Find duplicate serials
	int duplicateCount = 0 ;
	
	// Duplicate detection runs only when serials are required; otherwise duplicateCount stays 0
	// and the total is the plain computed sum.
	if ( SerialsRequired )
	{
		System.Collections.Generic.List < string > serials = new System.Collections.Generic.List < string > ( ) ;
		
		// Gathers the distinct serial values of the filtered LIGNES_D rows, in first-seen order.
		foreach ( System.Data.DataRow line in LIGNES_D.Select ( StringTable.StringPool.GetString ( 285540 ) ) )
		{
			
			if ( ! serials.Contains ( line [ StringTable.StringPool.GetString ( 4567 ) ] . ToString ( ) ) )
			{
				serials.Add ( line [ StringTable.StringPool.GetString ( 4567 ) ] . ToString ( ) ) ;
			}
		}
		{
			
			foreach ( string serial in serials )
			{
				
				// Recherche des lignes correspondant au n°de série en cours
				
				System.Data.DataRow [ ] matchingRows = LIGNES_D . Select ( string . Format ( StringTable.StringPool.GetString ( 297901 ) , MercatorApi.Api . UnquoteSql ( serial ) ) ) ;
				
				// Indication du nombre de doublons
				foreach ( System.Data.DataRow matchingRow in matchingRows )
				{
					// Every row sharing a serial receives the group size. RowCalculator, when set,
					// later overwrites this same column in the loop below.
					matchingRow [ StringTable.StringPool.GetString ( 539 ) ] = matchingRows . Length ;
				}
				
				// This is accumulated over every serial's group. For a group of 3 it adds
				// 3 * 2 = 6, and a group of 1 adds 0.
				duplicateCount += matchingRows . Length * ( matchingRows . Length - 1 ) ;
			}
		}
	}
	
	// Recalcul des totaux
	double total = MercatorApi.Api . ConvertToDouble ( linesTable . Compute ( StringTable.StringPool.GetString ( 265091 ) , "" ) ) - duplicateCount ;
	
	
	// Calcul des montants
	AllSerialsEmpty = true ;
	// The total was already computed from linesTable before this loop, with duplicateCount
	// subtracted from it; a serial group of 3 lowers it by 6. Changes this loop makes to rows are
	// therefore not reflected in the total.
	int lineNumber = 1 ;
	// Line numbers follow the current order of linesTable.Rows, starting at 1.
	foreach ( System.Data.DataRow row in linesTable . Rows )
	{
		// Renumérotation des lignes
		MercatorApi.Api . SmartReplace ( row , StringTable.StringPool.GetString ( 102271 ) , lineNumber ) ;
		lineNumber += 1 ;
		
		if ( RowCalculator != null )
		{
			// Invoked with a null target and the engine and row as arguments. The result is
			// converted to double and stored with the quantity decimals.
			MercatorApi.Api.SmartReplace (row, StringTable.StringPool.GetString ( 539 ), Convert.ToDouble(RowCalculator.Invoke(null, new object[] {this, row})), qtyDecimals);
		}
		
		// Stays true only if every row's serial column is empty; an empty lines table leaves it
		// true.
		AllSerialsEmpty &= row [ StringTable.StringPool.GetString ( 4567 ) ] . ToString ( ) == "" ;
	}
	
	// Grand total
	MercatorApi.Api.SmartReplace (headerRow, StringTable.StringPool.GetString ( 265612 ), total, qtyDecimals);
	
	
	// Lots / n°s de série
	if ( LotsRequired && headerRow == PIEDS_D )
	{
		// HasLots is true when at least one LIGNES_D row matches the lot filter. Both branches
		// touch LotEngine only for the engine's own header row.
		LotEngine.HasLots = ( LIGNES_D.Select ( StringTable.StringPool.GetString ( 265665 ) ) . Length > 0 ) ;
	}
	else
	if ( LotEngine != null && headerRow == PIEDS_D )
	{
		LotEngine.HasLots = false ;
	}
	
	if ( SerialsRequired && headerRow == PIEDS_D )
	{
		SerialEngine.HasSerials = ( LIGNES_D . Select ( StringTable.StringPool.GetString ( 152811 ) ) . Length > 0 ) ;
		
		// While serial lines exist, save-only is disabled. Without them it is resynced to
		// saveCloseItem's state. Read-only documents and engines with no Form are left untouched.
		if ( ! isReadOnly && SerialEngine.HasSerials && Form != null )
		{
			if ( Form.saveOnlyItem.Enabled )
			{
				Form.saveOnlyItem.Enabled = ( false ) ;
			}
			
		}
		else
		if ( ! isReadOnly && ! SerialEngine.HasSerials && Form != null && Form.saveOnlyItem.Enabled != Form.saveCloseItem.Enabled  )
		{
			Form.saveOnlyItem.Enabled = ( Form.saveCloseItem.Enabled ) ;
		}
		
	}
	else
	if ( SerialEngine != null && headerRow == PIEDS_D )
	{
		// When serials are not required, the flag is forced off so earlier state cannot linger.
		SerialEngine.HasSerials = false ;
	}
	
	// Recomputes the same base-data flag inline for the after notification.
	RaiseAfterUpdateAmounts(headerRow, linesTable, headerRow == PIEDS_D && linesTable == LIGNES_D);
	return true;
}
}
}

namespace RennoRio.Engine.Gescom {
    
    partial class InventoryEngine {
        
        /// <summary>
        /// Cancel is settable by handlers, letting them ask that initialization be abandoned.
        /// </summary>
        public class InitializedEventArgs : System.EventArgs {
            
            private bool cancel;
            
            public InitializedEventArgs() {
            }
            
            public bool Cancel {
                
                [System.Diagnostics.DebuggerStepThroughAttribute()]
                get {
                    return this.cancel;
                }
                
                [System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [System.Diagnostics.DebuggerStepThroughAttribute()]
                set {
                    this.cancel = value;
                }
            }
        }
        
        /// <summary>
        /// Carries the row that was just appended to the lines.
        /// </summary>
        public class AfterAppendLineEventArgs : System.EventArgs {
            
            private System.Data.DataRow dataRow;
            
            public AfterAppendLineEventArgs(System.Data.DataRow dataRow) {
                    this.dataRow = dataRow;
            }
            
            public System.Data.DataRow DataRow {
                
                [System.Diagnostics.DebuggerStepThroughAttribute()]
                get {
                    return this.dataRow;
                }
            }
        }
        
        /// <summary>
        /// Pairs the stock row with the line row it is being applied to. CancelInsertItem is a
        /// public field that handlers can set.
        /// </summary>
        public class AfterInsertItemEventArgs : System.EventArgs {
            
            private System.Data.DataRow dataRowStock;
            
            private System.Data.DataRow dataRowLignes;
            
            public bool CancelInsertItem;
            
            public AfterInsertItemEventArgs(System.Data.DataRow dataRowStock, System.Data.DataRow dataRowLignes) {
                    this.dataRowStock = dataRowStock;
                    this.dataRowLignes = dataRowLignes;
            }
            
            public System.Data.DataRow DataRowStock {
                
                [System.Diagnostics.DebuggerStepThroughAttribute()]
                get {
                    return this.dataRowStock;
                }
            }
            
            public System.Data.DataRow DataRowLignes {
                
                [System.Diagnostics.DebuggerStepThroughAttribute()]
                get {
                    return this.dataRowLignes;
                }
            }
        }
        
        /// <summary>
        /// Same data and CancelInsertItem flag as the after-insert args, distinguished only by
        /// type.
        /// </summary>
        public class BeforeInsertItemEventArgs : RennoRio.Engine.Gescom.InventoryEngine.AfterInsertItemEventArgs {
            
            public BeforeInsertItemEventArgs(System.Data.DataRow dataRowStock, System.Data.DataRow dataRowLignes) : 
                    base(dataRowStock, dataRowLignes) {
            }
        }
        
        /// <summary>
        /// Carries the stock row, target line and quantity of an item rejected as not
        /// stock-managed. HideMessageBox lets a handler suppress the message box.
        /// </summary>
        public class NotManagedInStockRejectItemEventArgs : System.EventArgs {
            
            private System.Data.DataRow dataRowStock;
            
            private System.Data.DataRow dataRowLignes;
            
            private double quantity;
            
            public bool HideMessageBox;
            
            public NotManagedInStockRejectItemEventArgs(System.Data.DataRow dataRowStock, System.Data.DataRow dataRowLignes, double q) {
                    this.dataRowStock = dataRowStock;
                    this.dataRowLignes = dataRowLignes;
                    this.quantity = q;
            }
            
            public System.Data.DataRow DataRowStock {
                
                [System.Diagnostics.DebuggerStepThroughAttribute()]
                get {
                    return this.dataRowStock;
                }
            }
            
            public System.Data.DataRow DataRowLignes {
                
                [System.Diagnostics.DebuggerStepThroughAttribute()]
                get {
                    return this.dataRowLignes;
                }
            }
            
            public double Quantity {
                
                [System.Diagnostics.DebuggerStepThroughAttribute()]
                get {
                    return this.quantity;
                }
            }
        }
        
        /// <summary>
        /// Direction is fixed at construction and read-only.
        /// </summary>
        public class AfterTransformEventArgs : System.EventArgs {
            
            private TransformDirection direction;
            
            public AfterTransformEventArgs(TransformDirection direction) {
                    this.direction = direction;
            }
            
            public TransformDirection Direction {
                
                [System.Diagnostics.DebuggerStepThroughAttribute()]
                get {
                    return this.direction;
                }
            }
        }
        
        /// <summary>
        /// Handlers can cancel the transform or change NewType, which starts as the value passed to
        /// the constructor.
        /// </summary>
        public class BeforeTransformEventArgs : RennoRio.Engine.Gescom.InventoryEngine.AfterTransformEventArgs {
            
            public bool CancelTransform;
            
            public int NewType;
            
            public BeforeTransformEventArgs(TransformDirection direction, int newType) : 
                    base(direction) {
                    this.NewType = newType;
            }
        }
        
        /// <summary>
        /// Quantities before and after the edit, the grid row index and the grid are all captured
        /// at construction.
        /// </summary>
        public class QtyChangedEventArgs : System.EventArgs {
            
            private double qBeforeChange;
            
            private double qAfterChange;
            
            private int rowIndex;
            
            private RennoRio.GridPro.DataGridViewXPro grid;
            
            public QtyChangedEventArgs(double qBeforeChange, double qAfterChange, int rowIndex, RennoRio.GridPro.DataGridViewXPro grid) {
                    this.qBeforeChange = qBeforeChange;
                    this.qAfterChange = qAfterChange;
                    this.rowIndex = rowIndex;
                    this.grid = grid;
            }
            
            public double QBeforeChange {
                
                [System.Diagnostics.DebuggerStepThroughAttribute()]
                get {
                    return this.qBeforeChange;
                }
            }
            
            public double QAfterChange {
                
                [System.Diagnostics.DebuggerStepThroughAttribute()]
                get {
                    return this.qAfterChange;
                }
            }
            
            public int RowIndex {
                
                [System.Diagnostics.DebuggerStepThroughAttribute()]
                get {
                    return this.rowIndex;
                }
            }
            
            public RennoRio.GridPro.DataGridViewXPro Grid {
                
                [System.Diagnostics.DebuggerStepThroughAttribute()]
                get {
                    return this.grid;
                }
            }
        }
        
        /// <summary>
        /// The constructor parameters are stored as headerRow and linesTable but exposed under the
        /// names DrPieds and DtLignes.
        /// </summary>
        public class UpdateAmountsEventArgs : System.EventArgs {
            
            private System.Data.DataRow headerRow;
            
            private System.Data.DataTable linesTable;
            
            private bool appliedToBaseData;
            
            public UpdateAmountsEventArgs(System.Data.DataRow drPieds, System.Data.DataTable dtLignes, bool appliedToBaseData) {
                    this.headerRow = drPieds;
                    this.linesTable = dtLignes;
                    this.appliedToBaseData = appliedToBaseData;
            }
            
            public System.Data.DataRow DrPieds {
                
                [System.Diagnostics.DebuggerStepThroughAttribute()]
                get {
                    return this.headerRow;
                }
            }
            
            public System.Data.DataTable DtLignes {
                
                [System.Diagnostics.DebuggerStepThroughAttribute()]
                get {
                    return this.linesTable;
                }
            }
            
            public bool AppliedToBaseData {
                
                [System.Diagnostics.DebuggerStepThroughAttribute()]
                get {
                    return this.appliedToBaseData;
                }
            }
        }
        
        public delegate void AfterAppendLineEventHandler(object sender, AfterAppendLineEventArgs e);
        
        public delegate void AfterInsertItemEventHandler(object sender, AfterInsertItemEventArgs e);
        
        public delegate void AfterTransformEventHandler(object sender, AfterTransformEventArgs e);
        
        public delegate void BeforeInsertItemEventHandler(object sender, BeforeInsertItemEventArgs e);
        
        public delegate void BeforeSaveEventHandler(object sender, BeforeSaveEventArgs e);
        
        public delegate void BeforeTransformEventHandler(object sender, BeforeTransformEventArgs e);
        
        /// <summary>
        /// Member order fixes the underlying values: UserInterface 0, Other 1, PrintPrev 2.
        /// </summary>
        public enum ContextEnum {
            UserInterface,
            Other,
            PrintPrev,
        }
        
        public delegate void InitializedEventHandler(object sender, InitializedEventArgs e);
        
        public delegate void NotManagedInStockRejectItemEventHandler(object sender, NotManagedInStockRejectItemEventArgs e);
        
        public delegate void PrintPrevPreparedEventHandler(object sender, PrintPrevPreparedEventArgs e);
        
        public delegate void QtyChangedEventHandler(object sender, QtyChangedEventArgs e);

        public delegate void UpdateAmountsEventHandler(object sender, UpdateAmountsEventArgs e);

        /// <summary>
        /// The getters return the very dataset and dictionary instances given to the constructor,
        /// so a handler's changes reach whoever raised the event.
        /// </summary>
        public class PrintPrevPreparedEventArgs : System.EventArgs {
            
            private System.Data.DataSet dataSet;
            
            private System.Collections.Generic.Dictionary<string, object> parameters;
            
            public PrintPrevPreparedEventArgs(System.Data.DataSet dataSet, System.Collections.Generic.Dictionary<string, object> parameters) {
                    this.dataSet = dataSet;
                    this.parameters = parameters;
            }
            
            public System.Data.DataSet DataSet {
                
                [System.Diagnostics.DebuggerStepThroughAttribute()]
                get {
                    return this.dataSet;
                }
            }
            
            public System.Collections.Generic.Dictionary<string, object> Parameters {
                
                [System.Diagnostics.DebuggerStepThroughAttribute()]
                get {
                    return this.parameters;
                }
            }
        }
        
        /// <summary>
        /// CancelSave starts false; handlers set it to stop the save.
        /// </summary>
        public class BeforeSaveEventArgs : System.EventArgs {
            
            public bool CancelSave;
            
            public BeforeSaveEventArgs() {
            }
        }
        
        /// <summary>
        /// Up is 0 and Down is 1.
        /// </summary>
        public enum TransformDirection {
            Up,
            Down,
        }
    }
}
